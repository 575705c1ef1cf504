/*
 * Runs the matchmaking wait screen. SetParams must be called with the battle button and the
 * PVPPanel before anything else uses them; it stores both, then fills the background, the area
 * images and the area name from the PVPPanel's dimension index. OnEnable registers the panel with
 * MatchmakingManager. The cancel button and ClosePanel both end in OnCancelButton, which stops the
 * search, re-enables the battle button and closes the panel; ClosePanel first clears the manager's
 * reference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Framework.Common.Event;

public class MatchmakingPanel : BasePanel
{
    #region PUBLIC
    
    public Image middleImg;
    public Image rightImg;
    public Image leftImg;

    public Text areaName;
    public Localize dimNameLocInst;
    public Image background;
    public Sprite[] backgroundSprite;

    #endregion

    #region PRIVATE

    private Button CancelButton;
    private Button _battleButton;

    private PVPPanel _pvpRef;

    #endregion

    private void Awake()
    {
        CancelButton = transform.GetComponent<Button>("CancelButton");
        CancelButton.onClick.AddListener(OnCancelButton);
    }//Awake

    public override void SetParams(params object[] args)
    {
        // args[0] must be a Button and args[1] a PVPPanel, or the casts throw. InitAreaImg and
        // InitAreaName read _pvpRef, so they have to run after it is set.
        _battleButton = (Button)args[0];
        _pvpRef = (PVPPanel)args[1];

        InitAreaImg();
        InitAreaName();        
    }//SetParams

    protected override void OnEnable()
    {
        base.OnEnable();
        // ClosePanel sets this back to null before cancelling.
        MatchmakingManager.instance.matchmakingPanel = this;
    }//OnEnable

    /// <summary>
    /// The Photon disconnect happens only when a connection exists or is being made. The search
    /// stop, cancel flag, button re-enable and panel close always happen.
    /// </summary>
    void OnCancelButton()
    {
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }
        MatchmakingManager.instance.StopAllCoroutines();

        // The flag is set after the manager's coroutines are stopped.
        MatchmakingManager.instance.cancelFindMatch = true;
        _battleButton.interactable = true;
        Locator.UIManager.ClosePanel(this.GetType(), false);
        C_GameManager.Instance.StopCoroutine(C_GameManager.Instance.searchGameRoutine);

        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", false);
        if (Locator.AudioManager != null) { Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close); }
    }//OnCancelButton

    public void ClosePanel() 
    {
        MatchmakingManager.instance.matchmakingPanel = null;

        Debug.Log("ClosePanel");
        OnCancelButton();
    }//ClosePanel

    void InitAreaImg()
    {
        // The int overload of Random.Range excludes the upper bound, so rng is always a valid
        // index. The array needs at least one sprite.
        int rng = UnityEngine.Random.Range(0, backgroundSprite.Length);
        background.sprite = backgroundSprite[rng];
        middleImg.sprite = D_AllStaticDatas.GetAreaInfo((AreaId)_pvpRef.dimensionIndex).areaSprite;

        // Neighbours wrap around the range 0..levelCount-1. With levelCount 5, index 0 shows 4 on
        // the left and 1 on the right. Index 4 shows 3 on the left and DIMENSION_0 on the right.
        if (_pvpRef.dimensionIndex - 1 < 0)
        {
            leftImg.sprite = D_AllStaticDatas.GetAreaInfo((AreaId)_pvpRef.levelCount - 1).areaSprite;
        }
        else
        {
            leftImg.sprite = D_AllStaticDatas.GetAreaInfo((AreaId)_pvpRef.dimensionIndex - 1).areaSprite;
        }
        if (_pvpRef.dimensionIndex + 1 >= _pvpRef.levelCount)
        {
            rightImg.sprite = D_AllStaticDatas.GetAreaInfo(AreaId.DIMENSION_0).areaSprite;
        }
        else
        {
            rightImg.sprite = D_AllStaticDatas.GetAreaInfo((AreaId)_pvpRef.dimensionIndex + 1).areaSprite;
        }
    }

    void InitAreaName()
    {
        C_LocalizationManager.instance.LocalizeDimensionName((AreaId)_pvpRef.dimensionIndex, dimNameLocInst);
    }//InitAreaName
}//MatchmakingPanel
