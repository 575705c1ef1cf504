/*
 * Quit confirmation: Yes exits the application. No, the X button and the Escape key all close the
 * panel, broadcast that a pop-up closed (false), and play the close sound when an audio manager
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;
using static Framework.Common.Event.Events;

public class QuitGamePanel : BasePanel
{
    Button YesButton,
           NoButton,
           XButton;

    void Awake()
    {
        YesButton = transform.GetComponent<Button>("Panel/YesButton/Button");
        YesButton.onClick.AddListener(OnYesButton);
        NoButton = transform.GetComponent<Button>("Panel/NoButton/Button");
        NoButton.onClick.AddListener(OnNoButton);
        XButton = transform.GetComponent<Button>("Panel/XButton/Button");
        XButton.onClick.AddListener(OnXButton);
    }

    void Update()
    {
        // Escape is polled every frame while the panel is active.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnXButton();
    }

    void OnYesButton()
    {
        Application.Quit();
    }

    void OnNoButton()
    {
        OnXButton();
    }

    void OnXButton()
    {
        Locator.UIManager.ClosePanel(GetType());
        EventDispatcher.TriggerEvent<bool>(PanelEvent.OnOpenPopUpPanel, false);

 
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }

}
