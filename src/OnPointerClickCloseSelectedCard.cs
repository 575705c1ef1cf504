/*
 * On click, hides this object and raises the deck panel's cancel-move-card event.
 */
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointerClickCloseSelectedCard : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
        EventDispatcher.TriggerEvent("DeckPanelEvent.CancelMoveCard");
    }
}
