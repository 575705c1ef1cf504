// Stand-in for Unity's Canvas and CanvasGroup: sorting, camera, alpha and interaction settings kept as
// state. CanvasGroup.interactable and blocksRaycasts are honoured by Selectable and PointerInput.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField] bool m_OverrideSorting;
		[SerializeField] int m_SortingOrder;
		[SerializeField] Camera m_Camera;

		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }

		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}
}
