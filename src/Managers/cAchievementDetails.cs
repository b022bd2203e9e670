using UnityEngine;

/// <summary>
/// What an achievement item shows: its title, its texts before and after it is won, and its icon.
/// </summary>
[System.Serializable]
public class cAchievementDetails
{
	public string m_Title;
	public string m_LockedDescription;
	public string m_UnlockedDescription;
	public Sprite m_AchievementIcon;
}
