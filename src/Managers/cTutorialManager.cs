using UnityEngine;

/// <summary>
/// Which tutorials are showing (this session) and which are done (kept in the player's save data).
/// </summary>
public class cTutorialManager : MonoBehaviour
{
	public enum eTutorialIndex
	{
		TUTORIAL_LLAMAPOD,
		TUTORIAL_GACHA,
		TUTORIAL_WEAPON_STORE,
		TUTORIAL_CHANGE_CHARACTER,
		TUTORIAL_POWERUP,
		TUTORIAL_COUNT,
	}

	// TUTORIAL_NONE: the pod tutorial's state is not worked out yet, and the results count-up waits on it.
	// It leaves NONE once the pod tutorial is activated (IN_PROGRESS) or found completed (COMPLETED); both let the count run.
	public enum eLlamaPodTutorialState
	{
		TUTORIAL_NONE,
		TUTORIAL_IN_PROGRESS,
		TUTORIAL_COMPLETED,
	}

	private bool[] m_ActiveTutorials = new bool[ (int)eTutorialIndex.TUTORIAL_COUNT ];
	private eLlamaPodTutorialState m_LlamaPodState = eLlamaPodTutorialState.TUTORIAL_NONE;

	void Awake()
	{
		cMasterManager.GetInstance().m_TutorialManager = this;
	}

	/// <summary>
	/// Shows the tutorial unless it is already completed.
	/// </summary>
	public void ActivateTutorial( eTutorialIndex tutorial )
	{
		if( IsTutorialCompleted( tutorial ) )
		{
			if( tutorial == eTutorialIndex.TUTORIAL_LLAMAPOD )
			{
				m_LlamaPodState = eLlamaPodTutorialState.TUTORIAL_COMPLETED;
			}
			return;
		}

		m_ActiveTutorials[ (int)tutorial ] = true;

		if( tutorial == eTutorialIndex.TUTORIAL_LLAMAPOD )
		{
			m_LlamaPodState = eLlamaPodTutorialState.TUTORIAL_IN_PROGRESS;
		}
	}

	public void CompleteTutorial( eTutorialIndex tutorial )
	{
		m_ActiveTutorials[ (int)tutorial ] = false;
		cSaveDataComponent_Player.GetInstance().GetSaveData().m_TutorialsCompleted[ (int)tutorial ] = true;

		if( tutorial == eTutorialIndex.TUTORIAL_LLAMAPOD )
		{
			m_LlamaPodState = eLlamaPodTutorialState.TUTORIAL_COMPLETED;
		}
	}

	public bool IsTutorialActive( eTutorialIndex tutorial )
	{
		return m_ActiveTutorials[ (int)tutorial ];
	}

	public bool IsTutorialCompleted( eTutorialIndex tutorial )
	{
		return cSaveDataComponent_Player.GetInstance().GetSaveData().m_TutorialsCompleted[ (int)tutorial ];
	}

	public void PickedUpPowerUp()
	{
		CompleteTutorial( eTutorialIndex.TUTORIAL_POWERUP );
	}

	public eLlamaPodTutorialState GetCurrentLlamaPodState()
	{
		if( m_LlamaPodState == eLlamaPodTutorialState.TUTORIAL_NONE && IsTutorialCompleted( eTutorialIndex.TUTORIAL_LLAMAPOD ) )
		{
			m_LlamaPodState = eLlamaPodTutorialState.TUTORIAL_COMPLETED;
		}

		return m_LlamaPodState;
	}
}
