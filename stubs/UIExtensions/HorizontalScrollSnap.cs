// Stand-in for Unity UI Extensions' HorizontalScrollSnap (with the game's local `_swipedVertical`
// patch): pages through the children of its "Content" object, one screen per child, and marks the
// current page on the Pagination toggles.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public GameObject Pagination;
		public float FastSwipeThreshold = 100f;

		/// <summary>Set by the game when a drag went vertical; that drag then turns no page.</summary>
		public bool _swipedVertical;

		int currentPage;
		Vector2 dragStart;

		public int CurrentPage
		{
			get { return currentPage; }
		}

		int PageCount
		{
			get
			{
				Transform content = transform.Find("Content");
				return content != null ? content.childCount : 0;
			}
		}

		public void GoToScreen(int screenIndex)
		{
			int pages = PageCount;
			if (screenIndex < 0 || screenIndex >= pages)
				return;
			currentPage = screenIndex;
			var scrollRect = GetComponent<ScrollRect>();
			if (scrollRect != null && pages > 1)
				scrollRect.horizontalNormalizedPosition = (float)screenIndex / (pages - 1);
			if (Pagination != null)
			{
				for (int i = 0; i < Pagination.transform.childCount; i++)
				{
					var toggle = Pagination.transform.GetChild(i).GetComponent<Toggle>();
					if (toggle != null)
						toggle.isOn = i == screenIndex;
				}
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			dragStart = eventData.position;
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		/// <summary>A horizontal swipe longer than FastSwipeThreshold turns one page: leftwards to the next.</summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			float dx = eventData.position.x - dragStart.x;
			if (!_swipedVertical && Mathf.Abs(dx) > FastSwipeThreshold)
				GoToScreen(dx < 0 ? currentPage + 1 : currentPage - 1);
			_swipedVertical = false;
		}
	}
}
