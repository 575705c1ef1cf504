/*
 * Resets the chest reward panel first, then lets the base close logic run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointerClickCloseChestRewardPanel : OnPointerClickClosePanel
{
    public ChestRewardPanel panel;

    public override void OnPointerClick(PointerEventData eventData)
    {
        panel.ResetPanel();
        base.OnPointerClick(eventData);
    }
}
