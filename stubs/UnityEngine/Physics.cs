// Stand-in for the Unity engine's physics and camera (UnityEngine): gravity on rigidbodies, colliders
// as boxes of their object's world scale, triggers, landing, raycasts, an orthographic camera.
// Own plain code written from the scripts' calls, not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Impulse ? force / mass : force;
		/// <summary>
		/// Impulse torque is divided by mass here; Unity applies it through the body's inertia
		/// tensor.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		// The box's size before the object's world scale, as a BoxCollider's.
		public Vector3 size = Vector3.one;

		internal Vector3 Half
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}

		internal bool Overlaps(Collider other, Vector3 at, float margin)
		{
			Vector3 d = at - other.transform.position, a = Half, b = other.Half;
			return Math.Abs(d.x) < a.x + b.x + margin && Math.Abs(d.y) < a.y + b.y + margin && Math.Abs(d.z) < a.z + b.z + margin;
		}

		// The distance along the ray to the box, if it meets it.
		internal bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.position, h = Half;
			float near = 0, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { c.x - h.x, c.y - h.y, c.z - h.z }, max = { c.x + h.x, c.y + h.y, c.z + h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		// The nearest enabled collider of an active object along the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Engine.Live<Collider>())
				if (c.enabled && c.Hit(ray, out float t) && t <= best)
				{
					best = t;
					found = true;
					hit = new RaycastHit { point = ray.origin + ray.direction * t, transform = c.transform, collider = c };
				}
			return found;
		}

		// Moves the bodies, stops them on solid colliders, and sends the contact and trigger messages.
		internal static void Step(float dt)
		{
			List<Collider> colliders = Engine.Live<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				Collider own = body.GetComponent<Collider>();
				bool solid = own && own.enabled && !own.isTrigger;
				if (!body.isKinematic)
				{
					if (body.useGravity) body.velocity += gravity * dt;
					Vector3 from = body.transform.position, to = from + body.velocity * dt;
					if (solid)
						foreach (Collider c in colliders)
							if (c != own && !c.isTrigger && own.Overlaps(c, to, 0))
							{
								float top = c.transform.position.y + c.Half.y;
								if (from.y - own.Half.y >= top - 1e-4f) to.y = top + own.Half.y;
								else to = from;
								body.velocity = Vector3.zero;
							}
					body.transform.position = to;
				}
				if (own && own.enabled)
					foreach (Collider c in colliders)
						if (c.gameObject != own.gameObject && own.Overlaps(c, own.transform.position, own.isTrigger || c.isTrigger ? 0 : 0.01f))
							now.Add((own, c));
			}
			foreach (var (a, b) in now.Where(p => !pairs.Contains(p)).ToList())
			{
				if (a.isTrigger || b.isTrigger)
				{
					Engine.SendTo(a.gameObject, "OnTriggerEnter", b);
					Engine.SendTo(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					Engine.SendTo(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
					Engine.SendTo(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
				}
			}
			// Only pairs with a trigger get an exit message; Unity also sends OnCollisionExit when
			// two solid colliders part.
			foreach (var (a, b) in pairs.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
				if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
				{
					Engine.SendTo(a.gameObject, "OnTriggerExit", b);
					Engine.SendTo(b.gameObject, "OnTriggerExit", a);
				}
			pairs = now;
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f;
		static float aspect => (float)Screen.width / Screen.height;

		/// <summary>
		/// The first live camera, where Unity returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.Live<Camera>().FirstOrDefault();

		public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position + transform.rotation *
			new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, nearClipPlane)), transform.forward);

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((l.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (l.y / (2 * orthographicSize) + 0.5f) * Screen.height, l.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size; Unity reports the real window or device screen.
		/// </summary>
		public static int width = 800, height = 480;
	}
}
