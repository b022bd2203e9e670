// Stand-in for the Unity engine's Animator: named states with a length and triggers into them, given by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		string m_Name;

		internal AnimatorStateInfo(string name, float time, float length)
		{
			m_Name = name;
			this.length = length;
			normalizedTime = length > 0f ? time / length : (name != null ? 1f : 0f);
		}

		// Time in the state over its length; grows past 1 as the state keeps playing.
		public float normalizedTime { get; private set; }
		public float length { get; private set; }

		public bool IsName(string name) { return m_Name != null && m_Name == name; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_StateLengths = new Dictionary<string, float>();
		readonly Dictionary<string, string> m_TriggerTargets = new Dictionary<string, string>();
		readonly HashSet<string> m_PendingTriggers = new HashSet<string>();
		string m_DefaultState;
		string m_State;
		float m_Time;
		bool m_WasInactive;

		public float speed = 1f;

		static Animator()
		{
			Engine.Ticked += TickAll;
		}

		// Host setup, as the controller asset would give: the first state added is the default unless another says so.
		public void AddState(string name, float length, bool isDefault = false)
		{
			m_StateLengths[name] = length;
			if (isDefault || m_DefaultState == null)
			{
				m_DefaultState = name;
				m_State = name;
				m_Time = 0f;
			}
		}

		// Host setup: the trigger moves from any state to toState.
		public void AddTrigger(string trigger, string toState)
		{
			m_TriggerTargets[trigger] = toState;
		}

		public void SetTrigger(string name) { m_PendingTriggers.Add(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			float length = m_State != null ? m_StateLengths[m_State] : 0f;
			return new AnimatorStateInfo(m_State, m_Time, length);
		}

		// As the engine does, an animator that is switched off and on again restarts in its default state;
		// also run at each activation change, so that off and on within one call counts.
		internal void Sync()
		{
			if (!isActiveAndEnabled)
			{
				m_WasInactive = true;
			}
			else if (m_WasInactive)
			{
				m_WasInactive = false;
				m_State = m_DefaultState;
				m_Time = 0f;
				m_PendingTriggers.Clear();
			}
		}

		// Every animator, inactive ones too (so that they notice being switched off).
		static void TickAll(float unscaledDeltaTime)
		{
			foreach (GameObject go in Engine.s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					Animator a = c as Animator;
					if (a != null && !a.m_Destroyed)
						a.Tick(Time.deltaTime);
				}
			}
		}

		void Tick(float deltaTime)
		{
			Sync();
			if (!isActiveAndEnabled)
				return;
			foreach (string trigger in new List<string>(m_PendingTriggers))
			{
				string target;
				if (m_TriggerTargets.TryGetValue(trigger, out target) && m_StateLengths.ContainsKey(target))
				{
					m_PendingTriggers.Remove(trigger);
					m_State = target;
					m_Time = 0f;
				}
			}
			if (m_State != null)
				m_Time += deltaTime * speed;
		}
	}
}
