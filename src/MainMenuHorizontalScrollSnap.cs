/*
 * Hosts the PVP, deck and shop panels as pages of a horizontal snap scroll. Start opens each panel
 * and moves it into the scroll content, links pagination to the bottom menu's toggle group and
 * registers itself with the main menu controller. An event can then jump to a page by index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Framework.Common.Event;

public class MainMenuHorizontalScrollSnap : BasePanel
{
    #region Variables
    public static System.Action ResetScrollBarSize;
    HorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    ScrollRect scrollRect;

    Transform horizontalScrollSnapContent;
    #endregion

    #region Unity Functions
    void Awake()
    {
        horizontalScrollSnap = GetComponentInChildren<HorizontalScrollSnap>();

        // to be placed inside the horizontalscrollsnap
        horizontalScrollSnapContent = transform.Find("Horizontal Scroll Snap/Content");
    }

    void Start()
    {
        // Runs in Start, so horizontalScrollSnap from Awake is already set when its pagination is
        // assigned.
        horizontalScrollSnap.Pagination = transform.parent.Find("BottomMainMenuPanel/ToggleGroup").gameObject;
        // access the joystick panel through mainmenucontroller(turret ref & this ref sometimes become null when in update)
        C_GameManager.Instance.currentScreenManager.GetGameController<C_MainMenu>().horizontalScrollSnap = this;

        #region Open Panels
        Locator.UIManager.OpenPanel<PVPPanel>();
        // SetParent with false keeps each panel's local layout values. Each panel is appended
        // after the existing children, so this order sets their order among the pages.
        Locator.UIManager.GetPanel(typeof(PVPPanel)).transform.SetParent(horizontalScrollSnapContent, false);

        Locator.UIManager.OpenPanel<DeckPanel>();
        Locator.UIManager.GetPanel(typeof(DeckPanel)).transform.SetParent(horizontalScrollSnapContent, false);

        Locator.UIManager.OpenPanel<ShopPanel>();
        Locator.UIManager.GetPanel(typeof(ShopPanel)).transform.SetParent(horizontalScrollSnapContent, false);
        #endregion
    }
    #endregion

    #region PanelFunction
    /// <summary>
    /// Turns both components off or on together, so while disabled neither dragging nor snapping
    /// moves the pages.
    /// </summary>
    public void DisableScrolling(bool isTrue)
    {
        if (isTrue)
        {
            scrollRect.enabled = false;
            horizontalScrollSnap.enabled = false;
        }
        else
        {
            scrollRect.enabled = true;
            horizontalScrollSnap.enabled = true;
        }
    }
    #endregion

    #region Listener
    public override void AddListener()
    {
        EventDispatcher.AddListener<int>("PanelEvent.OnHorizontalScrollSnapGoToScreen", OnHorizontalScrollSnapGoToScreen);
    }

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener<int>("PanelEvent.OnHorizontalScrollSnapGoToScreen", OnHorizontalScrollSnapGoToScreen);
    }

    // trigger when need to panel to specific index position
    void OnHorizontalScrollSnapGoToScreen(int index)
    {
        // The index comes from the event, and it counts pages in their order within the content.
        horizontalScrollSnap.GoToScreen(index);
    }
    #endregion
}
