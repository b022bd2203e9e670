// Stand-in for the Unity engine's Resources loading: reads <root>/Resources/<path>.wav into an AudioClip.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Only .wav files under root load, each as an AudioClip, so asking for a type that AudioClip
	/// cannot be assigned to gives null; LoadAsync finishes before it returns.
	/// </summary>
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		// Host setting (not Unity API): the folder that holds "Resources/".
		public static string root = ".";

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance != null && !systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
				return null;
			string file = Path.Combine(root, "Resources", path + ".wav");
			if (!File.Exists(file))
				return null;
			return ReadWav(file, Path.GetFileNameWithoutExtension(path));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// Loads at once: the request is done when it is returned.
		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.asset = Load(path, type);
			request.isDone = true;
			return request;
		}

		/// <summary>
		/// Does nothing, whereas Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		static AudioClip ReadWav(string file, string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
			{
				if (reader.BaseStream.Length < 12)
					return clip;
				reader.ReadBytes(12); // "RIFF", size, "WAVE"
				int bits = 16;
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					string id = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(4));
					int size = reader.ReadInt32();
					long next = reader.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						reader.ReadInt16(); // format tag
						clip.channels = reader.ReadInt16();
						clip.frequency = reader.ReadInt32();
						reader.ReadInt32(); // byte rate
						reader.ReadInt16(); // block align
						bits = reader.ReadInt16();
					}
					else if (id == "data")
					{
						int frameBytes = clip.channels * bits / 8;
						if (frameBytes > 0 && clip.frequency > 0)
						{
							clip.samples = size / frameBytes;
							clip.length = (float)size / ((long)frameBytes * clip.frequency);
						}
						break;
					}
					reader.BaseStream.Position = next;
				}
			}
			return clip;
		}
	}
}
