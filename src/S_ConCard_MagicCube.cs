/*
 * Dropping the card away from its slot activates the cube with a zero position and starts the
 * card's cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class S_ConCard_MagicCube : S_ConsumableCard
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
