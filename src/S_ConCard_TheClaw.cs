/*
 * Claw card that shows the area target image while dragged. When dropped outside the return
 * border, it passes the drop point in world space to the tower control and takes one from its
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_ConCard_TheClaw : S_ConsumableCard
{
    private int _platformId;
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
            // The pointer position is in screen pixels, so it is turned into a world point before
            // being handed on as the place the card landed.
            Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
            _towerControl.OnConsumableCardActivated(this, pos);
            IncrementConsumableCount(-1);
        }
        _imgTargetAoe.enabled = false;
    }

    /// <summary>
    /// Lets other code take one from the count without going through a drag.
    /// </summary>
    public void DeductCardNum()
    {
        IncrementConsumableCount(-1);
    }
}
