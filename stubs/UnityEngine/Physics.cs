// Stand-in for Unity's physics (UnityEngine), part of the Unity stand-in: no rigid-body solver.
// Colliders are boxes around their transforms; bodies move by velocity; overlaps of the boxes send the
// trigger and collision messages; rays and sphere casts are tested against the boxes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
		FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	[Serializable]
	public struct LayerMask
	{
		static Dictionary<string, int> layers;
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>Unity's built-in layers, then the project's own from ProjectSettings/Layers.txt ("8 Ground").</summary>
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
			{
				layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
				var file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file))
					{
						var parts = line.Trim().Split(new[] { ' ' }, 2);
						if (parts.Length == 2 && int.TryParse(parts[0], out var index)) layers[parts[1].Trim()] = index;
					}
			}
			return layers.TryGetValue(layerName ?? "", out var layer) ? layer : -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		/// <summary>The box around the transform, in local units (the host sets it).</summary>
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public Bounds bounds
		{
			get
			{
				// Rotation is ignored: the box stays aligned with the world axes at the scaled
				// size, whereas Unity's bounds grow to hold a turned collider.
				var scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
			}
		}
	}

	public class BoxCollider : Collider { }

	public class CharacterJoint : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// Acceleration falls into the last branch and adds the force unscaled, the same as
			// VelocityChange, whereas Unity scales Acceleration by the time step.
			velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass : mode == ForceMode.Impulse ? force / mass : force;
		}

		/// <summary>A push away from the point that falls off linearly to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var offset = transform.position - explosionPosition;
			float distance = offset.magnitude;
			if (explosionRadius > 0 && distance > explosionRadius) return;
			var direction = distance > 1e-5f ? offset / distance : Vector3.up;
			float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			AddForce(direction * explosionForce * falloff);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool queriesHitTriggers = true;

		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();

		internal static void Reset() { triggerPairs.Clear(); collisionPairs.Clear(); }

		static IEnumerable<T> Live<T>() where T : Component
		{
			return Host.objects.Where(go => go.activeInHierarchy && !go.InPrefab)
				.SelectMany(go => go.components.OfType<T>().ToArray()).Where(c => !c.destroyed);
		}

		/// <summary>One fixed step: bodies move by velocity, then overlaps begin, stay and end.</summary>
		internal static void Step(float step)
		{
			// No gravity is added, whatever useGravity says. The rotation flags in constraints do
			// nothing, since bodies never turn. In Unity, gravity pulls every body that uses it.
			foreach (var body in Live<Rigidbody>().ToArray())
			{
				if (body.isKinematic) continue;
				var move = body.velocity * step;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
				body.transform.position += move;
			}
			var colliders = Live<Collider>().Where(c => c.enabled).ToArray();
			var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
			var nowTriggers = new HashSet<(Collider, Collider)>();
			var nowCollisions = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					if (a.isTrigger || b.isTrigger) nowTriggers.Add((a, b));
					else if (bodies[i] != null || bodies[j] != null) nowCollisions.Add((a, b));
				}
			foreach (var pair in nowTriggers)
				SendBoth(pair, triggerPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", false);
			foreach (var pair in triggerPairs.Where(p => !nowTriggers.Contains(p) && Alive(p)).ToArray())
				SendBoth(pair, "OnTriggerExit", false);
			// Colliding boxes only receive messages. Nothing pushes them apart, so bodies pass
			// through each other where Unity would stop them.
			foreach (var pair in nowCollisions)
				SendBoth(pair, collisionPairs.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter", true);
			foreach (var pair in collisionPairs.Where(p => !nowCollisions.Contains(p) && Alive(p)).ToArray())
				SendBoth(pair, "OnCollisionExit", true);
			triggerPairs = nowTriggers;
			collisionPairs = nowCollisions;
		}

		// A destroyed or deactivated collider sends no exit, nor one moved under the other's rigidbody
		// (its shape is taken into that body, which drops the pair without a message).
		static bool Alive((Collider, Collider) pair)
		{
			return pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy
				&& (pair.Item1.attachedRigidbody == null || pair.Item1.attachedRigidbody != pair.Item2.attachedRigidbody);
		}

		static void SendBoth((Collider a, Collider b) pair, string message, bool collision)
		{
			Send(pair.a, pair.b, message, collision);
			Send(pair.b, pair.a, message, collision);
		}

		static void Send(Collider self, Collider other, string message, bool collision)
		{
			object argument = other;
			if (collision)
			{
				var point = self.bounds.ClosestPoint(other.bounds.center);
				// Only one contact is given: the point of this box nearest the other box's centre.
				// Unity reports the contact points it computes.
				argument = new Collision
				{
					collider = other,
					relativeVelocity = (other.attachedRigidbody ? other.attachedRigidbody.velocity : Vector3.zero) - (self.attachedRigidbody ? self.attachedRigidbody.velocity : Vector3.zero),
					contacts = new[] { new ContactPoint { point = point, normal = (point - other.bounds.center).normalized } }
				};
			}
			Host.Send(self.gameObject, message, argument);
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Host.Send(body.gameObject, message, argument);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(new Ray(origin, direction), 0, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray, 0, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray, radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>The nearest box (grown by the radius) that the ray enters within the distance; a box holding the origin is not hit.</summary>
		static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
		{
			hitInfo = default(RaycastHit);
			bool hitTriggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			float best = maxDistance;
			bool found = false;
			foreach (var collider in Live<Collider>())
			{
				if (!collider.enabled || (collider.isTrigger && !hitTriggers) || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				var box = collider.bounds;
				// Growing the box by the radius on each side keeps its square corners, so a sphere
				// cast can hit near edges and corners that a real sphere, as Unity sweeps it,
				// would pass by.
				box.Expand(radius * 2);
				if (!Enter(ray, box, out float distance, out Vector3 normal) || distance > best) continue;
				best = distance;
				found = true;
				hitInfo = new RaycastHit { collider = collider, distance = distance, normal = normal, point = collider.bounds.ClosestPoint(ray.GetPoint(distance)) };
			}
			return found;
		}

		static bool Enter(Ray ray, Bounds box, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = ray.origin[axis], d = ray.direction[axis], min = box.min[axis], max = box.max[axis];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < min || o > max) return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				if (t1 > t2) { var swap = t1; t1 = t2; t2 = swap; }
				if (t1 > near)
				{
					near = t1;
					normal = Vector3.zero;
					normal[axis] = d > 0 ? -1 : 1;
				}
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			if (near < 0) return false;
			distance = near;
			return true;
		}
	}
}
