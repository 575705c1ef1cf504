/*
 * An achievement pop-up holding a scroll view. Awake wires the close button and a scroll listener,
 * and each refresh scrolls the list back to the top. Closing by button or Escape shuts the panel,
 * reports that no pop-up is open and plays a close sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;
using static Framework.Common.Event.Events;

public class AchievementPanel : PopUpPanel
{
    // buttons
    Button XButton;

    RectTransform rectTransform;

    ScrollRect scrollRect;
    Scrollbar Scrollbar;

    protected override void OnRefresh() {
        // 1 is the top of a vertical ScrollRect, so every reopen starts at the first entry.
        scrollRect.verticalNormalizedPosition = 1f;
    }

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        // Buttons
        XButton = transform.GetComponent<Button>("Panel/XButton");
        XButton.onClick.AddListener(OnXButton);

        scrollRect = transform.GetComponent<ScrollRect>("Panel/ScrollRect");
        scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
        Scrollbar = transform.GetComponent<Scrollbar>("Panel/ScrollRect/Scrollbar");
    }

    void OnScrollRectValueChanged(Vector2 value)
    {
        // Runs on every scroll change, so the handle keeps its minimum size.
        Scrollbar.size = 0;
    }

    #region PanelName == popUpPanel

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) { OnXButton(); }
    }

    void OnXButton()
    {
        Locator.UIManager.ClosePanel(GetType());
        // Clears BottomMainMenuPanel's pop-up flag so that Escape there can open the quit prompt
        // again.
        EventDispatcher.TriggerEvent<bool>(PanelEvent.OnOpenPopUpPanel, false);
        if (Locator.AudioManager != null)
        Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
    }

    #endregion
}
