/*
 * A card that, when dropped outside its slot's return border, asks the tower control to call a
 * unit of unitType and spends one consumable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class S_ConCard_CallingCard : S_ConsumableCard {

    public CallingUnitType unitType;

    public GameObject unitInstance;

    public override void OnCardDragEnd(PointerEventData eventData) {
        if (!CardInSlotReturnBorder()) {
            _towerControl.OnConsumableCardActivated(this, new CallingCardInitInfo() {
                unitType = unitType
            });

            IncrementConsumableCount(-1);
        }
    }
}
