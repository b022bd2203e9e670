// Stand-in for the Unity engine's touch and mouse input: the host sets the touches and the mouse position.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];

		static Input()
		{
			Engine.Resetting += () => { s_Touches = new Touch[0]; mousePosition = Vector3.zero; };
		}

		// Host setting (not Unity API): the touches reported from now on.
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		public static int touchCount { get { return s_Touches.Length; } }
		public static Vector3 mousePosition { get; set; }

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}
	}
}
