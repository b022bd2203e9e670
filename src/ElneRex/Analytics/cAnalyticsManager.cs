namespace ElneRex.Analytics
{
	/// <summary>
	/// Sends the game's analytics events to the native SDK's event bus.
	/// </summary>
	public class cAnalyticsManager
	{
		private static cAnalyticsManager m_Instance;

		public static cAnalyticsManager GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new cAnalyticsManager();
			}
			return m_Instance;
		}

		public void TrackWeaponPurchase( cWeaponManager.eWeapons weapon, bool bFree )
		{
			JKSDK.Instance.eventBus( "{\"event\":\"weapon_purchase\",\"weapon\":\"" + weapon + "\",\"free\":" + ( bFree ? "true" : "false" ) + "}" );
		}
	}
}
