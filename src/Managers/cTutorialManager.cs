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

	// TUTORIAL_NONE: the pod tutorial is neither activated nor completed yet, and the results count-up waits on it.
	// The results screen activates it before counting (IN_PROGRESS), or finds it completed (COMPLETED); both let the count run.
	public enum eLlamaPodTutorialState
	{
		TUTORIAL_NONE,
		TUTORIAL_IN_PROGRESS,
		TUTORIAL_COMPLETED,
	}

	private bool[] m_ActiveTutorials = new bool[ (int)eTutorialIndex.TUTORIAL_COUNT ];

	void Awake()
	{
		cMasterManager.GetInstance().m_TutorialManager = this;
	}

	/// <summary>
	/// Shows the tutorial unless it is already completed.
	/// </summary>
	public void ActivateTutorial( eTutorialIndex tutorial )
	{
		if( !IsTutorialCompleted( tutorial ) )
		{
			m_ActiveTutorials[ (int)tutorial ] = true;
		}
	}

	public void CompleteTutorial( eTutorialIndex tutorial )
	{
		m_ActiveTutorials[ (int)tutorial ] = false;
		cSaveDataComponent_Player.GetInstance().GetSaveData().m_TutorialsCompleted[ (int)tutorial ] = true;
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
		if( IsTutorialCompleted( eTutorialIndex.TUTORIAL_LLAMAPOD ) )
		{
			return eLlamaPodTutorialState.TUTORIAL_COMPLETED;
		}

		return IsTutorialActive( eTutorialIndex.TUTORIAL_LLAMAPOD ) ? eLlamaPodTutorialState.TUTORIAL_IN_PROGRESS : eLlamaPodTutorialState.TUTORIAL_NONE;
	}
}
