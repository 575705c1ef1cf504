/*
 * Fills a scrollable leaderboard list from a player-leaderboard request each time the panel opens.
 * Update watches the panel's scale to detect an opening. InitLeaderboard clears the old rows and
 * sends the request, and the success callback builds one row per entry, with place sprites for the
 * top three.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using Framework.Common.Event;

public class LeaderboardPanel : PopUpPanel
{
    #region Variables
    Button XButton;
    RectTransform rectTransform;
    public Transform scrollRectContent;
    public GameObject leaderboardPrefab;

    public Sprite firstPlaceSprite;
    public Sprite secondPlaceSprite;
    public Sprite thirdPlaceSprite;

    /// <summary>
    /// True while waiting for the next opening; it keeps the leaderboard from loading again on
    /// every frame the panel stays open.
    /// </summary>
    bool _justOpen = true;
    #endregion

    #region Unity Functions
    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        XButton = transform.GetComponent<Button>("XButton");
        XButton.onClick.AddListener(OnXButton);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnXButton();
        }

        // Loads once when the scale reaches (1,1,0) and re-arms when the scale returns to zero; in
        // test mode no request is sent.
        if (_justOpen && transform.localScale == new Vector3(1, 1, 0))
        {
            Debug.Log("Init leaderboard");
            _justOpen = false;
            if (!C_PlayFabManager.Instance.testMode)
            {
                InitLeaderboard();
            }
        }
        else if (!_justOpen && transform.localScale == Vector3.zero)
        {
            _justOpen = true;
        }
    }
    #endregion

    #region PanelFunction
    void InitLeaderboard()
    {
        // The loading pop-up is hidden again in both the success callback and the failure
        // callback.
        C_GameManager.Instance.SetActiveLoadingPopUp(true);

        // Destroy is deferred to the end of the frame, so looping by index over childCount removes
        // every old row.
        for (int i = 0; i < scrollRectContent.childCount; i++)
        {
            Destroy(scrollRectContent.GetChild(i).gameObject);
        }

        C_PlayFabManager.Instance.GetPlayerLeaderboard(delegate (GetLeaderboardResult result)
        {
            C_GameManager.Instance.SetActiveLoadingPopUp(false);
            for (int i = 0; i < result.Leaderboard.Count; i++)
            {
                GameObject obj = Instantiate(leaderboardPrefab, scrollRectContent, false);

                // Indices 0 to 2 get the first, second and third place sprites. Later rows show
                // their rank as i + 1, so index 3 shows 4.
                switch (i)
                {
                    case 0:
                        obj.GetComponent<S_LeaderboardPrefabInfo>().InitSpecialLeaderboardData(firstPlaceSprite, result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].StatValue);
                        break;
                    case 1:
                        obj.GetComponent<S_LeaderboardPrefabInfo>().InitSpecialLeaderboardData(secondPlaceSprite, result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].StatValue);
                        break;
                    case 2:
                        obj.GetComponent<S_LeaderboardPrefabInfo>().InitSpecialLeaderboardData(thirdPlaceSprite, result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].StatValue);
                        break;
                    default:
                        obj.GetComponent<S_LeaderboardPrefabInfo>().InitLeaderboardData(i + 1, result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].StatValue);
                        break;
                }
            }
        }, delegate (PlayFabError fail)
        {
            C_GameManager.Instance.SetActiveLoadingPopUp(false);
        });
    }

    void OnXButton()
    {
        Locator.UIManager.ClosePanel<LeaderboardPanel>();

        // Indicator variables are true, when it is true, joystick is not allwed to rotate
        EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }
    #endregion
}
