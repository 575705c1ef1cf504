/*
 * Splits drags on a vertical card list between the list's own ScrollRect and the main menu's
 * horizontal page snap. Each gesture is judged from its start point. A vertical move past
 * yThreshold keeps the list scrolling, while a horizontal move past xThreshold first disables the
 * list and then pages the snap instead. Begin and end events always go to the snap, and OnEndDrag
 * re-enables the list for the next gesture.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ScrollRectPassDragMessage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    private HorizontalScrollSnap horizontalScrollSnap;

    private bool _scrollVertical = false;

    public float xThreshold = 100f;
    public float yThreshold = 20f;

    private int _heightDiv = 30;

    private Vector2 startPos = new Vector2();

    private bool canScrollVertical = true;

    private ScrollRect _thisScrollRect;

    private void Awake() {
        // Integer division: a 1920-pixel screen gives 64, which replaces the inspector value.
        yThreshold = Screen.height / _heightDiv;
        _thisScrollRect = GetComponent<ScrollRect>();
        // Hoping singleton not needed
        horizontalScrollSnap = GameObject.Find("RootUI/MainMenuHorizontalScrollSnap/Horizontal Scroll Snap")
            .GetComponent<HorizontalScrollSnap>();
    }

    public void OnBeginDrag(PointerEventData eventData) {
        if (Locator.TutorialUIManager != null) {
            if (Locator.TutorialUIManager.IsTutorialRunning) {
                // Disables list scrolling and this component during the tutorial; the rest of this
                // call still runs.
                _thisScrollRect.enabled = false;
                enabled = false;
            }
        }

        canScrollVertical = true;
        startPos = eventData.position;
        horizontalScrollSnap.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData) {
        // _scrollVertical works as "direction decided". Both the vertical and the horizontal case
        // set it, so only the first threshold crossed counts.
        if (!_scrollVertical) {
            if (Mathf.Abs(eventData.position.y - startPos.y) > yThreshold) {
                _scrollVertical = true;
                horizontalScrollSnap._swipedVertical = true;
                canScrollVertical = true;
            }
        }

        if (canScrollVertical && !_scrollVertical) {
            // For scrolling among cards. 
            if (Mathf.Abs(eventData.position.x - startPos.x) > xThreshold) {
                _thisScrollRect.enabled = false;
                _scrollVertical = true;
                canScrollVertical = false;
            }
        }

        if (!canScrollVertical) {
            // Scroll Horizontally i.e. "PLAY" >>> "DECK" >>> "COLLECTION"
            horizontalScrollSnap.GetComponent<ScrollRect>().horizontalNormalizedPosition -= eventData.delta.x / Screen.width;
            horizontalScrollSnap.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        canScrollVertical = true;
        _scrollVertical = false;
        _thisScrollRect.enabled = true;
        horizontalScrollSnap.OnEndDrag(eventData);
    }

    public void ResetScrollBarSize(Scrollbar thisScrollbar) {
        if (thisScrollbar.size > 0) {
            thisScrollbar.size = 0;
        }
    }
}
