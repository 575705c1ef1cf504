/*
 * Shows a yes/no confirmation popup around an Action supplied by the caller. SetParams takes the
 * action and the prompt text in the order the shop tiles pass them to OpenPanel. Yes plays a
 * sound, runs the action and closes; No, X and Escape only close.
 */
using System;
using System.Collections;
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPurchasePanel : PopUpPanel {
    private Button _yesBtn;
    private Button _noBtn;
    private Button _xBtn;
    private Text _confirmText;

    private Action tempAction;

    private void Awake() {
        _yesBtn = transform.GetComponent<Button>("Panel/YesButton");
        _noBtn = transform.GetComponent<Button>("Panel/NoButton");
        _xBtn = transform.GetComponent<Button>("Panel/XButton");
        _confirmText = transform.GetComponent<Text>("Panel/DescriptionText");
        
        _yesBtn.onClick.AddListener(RunFunction);
        _noBtn.onClick.AddListener(OnXButton);
        _xBtn.onClick.AddListener(OnXButton);
    }
    
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnXButton();
        }
    }

    /// <summary>
    /// Expects args[0] to be an Action and args[1] a string; the casts throw on other types, and
    /// indexing throws when fewer than two arguments are given.
    /// </summary>
    public override void SetParams(params object[] args) {
        tempAction = (Action) args[0];
        _confirmText.text = (string) args[1];
        
        // Yes and No stay disabled for the first 0.2 seconds after each fill, but X and Escape are
        // not blocked.
        StartCoroutine(SpamPrevention());
    }

    private void RunFunction() {
        if (tempAction != null) {
            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_OpenChest);
            }
            tempAction();
        }
        
        OnXButton();
    }
    
    private void OnXButton() {
        Locator.UIManager.ClosePanel(GetType(), false);
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", false);
        
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }

    private IEnumerator SpamPrevention() {
        _yesBtn.interactable = false;
        _noBtn.interactable = false;
        yield return new WaitForSeconds(0.2f);
        _yesBtn.interactable = true;
        _noBtn.interactable = true;
    }
}
