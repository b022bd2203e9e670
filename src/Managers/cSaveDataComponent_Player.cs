/**
 * This component, and SaveDataManager need to both exist for Components to create save data correctly.
 */
using System;
using UnityEngine;
using ElneRex.SaveData;

//Require a SaveDataManager
[RequireComponent( typeof( cSaveDataManager ) )]
public class cSaveDataComponent_Player : cSaveDataComponent
{
	public enum eStats
	{
		POWERUP_COLLECTED,
		POWERUP_MISSED,
		LLAMAPOD_COLLECTED,
	}

	public enum eStatType
	{
		// Kept for good: the total over every run.
		SAVE_STAT,
		// This run's count, cleared when a run starts.
		RUN_STAT,
	}

	public enum ePlayerSettings
	{
		PLAYER_HAS_DISABLED_MUSIC,
		PLAYER_HAS_DISABLED_SFX,
		PLAYER_HAS_NEW_ACHIEVEMENT_TO_SEE,
		PLAYER_HAS_NEW_WEAPON_TO_SEE,
	}

	//Data that we wish to store globally within the game ( but not per save file )
	[Serializable]
	public class cSaveDataPlayer : cSaveData
	{
		public int m_Currency;
		// The arrays hold 32 slots, more than their enums or weapons need, so an index stays
		// valid in data saved before new entries were added.
		public int[] m_SaveStats = new int[ 32 ];
		public int[] m_RunStats = new int[ 32 ];
		public bool[] m_PlayerSettings = new bool[ 32 ];
		public bool[] m_EnvironmentsUnlocked = new bool[ 32 ];
		public bool[] m_TutorialsCompleted = new bool[ 32 ];
		public bool[] m_WeaponsUsed = new bool[ 32 ];

		public int m_LlamaPodProgress;
		// The score still to be added to the pod's progress: the run's score, set by what ends the run.
		public int m_LlamaPodPendingScore;

		// Unix seconds (UTC) of the last kept gift time; 0 until one is kept.
		public long m_FreeGiftTime;
		public int m_FreeGiftStep = -1;

		// Unix seconds at which each bought weapon runs out.
		public long[] m_WeaponTimers = new long[ 32 ];
		public int[] m_FreeWeapons = new int[ 32 ];

		public cSaveDataPlayer()
		{
			// The first environment is always open.
			m_EnvironmentsUnlocked[ 0 ] = true;
		}

		public void IncreaseRunStat( eStats stat, int nAmount )
		{
			m_RunStats[ (int)stat ] += nAmount;
			m_SaveStats[ (int)stat ] += nAmount;

			// A collected pod empties the bar that filled it.
			if( stat == eStats.LLAMAPOD_COLLECTED )
			{
				m_LlamaPodProgress = 0;
			}
		}

		public void ResetRunStats()
		{
			for( int i = 0; i < m_RunStats.Length; i++ )
			{
				m_RunStats[ i ] = 0;
			}
		}

		public int GetStatAsInt( eStats stat, eStatType type )
		{
			return ( type == eStatType.SAVE_STAT ) ? m_SaveStats[ (int)stat ] : m_RunStats[ (int)stat ];
		}

		public bool GetPlayerSetting( ePlayerSettings setting )
		{
			return m_PlayerSettings[ (int)setting ];
		}

		public void SetPlayerSetting( ePlayerSettings setting, bool bValue )
		{
			m_PlayerSettings[ (int)setting ] = bValue;
		}

		public bool GetEnvironmentUnlocked( int nEnvironment )
		{
			return m_EnvironmentsUnlocked[ nEnvironment ];
		}

		/// <summary>
		/// giftRecord: -1 until a gift time is kept; secondsSinceGift: seconds since that time;
		/// intervalStep: the step into the free gift intervals (-1 before the first gift).
		/// </summary>
		public void GetLastFreeGiftData( out int giftRecord, out int secondsSinceGift, out int intervalStep )
		{
			giftRecord = ( m_FreeGiftTime == 0 ) ? -1 : 0;
			secondsSinceGift = ( m_FreeGiftTime == 0 ) ? 0 : (int)( GetUnixTime() - m_FreeGiftTime );
			intervalStep = m_FreeGiftStep;
		}

		/// <summary>
		/// Keeps the interval step and the time now as the last gift's.
		/// </summary>
		public void SetLastFreeGiftData( int intervalStep )
		{
			m_FreeGiftTime = GetUnixTime();
			m_FreeGiftStep = intervalStep;
		}

		public int GetCurrency()
		{
			return m_Currency;
		}

		public int GetLlamaPodProgress()
		{
			return m_LlamaPodProgress;
		}

		/// <summary>
		/// Adds the pending score to the pod's progress and returns it; it is pending no more.
		/// </summary>
		public int ConsumeLlamaPodPendingScore()
		{
			int pending = m_LlamaPodPendingScore;
			m_LlamaPodProgress += pending;
			m_LlamaPodPendingScore = 0;

			return pending;
		}

		public long GetWeaponTimer( int nWeapon )
		{
			return m_WeaponTimers[ nWeapon ];
		}

		public void SetWeaponTimer( int nWeapon, long timeout )
		{
			m_WeaponTimers[ nWeapon ] = timeout;
		}

		public int GetFreeWeapons( int nWeapon )
		{
			return m_FreeWeapons[ nWeapon ];
		}

		public void TakeFreeWeapon( int nWeapon )
		{
			if( m_FreeWeapons[ nWeapon ] > 0 )
			{
				m_FreeWeapons[ nWeapon ]--;
			}
		}

		private static long GetUnixTime()
		{
			return (long)( DateTime.UtcNow - new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ) ).TotalSeconds;
		}
	}

	//Static instance of this, for singleton-like behaviour
	static private cSaveDataComponent_Player m_sInstance = null;

	//We must create function that extracts the data and assigns it to the component
	public override void ObjectToSaveData( object obj )
	{
		m_SaveData = (cSaveDataPlayer)obj;
	}

	public cSaveDataPlayer GetSaveData()
	{
		return (cSaveDataPlayer)m_SaveData;
	}

	//Called whenever we need to load (from SaveDataManager)
	void Load()
	{
		//Create save data instance, this saves us from checking for null every time we
		//access the data
		if( GetSaveData() == null )
		{
			m_SaveData = new cSaveDataPlayer();
		}
	}

	//Get singleton instance
	static public cSaveDataComponent_Player GetInstance()
	{
		return m_sInstance;
	}

	//Before start we must store static reference
	void Awake()
	{
		if( m_sInstance == null )
		{
			m_sInstance = this;
			cMasterManager.GetInstance().m_PlayerSave = this;

			Load();
		}
		else
		{
			DestroyImmediate( this.gameObject );
		}
	}

	// bSave: true also writes the save game at once.
	public void AddCurrency( int nAmount, bool bSave )
	{
		GetSaveData().m_Currency += nAmount;

		if( bSave )
		{
			cSaveDataManager.GetInstance().SaveGame();
		}
	}

	// bClampToZero: true reports a balance below zero as 0.
	public int GetCurrency( bool bClampToZero = false )
	{
		int currency = GetSaveData().m_Currency;
		return ( bClampToZero && currency < 0 ) ? 0 : currency;
	}
}
