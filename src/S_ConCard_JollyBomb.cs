/*
 * Drag-and-drop card for the bomb. An area-of-effect marker child shows while the card is dragged
 * and hides on release. A drop beyond the slot threshold activates the bomb through the tower
 * control.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class S_ConCard_JollyBomb : S_ConsumableCard
{
    private Image _imgTargetAoe;
    private bool _isTutorial;

    public override void SpecificCardInitialize()
    {
        _imgTargetAoe = transform.FindChild("Img_TargetAoE").GetComponent<Image>();
        _imgTargetAoe.enabled = false;
    }

    public void SetIsTutorial(bool isTrue)
    {
        _isTutorial = isTrue;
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

            // In tutorial mode the count call is skipped, which also skips the cooldown it starts
            // in the base card, so the card stays usable.
            if (!_isTutorial)
            {
                IncrementConsumableCount(-1);
            }
        }

        _imgTargetAoe.enabled = false;
    }
}
