// Stand-in for the part of Unity's EventSystem/StandaloneInputModule that delivers a pointer press,
// click or drag to the handlers under the pointer; the host and the tests call it.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public static class PointerInput
	{
		/// <summary>The release of a press on the object (the host shows the press a frame before): pointer
		/// down, up and click handlers in Unity's order (each on the nearest object up the hierarchy that handles it). Returns false when the
		/// object is inactive, blocked, or nothing handles the press.</summary>
		public static bool Click(GameObject target)
		{
			if (!Reachable(target)) return false;
			Vector2 position = target.transform.position;
			var e = NewEvent(target, position);
			Input.SetMouse(position, false);
			var press = Send<IPointerDownHandler>(Handler<IPointerDownHandler>(target), h => h.OnPointerDown(e));
			var click = Handler<IPointerClickHandler>(target);
			if (press == null) press = click;
			e.pointerPress = press;
			Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
			if (click != null && click == press) Send<IPointerClickHandler>(click, h => h.OnPointerClick(e));
			return press != null;
		}

		/// <summary>A press on the object, a drag from one screen point to another in a few steps, and
		/// the release: down, begin drag, drag, up, end drag, as Unity sends them.</summary>
		public static bool Drag(GameObject target, Vector2 from, Vector2 to)
		{
			if (!Reachable(target)) return false;
			var e = NewEvent(target, from);
			e.pressPosition = from;
			Input.SetMouse(from, true);
			var press = Send<IPointerDownHandler>(Handler<IPointerDownHandler>(target), h => h.OnPointerDown(e));
			if (press == null) press = Handler<IPointerClickHandler>(target);
			e.pointerPress = press;
			var drag = Handler<IDragHandler>(target);
			e.pointerDrag = drag;
			if (drag != null)
			{
				Send<IBeginDragHandler>(drag, h => h.OnBeginDrag(e));
				e.dragging = true;
				if (press != drag)
				{
					Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
					e.pointerPress = press = null;
				}
				const int steps = 4;
				for (int i = 1; i <= steps; i++)
				{
					Vector2 p = Vector2.Lerp(from, to, (float)i / steps);
					e.delta = p - e.position;
					e.position = p;
					Input.SetMouse(p, true);
					Send<IDragHandler>(drag, h => h.OnDrag(e));
				}
			}
			Input.SetMouse(to, false);
			Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
			if (drag != null) Send<IEndDragHandler>(drag, h => h.OnEndDrag(e));
			e.dragging = false;
			return press != null || drag != null;
		}

		static PointerEventData NewEvent(GameObject target, Vector2 position)
		{
			var e = new PointerEventData(EventSystem.current);
			e.position = position;
			e.button = PointerEventData.InputButton.Left;
			e.pointerCurrentRaycast = new RaycastResult { gameObject = target };
			return e;
		}

		// Active, and not under a CanvasGroup that blocks raycasts or a canvas whose GraphicRaycaster is off.
		static bool Reachable(GameObject target)
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool canvasSeen = false;
			for (var t = target.transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.blocksRaycasts) return false;
				if (!canvasSeen && t.GetComponent<Canvas>() != null)
				{
					canvasSeen = true;
					var raycaster = t.GetComponent<GraphicRaycaster>();
					if (raycaster != null && !raycaster.enabled) return false;
				}
			}
			return true;
		}

		// The nearest object from target up to the root with an enabled component handling T.
		static GameObject Handler<T>(GameObject target) where T : class
		{
			for (var t = target.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}

		static List<T> Handlers<T>(GameObject go) where T : class
		{
			var list = new List<T>();
			foreach (var c in go.GetComponents<Component>())
			{
				var b = c as Behaviour;
				if (c is T h && (b == null || b.isActiveAndEnabled)) list.Add(h);
			}
			return list;
		}

		static GameObject Send<T>(GameObject go, Action<T> call) where T : class
		{
			if (go == null) return null;
			foreach (var h in Handlers<T>(go))
			{
				var b = h as Behaviour;
				if (b == null || b.isActiveAndEnabled) call(h);
			}
			return go;
		}
	}
}
