/*
 * A card that, when dropped outside its slot's return border, activates the tower's energy
 * consumable without extra data and spends one charge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class S_ConCard_EnergyBar : S_ConsumableCard{


    public override void OnCardDragEnd(PointerEventData eventData) {
        if (!CardInSlotReturnBorder()) {
            _towerControl.OnConsumableCardActivated(this);

            IncrementConsumableCount(-1);
        }
    }   
}
