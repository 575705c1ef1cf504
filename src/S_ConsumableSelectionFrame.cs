/*
 * One slot on the consumable selection screen. It is set up either for an owned consumable, with
 * its count, or as a dimmed empty slot for a type the player lacks. A pointer press on it is
 * reported to the owning S_ConsumableSelection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class S_ConsumableSelectionFrame : MonoBehaviour, IPointerDownHandler
{
    private S_ConsumableSelection _selectionController;

    [HideInInspector]
    public Animator anim;

    [HideInInspector]
    public ConsumablesInfo consumableInfo;

    public ConsumableType conType;

    [Header("References")]
    public Image imgFrameGlow;
    public Image imgItem;
    public Image imgFrame;
    public Image glow;
    public Text txtCount;

    /// <summary>
    /// The count is shown as "x" plus the amount, for example "x2". anim is cached here and must be
    /// set before the selection screen toggles this frame.
    /// </summary>
    public void InitializeFrame(S_ConsumableSelection selectionController, ConsumablesInfo info)
    {
        imgItem.sprite = D_AllStaticDatas.GetConsumableStaticInfo(info.consumableType).consumableSprite;
        txtCount.text = "x" + info.consumableAmount;

        consumableInfo = info;
        conType = info.consumableType;
        _selectionController = selectionController;

        // Set Visible
        anim = GetComponent<Animator>();
    }

    public void InitializeEmptyFrame(S_ConsumableSelection selectionController, ConsumableType type)
    {
        imgItem.sprite = D_AllStaticDatas.GetConsumableStaticInfo(type).consumableSprite;
        // Multiplying a Color by 0.5 halves alpha as well as brightness, so the empty slot is both
        // darker and more transparent. Each call halves it again.
        imgItem.color = imgItem.color * 0.5f;

        glow.enabled = false;
        imgFrameGlow.enabled = false;
        imgFrame.color = imgFrame.color * 0.5f;

        // A null consumableInfo is what marks this as an empty slot; conType still records its
        // type.
        consumableInfo = null;
        conType = type;
        _selectionController = selectionController;

        // Set Visible
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Called by Unity's EventSystem on press, so selection happens on pointer down rather than on
    /// release.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        _selectionController.OnConsumableFrameSelected(this);
    }
}
