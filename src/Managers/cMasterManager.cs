using UnityEngine;

/// <summary>
/// Holds every manager of the scene; each registers itself here in its Awake, so this one must wake first.
/// </summary>
public class cMasterManager : MonoBehaviour
{
	private static cMasterManager m_Instance = null;

	// The good of a payment that succeeded before the weapon store woke; the store applies it in its Awake.
	public static int HavePaySuccessGoodId = -1;

	[HideInInspector] public cGameManager m_GameManager;
	[HideInInspector] public cEnemyManager m_EnemyManager;
	[HideInInspector] public cCharacterManager m_CharacterManager;
	[HideInInspector] public cTutorialManager m_TutorialManager;
	[HideInInspector] public cVOManager m_VOManager;
	[HideInInspector] public cAchievementManager m_AchievementManager;
	[HideInInspector] public cPoolManager m_PoolManager;
	[HideInInspector] public cWeaponManager m_WeaponManager;
	[HideInInspector] public cUIManager m_UIManager;
	[HideInInspector] public cEnvironmentManager m_EnvironmentManager;
	[HideInInspector] public cFreeGiftManager m_FreeGiftManager;
	[HideInInspector] public cSaveDataComponent_Player m_PlayerSave;
	[HideInInspector] public cTweakablesManager m_TweakablesManager;
	[HideInInspector] public cScoringManager m_ScoringManager;
	[HideInInspector] public cScreenShotManager m_ScreenShotManager;
	[HideInInspector] public cTransitionScreen m_TransitionScreen;
	[HideInInspector] public cOnlineChecker m_OnlineChecker;
	[HideInInspector] public UpsightInit m_UpsightInitObject;

	public static cMasterManager GetInstance()
	{
		return m_Instance;
	}

	void Awake()
	{
		m_Instance = this;

		SDKManager.Init();
	}
}
