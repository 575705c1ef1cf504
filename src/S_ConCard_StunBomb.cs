/*
 * Stun bomb card that shows the area target image during a drag. A drop outside the return border
 * activates the consumable through the tower control and costs one from the count. The image
 * lookup in SpecificCardInitialize has to happen before the first drag.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_ConCard_StunBomb : S_ConsumableCard
{
    private Image _imgTargetAoe;

    public override void SpecificCardInitialize()
    {
        _imgTargetAoe = this.transform.FindChild("Img_TargetAoE").GetComponent<Image>();
        _imgTargetAoe.enabled = false;
    }

    public override void OnCardDragBegin(UnityEngine.EventSystems.PointerEventData eventData)
    {
        _imgTargetAoe.enabled = true;
    }

    public override void OnCardDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (CardInSlotReturnBorder() == false)
        {
            _towerControl.OnConsumableCardActivated(this);
            IncrementConsumableCount(-1);
        }
        _imgTargetAoe.enabled = false;
    }
}
