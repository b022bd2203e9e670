namespace I2.Loc
{
	/// <summary>
	/// The localisation plug-in's generated access to the terms used from script.
	/// </summary>
	public static class ScriptLocalization
	{
		public static class UI_Results
		{
			public static string WIN_A_LLAMA { get { return LocalizationManager.GetTranslation( "UI_Results/WIN_A_LLAMA" ); } }
			public static string COINS_TO_GO { get { return LocalizationManager.GetTranslation( "UI_Results/COINS_TO_GO" ); } }
			public static string COIN_TO_GO { get { return LocalizationManager.GetTranslation( "UI_Results/COIN_TO_GO" ); } }
		}
	}
}
