/*
 * Hand card for a consumable. Initialize wires it to the player's tower control and its child
 * images, InitCard loads the cooldown and spends one from the stored stock, and CardFirstReady
 * records the home position and starts the first cooldown. Dragging works only while the card is
 * enabled; on release a subclass decides whether to activate, and the card snaps back. Using it
 * restarts the cooldown, which grows a shared mask and re-enables the card when it completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System;

public class S_ConsumableCard : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int towerId;
    public float slotReturnThreshold;

    public ConsumablesInfo consumableInfo;

    protected float cooldown;
    protected float cooldownTimeLeft;
    protected float maskOriginY;

    protected Vector2 _posCont;

    protected bool _enabled;

    protected Vector3 _originPosition;

    protected Image _imgFullColor;
    protected Image _imgGrayscale;

    protected Text _txtConsumableCount;
    protected RectTransform rectTrans;

    protected C_TowerControl_Player _towerControl;
    protected Image _background;
    protected GameObject _backgroundGrayscale;
    protected RectTransform cooldownMask;

    protected Coroutine cooldownRoutine;

    public Animator anim;

    #region Event handlers

    public event EventHandler OnConsumableCardPressed;

    #endregion

    public void Initialize(int towerId, C_TowerControl_Player towerControl)
    {
        this.towerId = towerId;

        _towerControl = towerControl;

        _imgFullColor = transform.FindChild("Img_FullColor").GetComponent<Image>();
        _imgGrayscale = transform.FindChild("Img_Grayscale").GetComponent<Image>();

        // The mask belongs to the tower control, so every card initialized with the same control
        // drives one mask.
        cooldownMask = towerControl.cooldownMask.GetComponent<RectTransform>();
        maskOriginY = cooldownMask.sizeDelta.y;

        _txtConsumableCount = transform.FindChild("Text_Count").GetComponent<Text>();
        _txtConsumableCount.gameObject.SetActive(false);

        _background = towerControl.consumableBackground.GetComponent<Image>();
        _backgroundGrayscale = towerControl.consumableBackgroundGrayscale;

        rectTrans = GetComponent<RectTransform>();

        // Pointer presses reach the tower control through this event, even while the card is
        // disabled.
        OnConsumableCardPressed += towerControl.OnConsCardPressed;
        
        // Cards start disabled until a cooldown completes.
        SetCardState(false);

        anim = GetComponent<Animator>();
    }
    /// <summary>
    /// These are specific variables for this card's usage
    /// </summary>
    public virtual void SpecificCardInitialize()
    {

    }

    public void InitCard(ConsumablesInfo info)
    {
        consumableInfo = info;

        _posCont = Vector2.zero;

        cooldown = D_AllStaticDatas.GetConsumableStaticInfo(info.consumableType).cooldown;
        SpecificCardInitialize();

        SetMaskState(false);

        // Stock is decremented and saved when the card is set up, not when it is used.
        consumableInfo.consumableAmount--;
        if(C_PlayerManager.Instance != null)
        {
            C_PlayerManager.Instance.SaveConsumableAmount();
        }
    }

    public void CardFirstReady()
    {
        // Drag release returns the card to this position, and the slot-threshold check measures
        // offsets from it.
        _originPosition = rectTrans.anchoredPosition;

        _imgGrayscale.transform.SetParent(_towerControl.transformConsGrayscale, false);

        SetCardOnCooldown(cooldown);
    }

    public void SetCardState(bool ready)
    {
        _enabled = ready;
    }

    public void SetCardVisualState(bool ready)
    {
        _imgGrayscale.enabled = !ready;
    }

    public void SetCardReady()
    {
        // Only affects a running Cooldown, which resets this to zero when it starts. Setting it to
        // the full duration ends the loop on the next frame.
        cooldownTimeLeft = cooldown;
    }

    protected bool CardInSlotReturnBorder()
    {
        // Both axes must stay within the threshold. With a threshold of 50, an offset of (30, -20)
        // counts as back in the slot, and activation is skipped.
        if (Mathf.Abs(rectTrans.anchoredPosition.x - _originPosition.x) <= slotReturnThreshold)
        {
            if (Mathf.Abs(rectTrans.anchoredPosition.y - _originPosition.y) <= slotReturnThreshold)
            {
                return true;
            }
        }

        return false;
    }

    protected void IncrementConsumableCount(int value)
    {
        // Starts the cooldown through OnConsumableAmountChanged.
        OnConsumableAmountChanged();
    }

    protected void SetCardOnCooldown(float duration)
    {
        // A cooldown that is already running is not restarted or extended.
        if (cooldownRoutine != null)
        {
            return;
        }

        SetMaskState(true);
        SetCardState(false);

        cooldownRoutine = StartCoroutine(Cooldown(duration));
    }

    protected IEnumerator Cooldown(float duration)
    {
        cooldownTimeLeft = 0;

        Vector2 targetSize = new Vector2(cooldownMask.sizeDelta.x, maskOriginY);

        // The mask height grows linearly: a duration of 4 and an origin height of 100 give 25
        // after one second. A zero or negative duration skips the loop and readies the card at
        // once.
        while (cooldownTimeLeft < duration)
        {
            cooldownTimeLeft += Time.deltaTime;
            targetSize.y = (cooldownTimeLeft / duration) * maskOriginY;
            cooldownMask.sizeDelta = targetSize;

            yield return null;
        }

        _imgFullColor.fillAmount = 1f;

        OnConsumableReady();
    }

    protected void SetMaskState(bool active)
    {
        _towerControl.cooldownMask.GetComponent<Image>().enabled = active;
        _towerControl.cooldownMask.enabled = active;
    }

    public void OnConsumableUsed()
    {
        SetCardOnCooldown(cooldown);
        anim.SetBool("EnergyEnough", false);
    }

    public void OnConsumableReady()
    {
        SetMaskState(false);
        SetCardState(true);
        anim.SetBool("EnergyEnough", true);

        // Clearing the handle lets the next SetCardOnCooldown start a new routine. When called
        // from inside Cooldown, this stops the routine that is finishing anyway.
        if (cooldownRoutine != null) 
            StopCoroutine(cooldownRoutine);
        
        cooldownRoutine = null;
    }

    public void OnConsumableAmountChanged()
    {
        OnConsumableUsed();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!_enabled)
            return;

        OnCardDragBegin(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_enabled)
            return;
        
        OnCardDragging(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_enabled)
            return;
        
        OnCardDragEnd(eventData);

        // Snaps back whether or not the subclass activated the consumable.
        rectTrans.anchoredPosition = _originPosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnConsumableCardPressed != null)
            OnConsumableCardPressed(this, null);

        if (!_enabled)
            return;
    }

    public virtual void OnCardDragBegin(PointerEventData eventData)
    {
    }

    public virtual void OnCardDragging(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }

    public virtual void OnCardDragEnd(PointerEventData eventData)
    {
        
    }
}
