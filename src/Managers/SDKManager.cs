/// <summary>
/// Game side of the native SDK: starts it, launches payments and hands a paid good to the weapon store.
/// </summary>
public static class SDKManager
{
	// The good of the payment in progress; -1 while none is.
	private static int m_PendingGoodId = -1;

	public static void Init()
	{
		// A new scene has no payment under way.
		m_PendingGoodId = -1;
		JKSDK.Instance.Init();
		JKSDK.Instance.setPayListener( OnPaySuccess, OnPayEnded, OnPayEnded, null );
	}

	/// <summary>
	/// goodId is the weapon index as text; amount is in fen (CNY cents).
	/// </summary>
	public static void PayLanuch( string goodId, int amount, string orderId, string goodsName )
	{
		m_PendingGoodId = int.Parse( goodId );

		JKSDK.Instance.launchPay( goodId, orderId, goodId, amount, "CNY", 0, "", "", "", 0, 0, 0, "", goodsName );
	}

	private static void OnPaySuccess( string message )
	{
		if( m_PendingGoodId == -1 )
		{
			return;
		}

		int goodId = m_PendingGoodId;
		m_PendingGoodId = -1;

		cMasterManager master = cMasterManager.GetInstance();
		cWeaponStoreScreen store = ( master != null && master.m_WeaponManager != null ) ? master.m_WeaponManager.m_WeaponStoreScreen : null;

		if( store != null )
		{
			store.SDKPaySuccess();
		}
		else
		{
			cMasterManager.HavePaySuccessGoodId = goodId;
		}
	}

	private static void OnPayEnded( string message )
	{
		m_PendingGoodId = -1;
	}
}
