// Stand-in for the device's audio session (as iOS's AVAudioSession answers it): whether another app's audio is playing, set by the host.
public static class AudioSession
{
	public static bool isOtherAudioPlaying { get; set; }

	static AudioSession()
	{
		UnityEngine.Engine.Resetting += () => isOtherAudioPlaying = false;
	}
}
