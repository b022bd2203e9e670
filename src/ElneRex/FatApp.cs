using System.Globalization;

namespace ElneRex
{
	/// <summary>
	/// What the app asks of the device it runs on.
	/// </summary>
	public class FatApp
	{
		private static FatApp m_Instance;

		public static FatApp GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new FatApp();
			}
			return m_Instance;
		}

		/// <summary>
		/// Whether another app's audio is playing; nothing here reports it, so it is false.
		/// </summary>
		public bool IsOtherAudioPlaying()
		{
			return false;
		}

		public CultureInfo GetCultureInfo()
		{
			return CultureInfo.CurrentCulture;
		}
	}
}
