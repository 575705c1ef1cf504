// Stand-in for Unity's renderers (Renderer, SpriteRenderer, LineRenderer, TrailRenderer, MeshRenderer):
// what they would draw is kept as state; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] string m_SortingLayerName = "Default";
		[SerializeField] int m_SortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public sealed class LineRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
	}

	public sealed class MeshRenderer : Renderer
	{
	}
}
