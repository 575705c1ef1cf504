// Stand-in for Unity's event data (UnityEngine.EventSystems): BaseEventData, PointerEventData,
// RaycastResult and the EventSystem they belong to.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// The argument is dropped in this stub; Unity's BaseEventData keeps it, behind
		/// selectedObject and currentInputModule.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public InputButton button { get; set; }
		public bool dragging { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}
}
