// Stand-in for the Unity engine's physics queries (not Unity's code): colliders are axis-aligned
// boxes on the active objects of the loaded scene; the host sends trigger contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds (transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The box turns its centre with the object but stays aligned with the world axes.</summary>
		public override Bounds bounds => new Bounds (transform.position + transform.rotation * center, size);
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min => center - size / 2;
		public Vector3 max => center + size / 2;

		public bool Contains (Vector3 point) => SqrDistance (point) == 0;

		public bool Intersects (Bounds other) =>
			min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y && min.z <= other.max.z && other.min.z <= max.z;

		/// <summary>Squared distance from the point to the nearest point of the box; 0 inside.</summary>
		public float SqrDistance (Vector3 point) =>
			(point - new Vector3 (Mathf.Clamp (point.x, min.x, max.x), Mathf.Clamp (point.y, min.y, max.y), Mathf.Clamp (point.z, min.z, max.z))).sqrMagnitude;

		/// <summary>Where the ray enters the box, by the slab test.</summary>
		public bool IntersectRay (Ray ray, out float distance)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++) {
				if (direction [axis] == 0) {
					if (origin [axis] < low [axis] || origin [axis] > high [axis])
						far = float.NegativeInfinity;
					continue;
				}
				float t1 = (low [axis] - origin [axis]) / direction [axis], t2 = (high [axis] - origin [axis]) / direction [axis];
				near = System.Math.Max (near, System.Math.Min (t1, t2));
				far = System.Math.Min (far, System.Math.Max (t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		/// <summary>The colliders of the active objects of the loaded scene.</summary>
		internal static IEnumerable<Collider> Colliders () => Host.Active ().SelectMany (g => g.components.OfType<Collider> ());

		/// <summary>The colliders on the masked layers whose box lies within the radius of the point.</summary>
		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask) =>
			Colliders ().Where (c => (layerMask & 1 << c.gameObject.layer) != 0 && c.bounds.SqrDistance (position) <= radius * radius).ToArray ();

		/// <summary>The nearest box the ray enters within the distance; boxes it starts inside are left out.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (Collider c in Colliders ()) {
				Bounds box = c.bounds;
				if (!box.Contains (ray.origin) && box.IntersectRay (ray, out float distance) && distance <= hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = distance };
			}
			return hitInfo.collider != null;
		}
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Head", "Body" };

		public static int NameToLayer (string layerName) => System.Array.IndexOf (names, layerName);

		public static int GetMask (params string[] layerNames) => layerNames.Aggregate (0, (mask, n) => mask | 1 << NameToLayer (n));
	}
}
