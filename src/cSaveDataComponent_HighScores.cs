/**
 * This component, and SaveDataManager need to both exist for Components to create save data correctly.
 */
using UnityEngine;
using ElneRex.SaveData;

//Require a SaveDataManager
[RequireComponent( typeof( cSaveDataManager ) )]
public class cSaveDataComponent_HighScores : cSaveDataComponent 
{
    //Data that we wish to store globally within the game ( but not per save file )
    [System.Serializable]
	public class cSaveDataHighScores : cSaveData 
    {
        public string m_LastNameEntered;

		[SerializeField]
		public int[] m_HighScoreScores = new int[10];

		public string[] m_HighScoreNames = new string[10];
	
		//Set all high scores to -1 to show they haven't been assigned yet
		public cSaveDataHighScores()
        {
			for(int i = 0; i < 10; i++)
			{
				m_HighScoreScores[i] = -1 ;
				m_HighScoreNames[i] = "AAA"; 
			}

            m_LastNameEntered = "AAA";
		}
	}

    //Static instance of this, for singleton-like behaviour
    static private cSaveDataComponent_HighScores m_sInstance = null;

    //We must create function that extracts the data and assigns it to the component
    public override void ObjectToSaveData( object obj )
    {
        m_SaveData = (cSaveDataHighScores)obj;
    }


    public cSaveDataHighScores GetSaveData()
    {
        return (cSaveDataHighScores)m_SaveData;
    }
    

    //Called whenever we need to load (from SaveDataManager)
    void Load()
    {
        //Create save data instance, this saves us from checking for null every time we
        //access the data
        if(GetSaveData() == null)
        {
            m_SaveData = new cSaveDataHighScores();
        }
    }

    //Get singleton instance
	static public cSaveDataComponent_HighScores GetInstance()
	{
		return m_sInstance; 
	}

    //Before start we must store static reference
    void Awake()
    {
        if( m_sInstance == null )
        {
            m_sInstance = this;

            Load();
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    void Start ()
    {
       
	}

    void OnDestroy()
    {



    }


    public int GetHighScore( int nIndex )
    {
        // Out-of-range indices return 0 rather than throwing.
        if( nIndex >= 0 && nIndex < 10 )
            return GetSaveData().m_HighScoreScores[nIndex];

        return 0;
    }

    public string GetHighScoreName( int nIndex )
    {
        if( nIndex >= 0 && nIndex < 10 )
            return GetSaveData().m_HighScoreNames[nIndex];

        return "AAA";
    }

    public string GetLastNameEntered()
    {
        return GetSaveData().m_LastNameEntered;
    }

    /// <summary>
    /// nIndex is not range-checked here, unlike the getters.
    /// </summary>
    public void SetLastNameEntered( int nIndex, string strName )
    {
        GetSaveData().m_HighScoreNames[nIndex] = strName;
        GetSaveData().m_LastNameEntered = strName;
    }

    public int TrySetHighScore( int nScore, bool bPlayerScore = true )
    {   
        cSaveDataHighScores data = GetSaveData();

        // Seeding must come before the comparison, or the -1 placeholders would let every score
        // in.
        InitialiseHighScores( nScore );

        for( int i = 0; i < 10; ++i )
		{
			// Using >= places a tied score above the older equal entry. Unseeded slots hold -1, so
			// any score of zero or more would fit.
			if( nScore >= data.m_HighScoreScores[ i ] )
			{
				// Shifts the lower entries down one place from the bottom up. The old tenth entry
				// falls off the table.
				for( int j = 9; j > i; --j )
				{
					data.m_HighScoreScores[ j ] = data.m_HighScoreScores[ j - 1 ];
					data.m_HighScoreNames[ j ] = data.m_HighScoreNames[ j - 1];
				}

				data.m_HighScoreScores[ i ] = nScore;

                if( bPlayerScore )
                {
				    data.m_HighScoreNames[ i ] = data.m_LastNameEntered; 
                }
                else
                {
                    string[] names = cMasterManager.GetInstance().m_ScoringManager.m_VelroRoNames;
                    // A non-player score gets a random preset name. Random.Range with int
                    // arguments excludes the upper bound, so the index stays inside the array.
                    data.m_HighScoreNames[ i ] = names[ UnityEngine.Random.Range( 0, names.Length ) ];
                }
				
                // Returns the zero-based rank the score landed at, or 10 when it did not make the
                // table.
                return i;
			}
		}

        return 10;
	}

    public void InitialiseHighScores( int nReferenceScore )
    {
        cSaveDataHighScores data = GetSaveData();

        // The -1 placeholder in the top slot marks a table that has never been seeded. Seeding
        // runs only once.
        if( data.m_HighScoreScores[0] == -1 )
        {
            cScoringManager scoring = cMasterManager.GetInstance().m_ScoringManager;

            data.m_HighScoreScores[ 0 ] = 500;
			data.m_HighScoreScores[ 1 ] = 400;
			data.m_HighScoreScores[ 2 ] = 300;
			data.m_HighScoreScores[ 3 ] = 200;
			data.m_HighScoreScores[ 4 ] = 150;
			data.m_HighScoreScores[ 5 ] = 125;
			data.m_HighScoreScores[ 6 ] = 100;
			data.m_HighScoreScores[ 7 ] = 75;
			data.m_HighScoreScores[ 8 ] = 50;
			data.m_HighScoreScores[ 9 ] = 25;
            
			for( int i = 0; i < 10; ++i )
			{
				// Base scores are scaled by the multiplier. For example, with a multiplier of 10
				// the top slot becomes 5000 and the last becomes 250.
				data.m_HighScoreScores[ i ] *= cMasterManager.GetInstance().m_TweakablesManager.m_ScoreMultiplier;

                // When there are fewer preset names than slots, the remaining slots fall back to
                // "AAA".
                data.m_HighScoreNames[ i ] = scoring.m_VelroRoNames.Length > i ? scoring.m_VelroRoNames[ i ] : "AAA";
			}
        }

    }
}
