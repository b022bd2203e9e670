// Stand-in for the device's audio session: whether another app's audio is playing, as the device reports it; set by the host.
public static class AudioSession
{
	public static bool isOtherAudioPlaying { get; set; }

	static AudioSession()
	{
		UnityEngine.Engine.Resetting += () => isOtherAudioPlaying = false;
	}
}
