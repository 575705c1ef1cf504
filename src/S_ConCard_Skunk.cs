/*
 * Card that shows an area target image only while it is dragged. On a drop for which
 * CardInSlotReturnBorder is false, it asks the tower control to activate the consumable and takes
 * one from its count. SpecificCardInitialize must run before any drag, because that is where the
 * image is looked up.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_ConCard_Skunk : S_ConsumableCard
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
        // A drop that CardInSlotReturnBorder reports as true spends nothing, but the image is
        // still hidden below.
        if (CardInSlotReturnBorder() == false)
        {
            _towerControl.OnConsumableCardActivated(this);
            IncrementConsumableCount(-1);
        }
        _imgTargetAoe.enabled = false;
    }
}
