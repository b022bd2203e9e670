// Stand-in for the Unity engine's SystemInfo: plain values from the running machine.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "Stand-in device (" + RuntimeInformation.OSArchitecture + ")"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string graphicsDeviceName { get { return "Stand-in graphics device"; } }
	}
}
