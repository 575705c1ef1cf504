// Stand-in for Unity's mouse messages (SendMouseEvents): OnMouseDown/Drag/Up/UpAsButton/Enter/Exit to the
// scripts of the collider under the pointer. The host and the tests move the pointer with Down/Move/Up at world
// points; each call is one pass of Unity's per-frame check, and a frame with no call passes again while held.
namespace UnityEngine
{
	public static class MouseEvents
	{
		static GameObject downTarget;   // the object that got OnMouseDown, until the release
		static GameObject lastHit;      // the object under the pointer at the last pass
		static Vector2 point;
		static bool held;
		static int passFrame = -1;      // Time.frameCount of the last call

		static MouseEvents()
		{
			Player.EarlyUpdate += () =>
			{
				if (held && passFrame != Time.frameCount - 1) Pass(false, false);
			};
			Player.Resetting += () =>
			{
				downTarget = lastHit = null;
				held = false;
			};
		}

		/// <summary>The pointer goes down at a world point: OnMouseDown to the collider under it (and Enter/Exit).</summary>
		public static void Down(Vector2 world)
		{
			Set(world, true);
			Pass(true, false);
		}

		/// <summary>The pointer moves: OnMouseDrag to the pressed object while held, then Enter/Exit.</summary>
		public static void Move(Vector2 world)
		{
			Set(world, held);
			Pass(false, false);
		}

		/// <summary>The pointer is released: OnMouseUpAsButton (if still over the pressed object) and OnMouseUp.</summary>
		public static void Up(Vector2 world)
		{
			Set(world, false);
			Pass(false, true);
		}

		static void Set(Vector2 world, bool down)
		{
			point = world;
			held = down;
			passFrame = Time.frameCount;
			Camera cam = Camera.main;
			Input.SetMouse(cam != null ? (Vector2)cam.WorldToScreenPoint(world) : world, down);
		}

		// Unity's order: press, release or drag first, then the hover change.
		static void Pass(bool pressed, bool released)
		{
			Collider2D c = Physics2D.OverlapPoint(point);
			GameObject hit = c != null ? c.gameObject : null;
			if (pressed)
			{
				if (hit != null)
				{
					downTarget = hit;
					Send(hit, "OnMouseDown");
				}
			}
			else if (released)
			{
				if (downTarget != null)
				{
					GameObject target = downTarget;
					downTarget = null;
					if (hit == target) Send(target, "OnMouseUpAsButton");
					Send(target, "OnMouseUp");
				}
			}
			else if (downTarget != null) Send(downTarget, "OnMouseDrag");
			if (hit != lastHit)
			{
				if (lastHit != null) Send(lastHit, "OnMouseExit");
				if (hit != null) Send(hit, "OnMouseEnter");
			}
			lastHit = hit;
		}

		static void Send(GameObject go, string message)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, message);
		}
	}
}
