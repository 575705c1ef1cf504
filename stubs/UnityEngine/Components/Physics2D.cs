// Stand-in for Unity's 2D physics types (Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D,
// Physics2D, RaycastHit2D): bodies and colliders keep their settings as state; no body moves and no
// query hits anything yet. The simulation and the queries belong in Physics2D.
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		[SerializeField] Vector2 m_Velocity;

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
	}

	public class Collider2D : Behaviour
	{
		[SerializeField] bool m_IsTrigger;
		[SerializeField] Vector2 m_Offset;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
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
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return new RaycastHit2D();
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
