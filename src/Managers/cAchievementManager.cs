using UnityEngine;

/// <summary>
/// Advances the achievements that play reports; a newly won one flags the player's new-achievement marker.
/// </summary>
public class cAchievementManager : MonoBehaviour
{
	void Awake()
	{
		cMasterManager.GetInstance().m_AchievementManager = this;
	}

	/// <summary>
	/// USE_ALL_WEAPON_UPGRADES rises with the share of distinct weapons ever used.
	/// </summary>
	public void UsedAWeapon( cWeaponManager.eWeapons weapon )
	{
		cSaveDataComponent_Player.cSaveDataPlayer playerData = cSaveDataComponent_Player.GetInstance().GetSaveData();
		playerData.m_WeaponsUsed[ (int)weapon ] = true;

		// The weapons are the five spit weapons, then up to LIGHTNING_CLONES.
		int weaponCount = (int)cWeaponManager.eWeapons.LIGHTNING_CLONES + 1;
		int used = 0;
		for( int i = 0; i < weaponCount; i++ )
		{
			if( playerData.m_WeaponsUsed[ i ] )
			{
				used++;
			}
		}

		AdvanceAchievement( cSaveDataComponent_Achievements.eAchievements.USE_ALL_WEAPON_UPGRADES, (float)used / weaponCount );
	}

	public void IncreasedScore( int score )
	{
		AdvanceAchievement( cSaveDataComponent_Achievements.eAchievements.SCORE_100_POINTS, score / 100.0f );
		AdvanceAchievement( cSaveDataComponent_Achievements.eAchievements.SCORE_500_POINTS, score / 500.0f );
		AdvanceAchievement( cSaveDataComponent_Achievements.eAchievements.SCORE_1000_POINTS, score / 1000.0f );
	}

	private void AdvanceAchievement( cSaveDataComponent_Achievements.eAchievements achievement, float progress )
	{
		// Progress only rises and is capped at 1, so reaching 1 on a rise means it was just won.
		if( cSaveDataComponent_Achievements.GetInstance().SetAchievementProgress( achievement, progress ) && progress >= 1.0f )
		{
			cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_ACHIEVEMENT_TO_SEE, true );
		}
	}
}
