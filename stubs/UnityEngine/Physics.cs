// Stand-in for the Unity engine's physics queries: rays against box colliders, no simulation.
namespace UnityEngine
{
	/// <summary>
	/// Rays are tested only against the enabled BoxColliders that Engine finds, and nothing is
	/// simulated.
	/// </summary>
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }

		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		/// <summary>
		/// This is always the collider's own transform, while Unity's RaycastHit.transform gives
		/// the attached Rigidbody's transform when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// The mask -1 takes every layer, while Unity's default, Physics.DefaultRaycastLayers,
			// leaves out the Ignore Raycast layer.
			return Raycast(ray, out hitInfo, Mathf.Infinity, -1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, -1);
		}

		// Nearest enabled BoxCollider of an active object on a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (Object o in Engine.FindAll(typeof(BoxCollider)))
			{
				BoxCollider box = (BoxCollider)o;
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				float distance;
				Vector3 normal;
				if (HitBox(box, ray, out distance, out normal) && distance <= best)
				{
					best = distance;
					found = true;
					hitInfo.point = ray.GetPoint(distance);
					hitInfo.normal = normal;
					hitInfo.distance = distance;
					hitInfo.collider = box;
				}
			}
			return found;
		}

		// Slab test in the box's local space; a ray starting inside the box does not hit it.
		static bool HitBox(BoxCollider box, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] lo = { o.x, o.y, o.z };
			float[] ld = { d.x, d.y, d.z };
			float[] c = { box.center.x, box.center.y, box.center.z };
			float[] h = { Mathf.Abs(box.size.x) * 0.5f, Mathf.Abs(box.size.y) * 0.5f, Mathf.Abs(box.size.z) * 0.5f };
			float tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ld[i]) < 1e-12f)
				{
					if (lo[i] < c[i] - h[i] || lo[i] > c[i] + h[i])
						return false;
					continue;
				}
				float t1 = (c[i] - h[i] - lo[i]) / ld[i];
				float t2 = (c[i] + h[i] - lo[i]) / ld[i];
				if (t1 > t2)
				{
					float s = t1; t1 = t2; t2 = s;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					axis = i;
				}
				if (t2 < tFar)
					tFar = t2;
			}
			if (axis < 0 || tNear > tFar || tNear < 0f)
				return false;

			Vector3 scale = t.lossyScale;
			float[] s3 = { scale.x, scale.y, scale.z };
			float[] n = { 0f, 0f, 0f };
			n[axis] = (ld[axis] > 0f ? -1f : 1f) / (s3[axis] != 0f ? s3[axis] : 1f);
			normal = (t.rotation * new Vector3(n[0], n[1], n[2])).normalized;
			distance = tNear;
			return true;
		}
	}
}
