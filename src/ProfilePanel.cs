/*
 * Profile pop-up showing the player's name, trophies, wins, matches played, collection progress
 * and current dimension. The stats are refilled from C_PlayerManager every time the panel is
 * enabled, while OnRefresh rewrites only the name. Closing with the X button, or clicking anywhere
 * on the panel, invokes the static refreshConsUI callback when one is set. Closing also plays the
 * close sound and asks the UI manager to close this panel type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;
using I2.Loc;
using UnityEngine.EventSystems;

public class ProfilePanel : PopUpPanel, IPointerClickHandler
{
    public GameObject _consPrefab;
    public GameObject _descriptionBox;

    Image DimensionImage;
    Image Logo;
    Text ClanName;
    D_PlayerData playerData;

    Button XButton;
    RectTransform rectTransform;

    public Text PlayerName;
    public Text CurrentTrophiesPanelText;
    public Text WinsText;
    public Text CardsFoundText;
    public Text ItemsFoundText;
    public Text HighestTrophiesText;
    public Text MatchPlayedText;

    public Text txtDimensionName;
    public Text txtDimensionNumber;

    public Localize dimensionNameLocInst;
    public Localize dimensionNumLocInst;

    public static Action refreshConsUI, refreshConsAmount;
    
    protected override void OnRefresh()
    {
        PlayerName.text = playerData.PlayerName;
    }

    void Awake()
    {
        // Cached for OnRefresh; InitProfileUI reads the player data again itself.
        playerData = C_PlayerManager.Instance.playerData;
        rectTransform = GetComponent<RectTransform>();
        XButton = transform.GetComponent<Button>("Panel/XButton");
        XButton.onClick.AddListener(OnXButton);

        DimensionImage = transform.GetComponent<Image>("Panel/Content/LeftPanel/DimensionImage");
        Logo = transform.GetComponent<Image>("Panel/Content/Logo");
        ClanName = transform.GetComponent<Text>("Panel/Content/ClanName");
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Refilled on every enable, so stats that changed while the panel was hidden are shown.
        InitProfileUI();
    }
    void OnXButton()
    {
        if (refreshConsUI != null)
        {
            refreshConsUI();
        }
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
        Locator.UIManager.ClosePanel(GetType());
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        //To refresh all unlocked cards when clicked on profile panel.
        if (refreshConsUI != null)
        {
            refreshConsUI();
        }
    }

    void InitProfileUI()
    {
        if (C_PlayerManager.Instance != null)
        {
            D_PlayerData playerData = C_PlayerManager.Instance.playerData;

            HighestTrophiesText.text = playerData.PlayerHighestTrophy.ToString();
            // Shown as owned/total, for example "12/40".
            CardsFoundText.text = playerData.PlayerHeroes.allHeroCollections.Count.ToString()
                + "/" + D_AllStaticDatas.AllStaticHeroCount().ToString();
            ItemsFoundText.text = C_PlayerManager.Instance.GetUnlockedConsumables().ToString()
                + "/" + D_AllStaticDatas.GetAllConsumablesInfo().Count.ToString();
            CurrentTrophiesPanelText.text = playerData.PlayerTrophies.ToString();
            WinsText.text = playerData.PlayerAddInfo.totalWins.ToString();
            MatchPlayedText.text = playerData.PlayerAddInfo.matchPlayed.ToString();

            AreaStaticInfo areaInfo = null;

            // Until tutorial progress reaches 7, the first dimension is shown whatever the
            // player's stored dimension is.
            if (C_PlayerManager.Instance.playerData.TutorialProgress >= 7)
            {
                areaInfo = D_AllStaticDatas.GetAreaInfo(C_PlayerManager.Instance.Dimension);
            }
            else
            {
                areaInfo = D_AllStaticDatas.GetAreaInfo(AreaId.DIMENSION_0);
            }

            DimensionImage.sprite = areaInfo.areaSprite;
            C_LocalizationManager.instance.LocalizeDimensions(areaInfo.areaId, dimensionNameLocInst, dimensionNumLocInst);
        }
    }
}
