/*
 * Runs a free-gift timer and picks coin rewards for gifts. The wait before each gift is read from
 * save data and counts down in real time. Save data holds the interval step, which moves up the
 * m_FreeGiftTimeIntervals table each time a gift is collected. Rewards come from weighted sets
 * through a table of running totals of the weights. Remote tweakables can replace the intervals
 * and weights, and the table is rebuilt when they arrive.
 */
using System.Xml;
using ElneRex.RemoteData;
using System.Text;
using UnityEngine;

public class cFreeGiftManager : MonoBehaviour
{
	[System.Serializable]
	public class cFreeGiftSet
	{
		[HideInInspector]
		public float m_AdjustedWeighting;
		public int m_MinimumCoins = 10;
		public int m_MaximumCoins = 100;
		public float m_Weighting = 1.0f;
	}

	public cFreeGiftSet[] m_FreeGiftSets = new cFreeGiftSet[ 1 ];
	public float m_WeaponGiftProbability;
	public int[] m_FreeGiftTimeIntervals;

	private float m_fTotalWeighting;

	public int m_ForceItemIndexOnFirstGift;

    private float m_TimeRemaining = 0.0f;
    private const string m_RemoteCRCName = "tweakables";

	[HideInInspector]
	public cGiftScreen m_GiftScreen;
	[HideInInspector]
	public cLlamaPodScreen m_LlamaPodScreen;

    private void Awake()
	{
		cMasterManager.GetInstance().m_FreeGiftManager = this;
		this.transform.position = Vector3.zero;

		// Builds running totals: weights 1 and 3 give adjusted values 1 and 4, with a total of 4.
		m_fTotalWeighting = 0.0f;

		for( int i = 0; i < m_FreeGiftSets.Length; i++ )
		{
			m_fTotalWeighting += m_FreeGiftSets[ i ].m_Weighting;
			m_FreeGiftSets[ i ].m_AdjustedWeighting += m_fTotalWeighting;
		}
	}

	private void Start()
	{
		// Remote weights are read after Awake has built the cumulative table, so the table is
		// rebuilt from new giftSetWeight values as they are read.
		ElneRex.RemoteData.cRemoteDataManager.RegisterComponent( this.onRemoteDataProcessed, m_RemoteCRCName );

		// Sets m_TimeRemaining from save data. OnApplicationPause repeats this on resume, because
		// Update only counts down while the app is running.
		GetTimeTillNextFreeGift( true );
	}

	private void OnDestroy()
	{
		ElneRex.RemoteData.cRemoteDataManager.UnregisterComponent( this.onRemoteDataProcessed );
	}

	private void OnApplicationPause( bool paused )
	{
		if( !paused )
		{
			GetTimeTillNextFreeGift( true );
		}
	}

    void Update()
    {
        // Uses unscaled time so a paused time scale doesn't stall the timer. The value is clamped
        // to exactly zero, which IsFreeGiftReady relies on.
        if (m_TimeRemaining > 0.0f)
        {
            m_TimeRemaining -= Time.unscaledDeltaTime;
        }

        if (m_TimeRemaining < 0.0f)
        {
            m_TimeRemaining = 0.0f;
        }
    }

	private void onRemoteDataProcessed( cRemoteData remoteData, string crcName )
	{
		if( string.Compare( crcName, m_RemoteCRCName ) == 0 )
		{
			XmlNode rootNode = remoteData.GetNodeFromXML( crcName, null );
            int length;
            int i;

			length = m_FreeGiftTimeIntervals.Length;
			for( i = 0; i < length; i++ )
			{
                StringBuilder builder = new StringBuilder();
				builder.Append( "freeGiftInterval_" );
				builder.Append( i.ToString() );

				// Each value is looked up by the key prefix plus its index. The current value
				// serves as the default, so missing keys leave entries unchanged.
				m_FreeGiftTimeIntervals[ i ] = remoteData.GetIntFromXml( builder.ToString(), rootNode, m_FreeGiftTimeIntervals[ i ] );
			}

			length = m_FreeGiftSets.Length;
			m_fTotalWeighting = 0.0f;
			for( i = 0; i < length; i++ )
			{
                StringBuilder builder = new StringBuilder();
				builder.Append( "giftSetWeight_" );
				builder.Append( i.ToString() );

				m_FreeGiftSets[ i ].m_Weighting = remoteData.GetFloatFromXml( builder.ToString(), rootNode, m_FreeGiftSets[ i ].m_Weighting );
				m_fTotalWeighting += m_FreeGiftSets[ i ].m_Weighting;
				m_FreeGiftSets[ i ].m_AdjustedWeighting = m_fTotalWeighting;
			}
		}
	}

    public int GetTimeTillNextFreeGift(bool getFromSaveData = false)
    {
        // Returns 0 before the master manager or player save exists.
        if (cMasterManager.GetInstance() == null || cMasterManager.GetInstance().m_PlayerSave == null)
        {
            return 0;
        }

        if (getFromSaveData)
        {
            int giftIndex = -1;
            int intervalStep = -1;
            int secondsSinceGift = -1;
            cMasterManager.GetInstance().m_PlayerSave.GetSaveData().GetLastFreeGiftData(out giftIndex, out secondsSinceGift, out intervalStep);

            // With no gift ever recorded, save data is seeded once and read back, so intervalStep
            // here reflects what SetLastFreeGiftData stored.
            if (intervalStep == -1 && giftIndex == -1)
            {
                intervalStep = 0;
                secondsSinceGift = 0;

                cMasterManager.GetInstance().m_PlayerSave.GetSaveData().SetLastFreeGiftData(-1);
                cMasterManager.GetInstance().m_PlayerSave.GetSaveData().GetLastFreeGiftData(out giftIndex, out secondsSinceGift, out intervalStep);
            }

            int timeForNextGift = GetNextTimeInterval(intervalStep);
            // The wait is the interval for the current step minus the seconds since the last gift,
            // clamped at zero.
            int secondsToGo = timeForNextGift - secondsSinceGift;

            if (secondsToGo < 0)
            {
                secondsToGo = 0;
            }

            m_TimeRemaining = secondsToGo;

            return secondsToGo;
        }
        else
        {
            return (int)m_TimeRemaining;
        }
    }

    public bool IsFreeGiftReady()
    {
        return ( m_TimeRemaining == 0.0f );
    }

	/// <summary>
	/// Clamps the step into the table: a negative step uses index 0, and step 7 in a table of 4
	/// uses index 3.
	/// </summary>
	private int GetNextTimeInterval( int lastIndexGiven )
	{
		int next_index = -1;
		if( lastIndexGiven < 0 )
		{
			next_index = 0;
		}
		else if( lastIndexGiven >= m_FreeGiftTimeIntervals.Length )
		{
			next_index = m_FreeGiftTimeIntervals.Length-1;
		}
		else
		{
			next_index = lastIndexGiven;
		}

		return m_FreeGiftTimeIntervals[ next_index ];
	}

	private void CollectedFreeGift()
	{
        int giftIndex = -1;
        int intervalStep = -1;
        int secondsSinceGift = -1;
        cMasterManager.GetInstance().m_PlayerSave.GetSaveData().GetLastFreeGiftData( out giftIndex, out secondsSinceGift, out intervalStep );

		if( intervalStep < 0 )
		{
			giftIndex = 0;
		}

		// Each collected gift moves to the next, longer-indexed interval, capped at the last one.
		intervalStep++;

		if( intervalStep >= m_FreeGiftTimeIntervals.Length )
		{
			intervalStep = m_FreeGiftTimeIntervals.Length-1;
		}
        
        cMasterManager.GetInstance().m_PlayerSave.GetSaveData().SetLastFreeGiftData(intervalStep);

		// The new step is saved first, so this refresh reads the interval for the next gift.
		GetTimeTillNextFreeGift( true ); // refresh the timer
    }

	public void GetGiftReward( out int rewardValue )
	{
		int giftIndex = -1;
		int intervalStep = -1;
		int secondsSinceGift = -1;
		rewardValue = 0;
		cMasterManager.GetInstance().m_PlayerSave.GetSaveData().GetLastFreeGiftData( out giftIndex, out secondsSinceGift, out intervalStep );

		// Takes the first set whose running total reaches the roll, and the last set is the
		// fallback. With totals 1 and 4, a roll of 2.5 picks set 1.
		float rand_value = Random.Range( 0.0f, m_fTotalWeighting );
		for( int i = 0; i < m_FreeGiftSets.Length; i++ )
		{
			if( rand_value <= m_FreeGiftSets[ i ].m_AdjustedWeighting ||
				i == ( m_FreeGiftSets.Length - 1 ) )
			{
				// The integer Random.Range excludes the maximum. The result is rounded down to a
				// multiple of 5, so 47 becomes 45.
				rewardValue = Random.Range( m_FreeGiftSets[ i ].m_MinimumCoins, m_FreeGiftSets[ i ].m_MaximumCoins );
				rewardValue= rewardValue - ( rewardValue % 5 );
				break;
			}
		}
	}

	public void AwardFreeGiftCoins( int coinsToAward, bool llamaPod = false )
	{
		cMasterManager.GetInstance().m_PlayerSave.AddCurrency( coinsToAward, false );
		// Llama pod coins skip the interval step and the timer reset.
		if( !llamaPod )
		{
			CollectedFreeGift();
		}
	}

	/// <summary>
	/// Sends each collected coin to the screen for its type if that screen is assigned. Other types
	/// are ignored.
	/// </summary>
	public void CollectCoin( cUI_3D_Object.eType coinType )
	{
		switch( coinType )
		{
		case cUI_3D_Object.eType.GIFT_BOX_COIN:
		{
			if( m_GiftScreen )
			{
				m_GiftScreen.CoinCollected();
			}
			break;
		}
		case cUI_3D_Object.eType.LLAMA_POD_COIN:
		{
			if( m_LlamaPodScreen )
			{
				m_LlamaPodScreen.CoinCollected();
			}
			break;
		}
		default:
		{
			break;
		}
		}
	}
}
