/*
 * Shows an area-of-effect marker during a drag. When the card is released beyond the slot
 * threshold, it activates the statue with no position argument and puts the card on cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class S_ConCard_OoglyStatue : S_ConsumableCard
{
    private Image _imgTargetAoe;

    public override void SpecificCardInitialize()
    {
        _imgTargetAoe = transform.FindChild("Img_TargetAoE").GetComponent<Image>();
        _imgTargetAoe.enabled = false;
    }

    public override void OnCardDragBegin(PointerEventData eventData)
    {
        _imgTargetAoe.enabled = true;
    }

    public override void OnCardDragEnd(PointerEventData eventData)
    {
        if (!CardInSlotReturnBorder())
        {
            _towerControl.OnConsumableCardActivated(this);
            IncrementConsumableCount(-1);
        }

        // Hidden on every release, including a drop back inside the slot.
        _imgTargetAoe.enabled = false;
    }
}
