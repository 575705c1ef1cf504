/*
 * Drives one consumable slot in the main menu: its icon, its owned count and a description popup
 * that opens and closes on tap. InitializeCons fills the slot and receives the popup object, so it
 * must run before any click or refresh. The static ProfilePanel.refreshConsUI event closes every
 * slot's popup, and refreshConsAmount makes every slot re-read its count. Both are subscribed in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class S_Cons_MainMenu : MonoBehaviour, IPointerClickHandler
{
    #region Variables
    private string _consDescription;
    private int _amountHave;
    private bool _isShowDes = false;
    private ConsumableType _consType;

    private GameObject _glowEffect;
    private GameObject _descriptionBox;

    private Image _consImage;
    private Text _consAmount;
    private Text _descText;

    /// <summary>
    /// Half-transparent black tint that greys out the icon when the owned amount is negative.
    /// </summary>
    private Color alphaTransparent = new Color(0, 0, 0, 0.5f);
    #endregion

    void Awake()
    {
        _consImage = transform.Find("Cons_Image").GetComponent<Image>();
        _consAmount = transform.Find("Text_Count").GetComponent<Text>();
        _glowEffect = transform.Find("Glow_Effect").gameObject;

        ProfilePanel.refreshConsUI += DisableUI;
        ProfilePanel.refreshConsAmount += RefreshConsAmount;
    }
   
    void OnDestroy()
    {
        ProfilePanel.refreshConsUI -= DisableUI;
        ProfilePanel.refreshConsAmount -= RefreshConsAmount;
    }

    // Initialize Consumable UI prefab with info
    public void InitializeCons(ConsumableStaticInfo consInfo, GameObject descBox)
    {
        _consImage.sprite = consInfo.consumableSprite;

        _amountHave = C_PlayerManager.Instance.GetConsumablesAmount(consInfo.type);
        _consType = consInfo.type;
        _consAmount.text = _amountHave.ToString();

        _descriptionBox = descBox;
        _descText = _descriptionBox.transform.Find("Text").GetComponent<Text>();
        // Rich-text markup shows the name in bold italics on the line above the description.
        _consDescription = "<i><b>" + consInfo.consumableName + "</b></i>\n" + consInfo.description;

        // A negative amount dims the icon and hides the count; RefreshConsAmount restores both
        // once the amount reads zero or more.
        if (_amountHave < 0)
        {
            _consImage.color = alphaTransparent;
            _consAmount.enabled = false;
        }     
    }

    // Refresh assigned consumable amount after buy/use
    void RefreshConsAmount()
    {
        _amountHave = C_PlayerManager.Instance.GetConsumablesAmount(_consType);

        if (_amountHave >= 0)
        {
            _consImage.color = Color.white;
            _consAmount.enabled = true;
            _consAmount.text = _amountHave.ToString();
        }

        // Lets the main menu redraw player info after a count change, and is only called when
        // something has subscribed to RefreshPlayerUI.
        if (MainMenuPanel.RefreshPlayerUI != null)
        {
            MainMenuPanel.RefreshPlayerUI(false);
        }  


    }

    // Disable Cons Description UI (When clicking anywhere but the consumables)
    void DisableUI()
    {
        _isShowDes = false;
        _descriptionBox.SetActive(false);
        _glowEffect.SetActive(false);
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // A second tap on an open slot closes its popup instead of reopening it.
        if (_isShowDes)
        {
            DisableUI();
            return;
        }

        // Broadcast first so every slot, this one included, closes its popup and glow. Opening
        // afterwards keeps the broadcast from hiding the popup that was just shown.
        if (ProfilePanel.refreshConsUI != null)
        {
            ProfilePanel.refreshConsUI();
        }

        _descriptionBox.SetActive(true);
        // Moves the popup onto this slot so it appears at the tapped item.
        _descriptionBox.transform.position = transform.position;
        _descText.text = _consDescription;
        _glowEffect.SetActive(true);
        _isShowDes = true;
    }

}
