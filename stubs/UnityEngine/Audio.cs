// Stand-in for the Unity engine's audio playback (AudioSource, AudioClip, AudioListener): no sound is made, only the play state and time run with frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int frequency { get; internal set; }
		public int channels { get; internal set; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;

		static AudioListener()
		{
			Engine.Resetting += () => { pause = false; volume = 1f; };
		}
	}

	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> s_Live = new List<AudioSource>();

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		/// <summary>
		/// Never read here: unlike Unity, where a source with playOnAwake set and a clip starts
		/// when it awakes, this stub starts a source only through Play or PlayDelayed.
		/// </summary>
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;

		bool m_Started;
		bool m_Paused;
		float m_Delay;

		static AudioSource()
		{
			Engine.Ticked += Tick;
			Engine.Resetting += () => s_Live.Clear();
		}

		// Playing while scheduled by PlayDelayed, not while paused.
		public bool isPlaying { get { return m_Started && !m_Paused; } }

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			time = 0f;
			m_Delay = Mathf.Max(0f, delay);
			m_Paused = false;
			m_Started = clip != null;
			if (m_Started && !s_Live.Contains(this))
				s_Live.Add(this);
		}

		public void Stop()
		{
			m_Started = false;
			m_Paused = false;
			m_Delay = 0f;
			time = 0f;
		}

		public void Pause()
		{
			if (m_Started)
				m_Paused = true;
		}

		public void UnPause()
		{
			m_Paused = false;
		}

		static void Tick(float deltaTime)
		{
			AudioSource[] sources = s_Live.ToArray();
			for (int i = 0; i < sources.Length; ++i)
			{
				AudioSource source = sources[i];
				if (source == null || !source.m_Started)
				{
					s_Live.Remove(source);
					continue;
				}
				source.Advance(deltaTime);
			}
		}

		void Advance(float deltaTime)
		{
			// A source switched off (component or object) stops, as in the engine.
			if (!isActiveAndEnabled || clip == null)
			{
				Stop();
				return;
			}
			if (m_Paused || (AudioListener.pause && !ignoreListenerPause))
				return;

			if (m_Delay > 0f)
			{
				m_Delay -= deltaTime;
				if (m_Delay > 0f)
					return;
				deltaTime = -m_Delay;
				m_Delay = 0f;
			}

			time += deltaTime * pitch;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f)
					time %= clip.length;
				else
					Stop();
			}
		}
	}
}
