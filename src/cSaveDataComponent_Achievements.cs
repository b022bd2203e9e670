/**
 * This component, and SaveDataManager need to both exist for Components to create save data correctly.
 */
using UnityEngine;
using ElneRex.SaveData;

//Require a SaveDataManager
[RequireComponent( typeof( cSaveDataManager ) )]
public class cSaveDataComponent_Achievements : cSaveDataComponent
{
    public enum eAchievements
    {
        ACHIEVE_RANK_1,
        ACHIEVE_RANK_2,
        ACHIEVE_RANK_3,
        ACHIEVE_RANK_4,
        ACHIEVE_RANK_5,
        ACHIEVE_RANK_6,
        ACHIEVE_RANK_7,
        ACHIEVE_RANK_8,
        ACHIEVE_RANK_9,
        ACHIEVE_RANK_10,
        DEFEAT_CHICKEN,
        DEFEAT_BARISTA,
        DEFEAT_HIPSTER,
        DEFEAT_BIKE_MESSENGER,
        DEFEAT_ROLLER_DERBY,
        DEFEAT_MINI_CHICKS,
        USE_ALL_WEAPON_UPGRADES,
        KILLS_WITH_LLAMAGEDDON,
        SCORE_100_POINTS,
        SCORE_500_POINTS,
        SCORE_1000_POINTS,
        COLLECT_100_COINS,
        COLLECT_500_COINS,
        COLLECT_1000_COINS,
        WIN_A_LLAMA,
        OWN_ALL_LLAMAS,
        DUPLICATE_LLAMA,
        SPEND_1000_COINS,
        FREEZE_ENEMIES,
        KILLS_SHIELDED,
        KILLS_LIGHTNING,
        KILLS_CLUSTER_ROCKETS,
        KILLS_CUPCAKE_MISSILES,
        KILLS_MILKSHAKE_MISSILES,
        KILL_BEARS,
        DIE_100_TIMES,
        DIE_EACH_LLAMA,
        USE_A_CONTINUE,
        FIRST_ON_LEADERBOARD,
        DESTORY_ALL_BOSSES_ONE_RUN,
        /// <summary>
        /// Marks the number of achievements, not an achievement of its own. New entries go above it
        /// so existing saved indices keep their meaning.
        /// </summary>
        ACHIEVEMENT_COUNT,
    }

    //Data that we wish to store globally within the game ( but not per save file )
    [System.Serializable]
	public class cSaveDataAchievements : cSaveData {

		/// <summary>
		/// Holds 128 slots, more than ACHIEVEMENT_COUNT, so each enum value cast to int indexes
		/// safely. New achievements must stay under 128 or the array has to grow.
		/// </summary>
		[SerializeField]
		public float[] m_AchievementProgressData = new float[128];

		public cSaveDataAchievements(){
            
            //Blank the achievement data
			for(int i = 0; i < m_AchievementProgressData.Length; i++){
				m_AchievementProgressData[i] = 0.0f;
			}
		}
	}

    //Static instance of this, for singleton-like behaviour
    static private cSaveDataComponent_Achievements m_sInstance = null;

    //We must create function that extracts the data and assigns it to the component
    public override void ObjectToSaveData( object obj )
    {
        m_SaveData = (cSaveDataAchievements)obj;
    }


    public cSaveDataAchievements GetSaveData()
    {
        return (cSaveDataAchievements)m_SaveData;
    }
    

    //Called whenever we need to load (from SaveDataManager)
    void Load()
    {
        //Create save data instance, this saves us from checking for null every time we
        //access the data
        if(GetSaveData() == null)
        {
            // Fresh data is only made when the manager has not already supplied loaded data
            // through ObjectToSaveData.
            m_SaveData = new cSaveDataAchievements();
        }
    }

    //Get singleton instance
	static public cSaveDataComponent_Achievements GetInstance()
	{
		return m_sInstance; 
	}

    //Before start we must store static reference
    void Awake()
    {
        // The first instance to wake wins and keeps the save data.
        if( m_sInstance == null )
        {
            m_sInstance = this;

            Load();
        }
        else
        {
            // A second copy destroys its whole GameObject, which also removes any other components
            // on it.
            DestroyImmediate(this.gameObject);
        }
    }

    void Start ()
    {
       
	}

    void OnDestroy()
    {



    }

    /// <summary>
    /// Progress is clamped to the range 0 to 1 and only ever rises, so a lower value never
    /// overwrites saved progress. Returns true only when the stored value actually increased.
    /// </summary>
    public bool SetAchievementProgress( eAchievements achievement, float progress = 1.0f )
    {
        if( progress > 1.0f )
            progress = 1.0f;

        if( progress < 0.0f )
            progress = 0.0f;
        
        bool bChanged = false;

        // The strict less-than means setting the same value twice reports no change.
        if( GetSaveData().m_AchievementProgressData[(int)achievement] < progress )
        {
            GetSaveData().m_AchievementProgressData[(int)achievement] = progress;
            bChanged = true;
        }
        
        return bChanged;
    }
}
