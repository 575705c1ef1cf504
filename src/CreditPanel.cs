/*
 * Credits pop-up that scrolls its content upward by itself until the player presses inside it.
 * Awake records the content's starting position, and OnRefresh restores it and resumes scrolling.
 * Escape or the X button closes the panel with a sound. A press on the close overlay closes it and
 * broadcasts that the pop-up closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreditPanel : PopUpPanel, IPointerDownHandler
{
    [SerializeField]
    private float scrollSpeed = 2f;

    RectTransform ScrollRectContent;
    Button XButton;
    private Vector2 scrollVector2 = new Vector2(0, 1);

    RectTransform rectTransform;
    private ScrollRect scrollRect;
    private Scrollbar Scrollbar;

    private bool isPlayerInteract;

    private Vector2 initialScrollRectContentPosition;

    private GameObject OnPointerClickClosePanel;

    protected override void OnRefresh()
    {
        ScrollRectContent.anchoredPosition = initialScrollRectContentPosition;
        isPlayerInteract = false;
    }

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        ScrollRectContent = transform.GetComponent<RectTransform>("Panel/ScrollRect/Content");
        // Captured before any scrolling, so OnRefresh can always return to the top of the credits.
        initialScrollRectContentPosition = ScrollRectContent.anchoredPosition;
        XButton = transform.GetComponent<Button>("Panel/XButton");
        XButton.onClick.AddListener(OnXButton);
        scrollRect = transform.GetComponent<ScrollRect>("Panel/ScrollRect");
        scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);

        OnPointerClickClosePanel = transform.Find("OnPointerClickClosePanel").gameObject;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnXButton();
        }

        if (isPlayerInteract)
        {
            return;
        }

        // The content moves up by scrollSpeed units per second: at the default of 2 and 60 fps,
        // that is about 0.033 units per frame.
        ScrollRectContent.anchoredPosition += scrollVector2 * scrollSpeed * Time.deltaTime;
    }

    void OnXButton()
    {
        Locator.UIManager.ClosePanel(GetType(), false);
        if(Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only a press that raycasts onto the overlay object closes the panel. Any other press
        // stops the automatic scrolling until the next refresh.
        if(eventData.pointerCurrentRaycast.gameObject == OnPointerClickClosePanel)
        {
            Locator.UIManager.ClosePanel(GetType(), false);
            Framework.Common.Event.EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
        }
        else
        {
            isPlayerInteract = true;
        }
    }

    void OnScrollRectValueChanged(Vector2 value)
    {
    }
}
