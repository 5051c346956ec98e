// A stand-in for the Unity engine: colliders, raycasts and the NavMeshAgent, over plain boxes on a flat floor.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;

		// The world bounds, taken from the transform's position.
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, size); }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, new Vector3(2 * radius, 2 * radius, 2 * radius)); }
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius)); }
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest collider the ray meets within maxDistance; triggers, and colliders that hold the origin, are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (Collider collider in PlayerLoop.Components<Collider>())
			{
				Bounds bounds = collider.bounds;
				float distance;
				if (!collider.isTrigger && !bounds.Contains(origin) &&
				    bounds.IntersectRay(origin, direction.normalized, out distance) && distance <= nearest)
				{
					nearest = distance;
					hit.collider = collider;
				}
			}
			return hit.collider != null;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		private Vector3 m_destination;
		private bool m_hasDestination;

		public Vector3 destination
		{
			get { return m_destination; }
			set
			{
				m_destination = value;
				m_hasDestination = true;
			}
		}

		// One step straight toward the destination over the flat floor, facing the way it walks.
		internal void Move()
		{
			Vector3 way = m_destination - transform.position;
			way.y = 0;
			float distance = way.magnitude;
			if (!m_hasDestination || distance < 1E-05f)
				return;

			transform.forward = way.normalized;
			transform.position = transform.position + way * Math.Min(1, speed * Time.deltaTime / distance);
		}
	}
}
