// Stand-in for Unity's masks, raycaster and layout components (UnityEngine.UI): settings kept as
// state; nothing is masked. GraphicRaycaster.enabled decides whether PointerInput reaches the canvas.
// GridLayoutGroup places its active children each frame after Update, as Unity's canvas update does.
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
		[SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
		[SerializeField] protected Vector2 m_Spacing = Vector2.zero;

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

		/// <summary>Unity's defaults (upper left corner and alignment, rows first, no padding): as many
		/// cells a row as the width holds, at least one; each child's pivot at its place in its cell.</summary>
		void LateUpdate()
		{
			int columns = System.Math.Max(1, (int)((((RectTransform)transform).sizeDelta.x + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
			int i = 0;
			foreach (RectTransform child in transform)
			{
				if (!child.gameObject.activeSelf) continue;
				child.anchoredPosition = new Vector2((m_CellSize.x + m_Spacing.x) * (i % columns) + m_CellSize.x * child.pivot.x,
					-(m_CellSize.y + m_Spacing.y) * (i / columns) - m_CellSize.y * (1 - child.pivot.y));
				i++;
			}
		}
	}
}
