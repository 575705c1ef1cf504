/*
 * Dropping the card beyond the slot threshold activates the barrier with a zero position, then
 * puts the card on cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class S_ConCard_HoneycombBarrier : S_ConsumableCard
{
    public override void OnCardDragEnd(PointerEventData eventData)
    {
        if (!CardInSlotReturnBorder())
        {
            _towerControl.OnConsumableCardActivated(this, Vector3.zero);
            IncrementConsumableCount(-1);
        }
    }
}
