// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D, Physics2D,
// RaycastHit2D): each frame before Update, bodies move by velocity (no gravity) and trigger contacts between
// enabled colliders raise OnTriggerEnter2D/OnTriggerExit2D; point queries find the collider under a point.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		[SerializeField] Vector2 m_Velocity;

		static Rigidbody2D() { Physics2D.Hook(); }

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
	}

	public class Collider2D : Behaviour
	{
		[SerializeField] bool m_IsTrigger;
		[SerializeField] Vector2 m_Offset;

		static Collider2D() { Physics2D.Hook(); }

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

		/// <summary>The body the collider moves with: a Rigidbody2D on its object or the nearest parent.</summary>
		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		// The world shape: centre, unit axes (rotation about z), half sizes; a circle has radius > 0 and no half sizes.
		internal Physics2D.Shape Shape()
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale;
			var shape = new Physics2D.Shape
			{
				center = t.LocalToWorld(m_Offset),
				ax = r * new Vector3(1f, 0f, 0f),
				ay = r * Vector3.up
			};
			if (this is CircleCollider2D c) shape.radius = c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			else if (this is BoxCollider2D b) shape.half = new Vector2(Math.Abs(b.size.x * s.x) / 2f, Math.Abs(b.size.y * s.y) / 2f);
			return shape;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = Vector2.one;

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		[SerializeField] float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
	}

	public static class Physics2D
	{
		// Trigger contacts found by the last step (pairs of colliders, compared by reference).
		static readonly List<KeyValuePair<Collider2D, Collider2D>> contacts = new List<KeyValuePair<Collider2D, Collider2D>>();

		static Physics2D()
		{
			Player.EarlyUpdate += Step;
			Player.Resetting += contacts.Clear;
		}

		internal static void Hook()
		{
		}

		/// <summary>The collider containing the origin (the game casts zero-length rays at a point: only that is
		/// supported; direction and distance are not followed).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return new RaycastHit2D(OverlapPoint(origin));
		}

		/// <summary>The topmost enabled collider on an active object containing the point: smallest world z, then the
		/// higher SpriteRenderer.sortingOrder on its object, then the earlier created.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			float bestZ = 0f;
			int bestOrder = 0;
			foreach (Collider2D c in Engine.FindObjects<Collider2D>())
			{
				if (!c.enabled || !c.Shape().Contains(point)) continue;
				float z = c.transform.position.z;
				SpriteRenderer sr = c.gameObject.GetComponent<SpriteRenderer>();
				int order = sr != null ? sr.sortingOrder : 0;
				if (best == null || z < bestZ || (z == bestZ && order > bestOrder))
				{
					best = c;
					bestZ = z;
					bestOrder = order;
				}
			}
			return best;
		}

		// One physics step: move the bodies, then report the trigger contacts that began or ended.
		static void Step()
		{
			float dt = Time.deltaTime;
			if (dt <= 0f) return;
			foreach (Rigidbody2D body in Engine.FindObjects<Rigidbody2D>())
				if (body.velocity != Vector2.zero) body.transform.position += (Vector3)(body.velocity * dt);

			var colliders = new List<Collider2D>();
			var bodies = new List<Rigidbody2D>();
			var shapes = new List<Shape>();
			foreach (Collider2D c in Engine.FindObjects<Collider2D>())
			{
				if (!c.enabled) continue;
				colliders.Add(c);
				bodies.Add(c.Body);
				shapes.Add(c.Shape());
			}
			var now = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (bodies[i] == null && bodies[j] == null) continue;
					if (!colliders[i].isTrigger && !colliders[j].isTrigger) continue;
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
					if (Shape.Overlap(shapes[i], shapes[j])) now.Add(new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]));
				}

			var ended = contacts.FindAll(p => !Contains(now, p));
			var begun = now.FindAll(p => !Contains(contacts, p));
			contacts.Clear();
			contacts.AddRange(now);
			foreach (var p in ended)
			{
				// Unity sends no exit for a destroyed collider; a disabled or deactivated one gets it.
				if (p.Key.destroyed || p.Value.destroyed) continue;
				Send(p.Key, "OnTriggerExit2D", p.Value);
				Send(p.Value, "OnTriggerExit2D", p.Key);
			}
			foreach (var p in begun)
			{
				Send(p.Key, "OnTriggerEnter2D", p.Value);
				Send(p.Value, "OnTriggerEnter2D", p.Key);
			}
		}

		static bool Contains(List<KeyValuePair<Collider2D, Collider2D>> list, KeyValuePair<Collider2D, Collider2D> pair)
		{
			return list.Exists(p => ReferenceEquals(p.Key, pair.Key) && ReferenceEquals(p.Value, pair.Value));
		}

		// A trigger message goes to every script of the collider's own object (disabled ones too, as in Unity).
		static void Send(Collider2D to, string message, Collider2D other)
		{
			if (to.destroyed || to.dying || to.gameObject.destroyed) return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, message, other);
		}

		internal struct Shape
		{
			public Vector2 center, ax, ay, half;
			public float radius;

			bool IsCircle { get { return radius > 0f; } }

			public bool Contains(Vector2 p)
			{
				Vector2 d = p - center;
				if (IsCircle) return Dot(d, d) <= radius * radius;
				return Math.Abs(Dot(d, ax)) <= half.x && Math.Abs(Dot(d, ay)) <= half.y;
			}

			// The point of this box nearest to p.
			Vector2 Closest(Vector2 p)
			{
				Vector2 d = p - center;
				return center + ax * Mathf.Clamp(Dot(d, ax), -half.x, half.x) + ay * Mathf.Clamp(Dot(d, ay), -half.y, half.y);
			}

			// Half the extent of the shape projected on a unit axis.
			float Extent(Vector2 axis)
			{
				return IsCircle ? radius : half.x * Math.Abs(Dot(ax, axis)) + half.y * Math.Abs(Dot(ay, axis));
			}

			public static bool Overlap(Shape a, Shape b)
			{
				if (a.IsCircle && b.IsCircle)
				{
					Vector2 d = a.center - b.center;
					return Dot(d, d) < (a.radius + b.radius) * (a.radius + b.radius);
				}
				if (a.IsCircle || b.IsCircle)
				{
					Shape circle = a.IsCircle ? a : b, box = a.IsCircle ? b : a;
					Vector2 d = circle.center - box.Closest(circle.center);
					return Dot(d, d) < circle.radius * circle.radius || box.Contains(circle.center);
				}
				foreach (Vector2 axis in new[] { a.ax, a.ay, b.ax, b.ay })
					if (Math.Abs(Dot(b.center - a.center, axis)) >= a.Extent(axis) + b.Extent(axis)) return false;
				return true;
			}
		}

		static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}
	}

	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D collider) { this.collider = collider; }

		public Collider2D collider { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
