/*
 * Shows a consumable item in a pop-up: image, name, description, up to four effect rows and its
 * cooldown. Awake caches the UI references, SetParams fills them from a ConsumableStaticInfo and
 * then localizes them, and Escape or the X button close the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Framework.Common.Event;

public class ItemDetailPanel : PopUpPanel
{
    #region Variables
    [Header("References")]
    public Text rarity;

    [SerializeField]
    Text coolDownTxt;

    #region UI Components
    Button XButton;
    Image itemImage;
    Text Name;
    Text DescriptionText;

    GameObject ActivationGO;
    Text ActivationDescription;

    GameObject DamagePowerGO;
    Text DamagePowerDescription;

    GameObject AreaOfEffectGO;
    Text AreaOfEffectDescription;

    GameObject DurationGO;
    Text DurationDescription;

    [SerializeField]
    Localize nameLocInst, rarityLocInst, activationDescLocInst, dmgPowDescLocInst, aoeDescLocInst, coolDownLocInst, descLocInst;
    #endregion
    #endregion

    #region PanelInitialize
    /// <summary>
    /// args[0] is cast directly, so anything other than a ConsumableStaticInfo throws
    /// InvalidCastException.
    /// </summary>
    public override void SetParams(params object[] args)
    {
        ConsumableStaticInfo consumableInfo = (ConsumableStaticInfo)args[0];

        //Item Image
        itemImage.sprite = consumableInfo.consumableSprite;

        //New Format
        Name.text = consumableInfo.consumableName;
        DescriptionText.text = consumableInfo.description;

        // All rows are shown again first, because a row hidden for an earlier item would otherwise
        // stay hidden. Each row is then hidden if its flag is off, keeping its old text.
        ActivationGO.SetActive(true);
        DamagePowerGO.SetActive(true);
        AreaOfEffectGO.SetActive(true);
        DurationGO.SetActive(true);

        if (consumableInfo.isActivation)
        {
            ActivationDescription.text = consumableInfo.activation;
        }
        else
        {
            ActivationGO.SetActive(false);
        }
        if (consumableInfo.isDamagePower)
        {
            DamagePowerDescription.text = consumableInfo.damagePower;
        }
        else
        {
            DamagePowerGO.SetActive(false);
        }
        if (consumableInfo.isAreaOfEffect)
        {
            AreaOfEffectDescription.text = consumableInfo.areaOfEffect;
        }
        else
        {
            AreaOfEffectGO.SetActive(false);
        }
        if (consumableInfo.isDuration)
        {
            DurationDescription.text = consumableInfo.duration;
        }
        else
        {
            DurationGO.SetActive(false);
        }

        #region Translation
        C_LocalizationManager.instance.LocalizeConsumables(consumableInfo, nameLocInst, rarityLocInst, activationDescLocInst, dmgPowDescLocInst
        , aoeDescLocInst, coolDownLocInst, descLocInst);
        // The localized cooldown text is a format string whose first placeholder receives the
        // cooldown; a cooldown of 30 fills {0} with 30.
        coolDownTxt.text = string.Format(C_LocalizationManager.instance.LocalizeConsumableCooldown(consumableInfo.type), consumableInfo.cooldown);
        #endregion

    }
    #endregion

    #region Unity Functions
    /// <summary>
    /// Each effect row's text is taken from that row's child named "Description".
    /// </summary>
    void Awake()
    {
        XButton = transform.GetComponent<Button>("Panel/XButton");
        XButton.onClick.AddListener(OnXButton);

        itemImage = transform.GetComponent<Image>("Panel/Item/Image/Image");
        Name = transform.GetComponent<Text>("Name/Text");
        DescriptionText = transform.GetComponent<Text>("Panel/DescriptionPart/DescriptionText");

        ActivationGO = transform.Find("Effects/Activation").gameObject;
        ActivationDescription = ActivationGO.transform.GetComponent<Text>("Description");

        DamagePowerGO = transform.Find("Effects/DamagePower").gameObject;
        DamagePowerDescription = DamagePowerGO.transform.GetComponent<Text>("Description");

        AreaOfEffectGO = transform.Find("Effects/AreaOfEffect").gameObject;
        AreaOfEffectDescription = AreaOfEffectGO.transform.GetComponent<Text>("Description");

        DurationGO = transform.Find("Effects/Duration").gameObject;
        DurationDescription = DurationGO.transform.GetComponent<Text>("Description");
    }

    void Update()
    {
        // There is no tutorial check here, so Escape closes this panel in every state.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnXButton();
        }
    }
    #endregion

    #region PanelFunction
    /// <summary>
    /// Closes the panel, tells listeners no pop-up is open so the joystick may rotate, and plays
    /// the close sound if an audio manager exists.
    /// </summary>
    void OnXButton()
    {
        Locator.UIManager.ClosePanel(GetType());
        // Indicator variables are true, when it is true, joystick is not allwed to rotate
        EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }
    #endregion
}
