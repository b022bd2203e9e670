using UnityEngine;

/// <summary>
/// Tuning values set in the inspector.
/// </summary>
public class cTweakablesManager : MonoBehaviour
{
	// Seconds before a weapon ends during which its ending indicator shows.
	public float m_WeaponIndicatorTime = 3.0f;
	public int m_GachaCost = 100;
	public int m_LlamaPodScoreTarget = 1000;
	public int m_LlamaPodScoreIncrement = 250;
	public int m_ScoreMultiplier = 10;
	// The results count-up runs at this many points a second, times m_ScoreMultiplier.
	public float m_LLamaPodScoreTimerRate = 1000.0f;
	// Longest results count-up, in seconds.
	public float m_LLamaPodMaxScoreTimer = 5.0f;
	public bool m_bFontCultureNumbers = false;
	// Minutes a bought weapon lasts.
	public int m_WeaponPurchaseDuration = 120;

	void Awake()
	{
		cMasterManager.GetInstance().m_TweakablesManager = this;
	}
}
