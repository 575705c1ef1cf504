// Stand-in for Unity's ScrollRect (UnityEngine.UI): the scroll position as normalized state, kept in
// step with its vertical scrollbar and raised through onValueChanged; no content is moved or drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		Vector2 position = new Vector2(0f, 1f);

		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public Vector2 normalizedPosition
		{
			get { return position; }
			set
			{
				var p = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if (p == position) return;
				position = p;
				if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(p.y);
				m_OnValueChanged.Invoke(p);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return position.x; }
			set { normalizedPosition = new Vector2(value, position.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return position.y; }
			set { normalizedPosition = new Vector2(position.x, value); }
		}
	}
}
