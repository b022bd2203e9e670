using UnityEngine;

/// <summary>
/// The game's state machine: each state has one page, shown while the state runs.
/// </summary>
public class cGameManager : MonoBehaviour
{
	public enum eState
	{
		WAIT_FOR_VELRORO,
		TITLE_SCREEN,
		PLAYING,
		RESULTS,
		LLAMA_POD,
	}

	// The run's score, reset when PLAYING starts.
	[HideInInspector]
	public int m_Score;

	private eState m_State = eState.WAIT_FOR_VELRORO;
	private eState m_PendingState;
	private bool m_bWaitingForTransition = false;
	// The results screen holds the llama from RESULTS until the game leaves it (or the LLAMA_POD after it).
	private bool m_bResultsHoldLlama = false;

	void Awake()
	{
		cMasterManager.GetInstance().m_GameManager = this;
	}

	/// <summary>
	/// Pages wake active (their screens skip that first enable); from here on only the state's page is up.
	/// </summary>
	void Start()
	{
		cUIManager uiManager = cMasterManager.GetInstance().m_UIManager;
		uiManager.HidePage( GetPage( m_State ), true );
		uiManager.ShowPage( GetPage( m_State ) );

		if( m_State == eState.WAIT_FOR_VELRORO )
		{
			uiManager.ShowPage( cPage.ePage.PLEASE_WAIT_POPUP );
		}

		if( m_bWaitingForTransition )
		{
			uiManager.ShowPage( cPage.ePage.TRANSITION_SCREEN );
		}
	}

	/// <summary>
	/// A run ends, once, when the equipped llama has died.
	/// </summary>
	void Update()
	{
		if( m_State == eState.PLAYING && !m_bWaitingForTransition && cMasterManager.GetInstance().m_CharacterManager.GetEquippedCharacterScript().IsDead() )
		{
			StartState( eState.RESULTS, true );
		}
	}

	public eState GetState()
	{
		return m_State;
	}

	/// <summary>
	/// With a transition the change waits, under the transition screen, for ContinueFromTransition.
	/// </summary>
	public void StartState( eState state, bool bTransition )
	{
		if( bTransition )
		{
			m_PendingState = state;
			m_bWaitingForTransition = true;
			// A transition still going out is shown afresh, so that it comes back to ContinueFromTransition.
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.TRANSITION_SCREEN, false );
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.TRANSITION_SCREEN );
		}
		else
		{
			ChangeState( state );
		}
	}

	public void ContinueFromTransition()
	{
		if( m_bWaitingForTransition )
		{
			m_bWaitingForTransition = false;
			ChangeState( m_PendingState );
		}
	}

	public int GetScore()
	{
		return m_Score;
	}

	public ICoinMagnet GetCoinMagnet()
	{
		cClamburglarBehaviour clamburglar = cMasterManager.GetInstance().m_EnemyManager.GetCurrentClamburglar();
		if( clamburglar != null )
		{
			return clamburglar;
		}

		return cMasterManager.GetInstance().m_CharacterManager.m_CharacterController;
	}

	private void ChangeState( eState state )
	{
		cMasterManager master = cMasterManager.GetInstance();

		master.m_UIManager.HidePage( GetPage( m_State ), false );
		m_State = state;

		if( m_bResultsHoldLlama && state != eState.RESULTS && state != eState.LLAMA_POD )
		{
			m_bResultsHoldLlama = false;
			master.m_UIManager.m_ResultsScreen.RelinquishCharacter();
		}

		if( state == eState.PLAYING )
		{
			m_Score = 0;
			// A run starts with the llama alive.
			cCharacter llama = master.m_CharacterManager.GetEquippedCharacterScript();
			llama.Restart();
			llama.gameObject.SetActive( true );
			master.m_PlayerSave.GetSaveData().ResetRunStats();
			// A run brings up the next environment.
			master.m_EnvironmentManager.Restart();
			master.m_EnvironmentManager.OnGameStart();
		}
		else if( state == eState.RESULTS )
		{
			// The run's score goes to the results screen, the pod and the high-score table.
			master.m_UIManager.m_ResultsScreen.m_PlayerScore = m_Score;
			master.m_UIManager.m_ResultsScreen.m_PlayerScoreUnranked = m_Score;
			master.m_PlayerSave.GetSaveData().m_LlamaPodPendingScore += m_Score;
			cSaveDataComponent_HighScores.GetInstance().TrySetHighScore( m_Score );
			m_bResultsHoldLlama = true;
		}
		else if( state == eState.LLAMA_POD )
		{
			// Reaching a pod is what the pod tutorial leads to.
			master.m_TutorialManager.CompleteTutorial( cTutorialManager.eTutorialIndex.TUTORIAL_LLAMAPOD );
		}

		master.m_UIManager.ShowPage( GetPage( state ) );
	}

	private static cPage.ePage GetPage( eState state )
	{
		switch( state )
		{
		case eState.TITLE_SCREEN:
			return cPage.ePage.TITLE_SCREEN;
		case eState.PLAYING:
			return cPage.ePage.GAMEPLAY_SCREEN;
		case eState.RESULTS:
			return cPage.ePage.RESULTS_SCREEN;
		case eState.LLAMA_POD:
			return cPage.ePage.LLAMA_POD_SCREEN;
		default:
			return cPage.ePage.WAIT_FOR_VELRORO_SCREEN;
		}
	}
}
