/*
 * On pointer down, not on click, raises the deck panel event that disables the collection and
 * current card buttons.
 */
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointerClickDisableCardButtons : MonoBehaviour, IPointerDownHandler
{
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        EventDispatcher.TriggerEvent("DeckPanelEvent.DisableCollectionAndCurrentCardsButtons");
    }
}
