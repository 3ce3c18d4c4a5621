// Stand-in for Unity's 2D physics queries: circles and turned boxes, point and segment casts with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		// Where along the segment a to b (0 to 1) it first lies inside the collider, or null.
		internal abstract float? Entry (Vector2 a, Vector2 b);
		internal bool Contains (Vector2 p) => Entry (p, p) == 0;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float? Entry (Vector2 a, Vector2 b)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max (Math.Abs (s.x), Math.Abs (s.y));
			Vector2 d = b - a;
			Vector2 f = a - (Vector2) transform.position;
			float c = f.sqrMagnitude - r * r;
			if (c <= 0)
			{
				return 0;
			}
			float dd = d.sqrMagnitude;
			float fd = f.x * d.x + f.y * d.y;
			float discriminant = fd * fd - dd * c;
			if (dd == 0 || discriminant < 0)
			{
				return null;
			}
			float t = (-fd - (float) Math.Sqrt (discriminant)) / dd;
			return t >= 0 && t <= 1 ? t : (float?) null;
		}
	}

	// A box of size, centred on its transform and turned with its rotation.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);

		internal override float? Entry (Vector2 a, Vector2 b)
		{
			Quaternion turn = Quaternion.Inverse (transform.rotation);
			Vector3 s = transform.lossyScale;
			Vector2 p = turn * ((Vector3) a - transform.position);
			Vector2 q = turn * ((Vector3) b - transform.position);
			float[] half = { Math.Abs (size.x * s.x) / 2, Math.Abs (size.y * s.y) / 2 };
			float[] from = { p.x, p.y }, to = { q.x, q.y };
			float enter = 0, leave = 1;
			for (int axis = 0; axis < 2; axis++)
			{
				float d = to [axis] - from [axis];
				if (Math.Abs (d) < 1e-9f)
				{
					if (Math.Abs (from [axis]) > half [axis])
					{
						return null;
					}
					continue;
				}
				float t1 = (-half [axis] - from [axis]) / d, t2 = (half [axis] - from [axis]) / d;
				enter = Math.Max (enter, Math.Min (t1, t2));
				leave = Math.Min (leave, Math.Max (t1, t2));
			}
			return enter <= leave ? enter : (float?) null;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;

		public Transform transform => collider == null ? null : collider.transform;

		public static implicit operator bool (RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public static bool queriesStartInColliders = true;

		static IEnumerable<Collider2D> Colliders (int layerMask)
		{
			return Object.FindObjectsOfType<Collider2D> ().Where (c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		// Only the direction zero is used: the colliders under the origin.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return RaycastAll (origin, direction, distance, layerMask).FirstOrDefault ();
		}

		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Colliders (layerMask).Where (c => c.Contains (origin)).Select (c => new RaycastHit2D { collider = c, point = origin }).ToArray ();
		}

		// The first collider along the segment; with queriesStartInColliders false, those holding start are skipped.
		public static RaycastHit2D Linecast (Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D ();
			float bestT = float.MaxValue;
			foreach (Collider2D c in Colliders (layerMask))
			{
				if (!queriesStartInColliders && c.Contains (start))
				{
					continue;
				}
				float? t = c.Entry (start, end);
				if (t.HasValue && t.Value < bestT)
				{
					bestT = t.Value;
					best = new RaycastHit2D { collider = c, point = start + (end - start) * t.Value };
				}
			}
			return best;
		}
	}
}
