// Stand-in for the Unity engine's Camera: projections from its transform, nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		// Normalized viewport rect on the screen.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return Mathf.RoundToInt(Screen.width * rect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(Screen.height * rect.height); } }
		public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

		// Half the view height at a distance z along the view axis.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(v.z);
			return new Vector3(0.5f + v.x / (2f * hh * aspect), 0.5f + v.y / (2f * hh), v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z);
			Vector3 v = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
			return transform.position + transform.rotation * v;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = WorldToViewportPoint(position);
			return new Vector3(rect.x * Screen.width + p.x * pixelWidth, rect.y * Screen.height + p.y * pixelHeight, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x - rect.x * Screen.width) / pixelWidth;
			float y = (position.y - rect.y * Screen.height) / pixelHeight;
			return ViewportToWorldPoint(new Vector3(x, y, position.z));
		}

		// Starts on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
			return new Ray(origin, direction);
		}
	}
}
