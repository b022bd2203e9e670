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
		/// Whether another app's audio is playing, as the device's audio session reports it.
		/// </summary>
		public bool IsOtherAudioPlaying()
		{
			return AudioSession.isOtherAudioPlaying;
		}

		public CultureInfo GetCultureInfo()
		{
			return CultureInfo.CurrentCulture;
		}
	}
}
