/*
 * Shows one consumable item slot: its sprite, the player's owned amount as "x" plus the count, and
 * a grayscale look with a lock icon while the item is not unlocked. Initialize binds the static
 * info and draws once. After that, the player-UI refresh event redraws the count while the slot is
 * enabled, and a tap opens the item detail panel.
 */
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.UI;

public class CollectionItemPrefab : MonoBehaviour {
    [Header("References")]
    public Text consumableCount;
    public Image Image;
    #region Unity
    private Button selfButton;
    private Image lockIcon;
    private ConsumableStaticInfo m_ConsumableStaticInfo;

    private void OnEnable() {
        MainMenuPanel.RefreshPlayerUI += DisplayConsumableCount;
    }

    private void OnDisable() {
        MainMenuPanel.RefreshPlayerUI -= DisplayConsumableCount;
    }

    void Awake() {
        selfButton = GetComponent<Button>();
        selfButton.onClick.AddListener(OnSelfButton);
    }

    /// <summary>
    /// Must run before RefreshPlayerUI fires, since DisplayConsumableCount reads the static info
    /// and both images set here.
    /// </summary>
    public void Initialize(ConsumableStaticInfo consumableStaticInfo) {
        Image = transform.GetComponent<Image>("Item/Image");
        lockIcon = transform.GetComponent<Image>("Item/LockIcon");
        m_ConsumableStaticInfo = consumableStaticInfo;
        Image.sprite = consumableStaticInfo.consumableSprite;
        DisplayConsumableCount(false);
    }

    private void OnSelfButton() {
        Locator.UIManager.OpenPanel<ItemDetailPanel>(new object[] { m_ConsumableStaticInfo});
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        C_GameManager.Instance.ButtonSFX();
    }

    private void DisplayConsumableCount(bool showAnim) {
        ConsumablesInfo consumablesInfo = C_PlayerManager.Instance.playerData.PlayerConsumables.GetInfo(m_ConsumableStaticInfo.type);
        consumableCount.text = "x" + consumablesInfo.consumableAmount;

        // The material is reset to null when the item is unlocked, so a slot unlocked between
        // refreshes loses the grayscale look.
        if (!consumablesInfo.consumableUnlock) {
            Image.material = Resources.Load<Material>("Materials/Grayscale");
            lockIcon.gameObject.SetActive(true);
        }
        else {
            Image.material = null;
            lockIcon.gameObject.SetActive(false);
        }
    }
    #endregion
}
