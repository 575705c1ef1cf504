// Stand-in for Unity's masks, raycaster and layout components (UnityEngine.UI): settings kept as
// state; nothing is masked or laid out. GraphicRaycaster.enabled decides whether PointerInput reaches
// the canvas.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] protected Vector2 m_Spacing = Vector2.zero;

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}
}
