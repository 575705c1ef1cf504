/*
 * Drives the PvP main-menu panel: a horizontally scrolled strip of area ("dimension") cards, the
 * player's name and trophies, leaderboard reward items, and the battle button that starts either a
 * tutorial battle or a matchmade or AI battle. InitAreas builds one card per static area and, once
 * tutorial progress reaches 7, moves to the last unlocked area; the arrow buttons then move one
 * area at a time. OnLeftButton and OnRightButton expect dimensionIndex already set to the target
 * and prevDimIndex still on the old card, and callers resync prevDimIndex afterwards. List
 * positions, dimensionIndex and AreaId values are used interchangeably. OnBattleButton builds the
 * battle board and switches to the battle scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;
using static Framework.Common.Event.Events;
using System;
using System.Collections;
using Photon;
using System.Collections.Generic;

public class PVPPanel : BasePanel
{
    [SerializeField]
    LeanTweenType tweenType = LeanTweenType.easeOutCirc;

    public GameObject dimensionPrefab;

    [HideInInspector]
    public Action<AreaId> CheckAreaUnlock;

    [HideInInspector]
    public int levelCount;

    [HideInInspector]
    public int dimensionIndex;

    [HideInInspector]
    public int prevDimIndex;

    /// <summary>
    /// Horizontal distance between neighbouring area cards. Moving right adds it to the content x
    /// and moving left subtracts it, so from a start x of 0, two right moves give -810 and one left
    /// move then gives -405.
    /// </summary>
    int perDimensionScrollValue = -405;

    /// <summary>
    /// Duration in seconds of each one-area scroll tween; the battle button stays hidden for this
    /// long.
    /// </summary>
    float levelSelectionScrollSpeedTime = 0.3f;

    [HeaderAttribute("Leaderboard rewards")]
    [SerializeField]
    GameObject leaderboardRewardPrefab;
    [SerializeField]
    Transform rewardSpawnPoint;

    // components
    Button ProfileButton,
           BattleButton;
    ChestSlotTimer chesttimer;
    Button LeftButton,
           RightButton;

    // text
    Text _playerName,
        _trophiesText;

    // others
    RectTransform scrollViewContentRectTransform;

    Vector2 scrollViewContentPosition = new Vector2(0, 0),
            previousScrollViewContentPosition = new Vector2(0,0);

    /// <summary>
    /// Image RectTransform of each instantiated area card (child 0 of the prefab), in the order the
    /// cards were created, indexed by dimensionIndex.
    /// </summary>
    List<RectTransform> levelTransformList = new List<RectTransform>();

    /// <summary>
    /// initialImageScale is for cards that are not selected, levelImageScale for the selected one.
    /// </summary>
    Vector2 initialImageScale = new Vector2(0.75f, 0.75f),
            levelImageScale = new Vector2(1.1f, 1.1f);

    Color defaultColor = Color.white;

    /// <summary>
    /// White at alpha 0.5, set in InitAreas and used to dim cards that are not selected.
    /// </summary>
    Color alphaColor;

    /// <summary>
    /// The selected card bobs in a ping-pong tween between initialLevelImagePositon and the same
    /// point with y = 50.
    /// </summary>
    Vector3 levelImageMoveTargetPositon, initialLevelImagePositon;

    GameObject EffectImg;

    /// <summary>
    /// Shared toggle for OnSetAsLastSibling: true means the next call raises the canvas, false
    /// means it restores it, whatever path is passed.
    /// </summary>
    bool isSwitchGemTabCanvasOrder = true;

    Vector2 zeroPosition = new Vector2(0, 0);

    public static Action UpdateFreeChestIcon;

    public override void AddListener()
    {
        EventDispatcher.AddListener<string>(TutorialEvent.OnSetAsLastSibling, OnSetAsLastSibling);
        EventDispatcher.AddListener<bool>(TutorialEvent.OnRestoreUiState, OnRestoreUiState);
    }

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener<string>(TutorialEvent.OnSetAsLastSibling, OnSetAsLastSibling);
        EventDispatcher.RemoveListener<bool>(TutorialEvent.OnRestoreUiState, OnRestoreUiState);
    }

    /// <summary>
    /// Alternates between lifting the Canvas at the given path (relative to this panel) above its
    /// siblings, with sorting order 1 and clickable raycasts, and handing sorting and raycasting
    /// back. Because the toggle is shared, calls must come in pairs for the same path.
    /// </summary>
    void OnSetAsLastSibling(string path)
    {
        Canvas cvs = transform.Find(path).GetComponent<Canvas>();
        GraphicRaycaster graphicRaycaster = cvs.GetComponent<GraphicRaycaster>();

        if(isSwitchGemTabCanvasOrder)
        {
            cvs.overrideSorting = true;
            graphicRaycaster.enabled = true;
            cvs.sortingOrder = 1;
        }
        else
        {
            cvs.overrideSorting = false;
            graphicRaycaster.enabled = false;
        }
        isSwitchGemTabCanvasOrder = !isSwitchGemTabCanvasOrder;
    }

    /// <summary>
    /// Turns input on the battle button on or off through its GraphicRaycaster, without hiding the
    /// button.
    /// </summary>
    void OnRestoreUiState(bool isOn)
    {
        BattleButton.GetComponent<GraphicRaycaster>().enabled = isOn;
    }

    /// <summary>
    /// Buttons and texts are found by child path; the left arrow starts hidden because the
    /// selection starts at index 0.
    /// </summary>
    void Awake()
    {
        chesttimer = transform.GetComponent<ChestSlotTimer>();
        ProfileButton = transform.GetComponent<Button>("ProfileButton");
        ProfileButton.onClick.AddListener(OnProfileButton);
        BattleButton = transform.GetComponent<Button>("BattleButton");
        BattleButton.onClick.AddListener(OnBattleButton);
        LeftButton = transform.GetComponent<Button>("LeftButton");
        LeftButton.onClick.AddListener(() => OnArrowButton(-1));
        LeftButton.gameObject.SetActive(false);
        RightButton = transform.GetComponent<Button>("RightButton");
        RightButton.onClick.AddListener(() => OnArrowButton(1));
        scrollViewContentRectTransform = transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        _playerName = transform.GetComponent<Text>("ProfileButton/userNameText");
        _trophiesText = transform.GetComponent<Text>("ProfileButton/TrophyBG/Text");
        // Baseline content position; each arrow step offsets this stored copy, not the live
        // anchoredPosition.
        scrollViewContentPosition = scrollViewContentRectTransform.anchoredPosition;
        EffectImg = transform.Find("EffectImg").gameObject;

        //set PVP panel reference to main menu for share button usage
        C_GameManager.Instance.currentScreenManager.GetGameController<C_MainMenu>().pvpPanel = this;
    }

    void Start()
    {
        InitPlayerInfo();
        DisplayLeaderboardRewards();
    }

    void InitPlayerInfo()
    {
        _playerName.text = C_PlayerManager.Instance.playerData.PlayerName;
        _trophiesText.text = C_PlayerManager.Instance.playerData.PlayerTrophies.ToString();
    }

    // init all AreaInfo, using GetAllAreaInfo function
    // take the object and assign it to the parent, and (S_AreaDetail)
    // access the component and assign each area info with each instantiated object
    public System.Collections.IEnumerator InitAreas()
    {
        alphaColor = defaultColor;
        alphaColor.a = 0.5f;
        AreaStaticInfo[] allAreas = D_AllStaticDatas.GetAllAreaInfo();
        foreach(AreaStaticInfo areaInfo in allAreas)
        {
            // levelCount counts the cards built so far, so during this loop the unlock check and
            // OnRightButton see only the areas up to the current one.
            levelCount++;
            GameObject dimension = Instantiate(dimensionPrefab, scrollViewContentRectTransform, false);
            dimension.GetComponent<S_AreaDetail>().InitAreaInfo(this, areaInfo);
            dimension.GetComponent<S_DimensionTooltipObject>().areaId = areaInfo.areaId;
            levelTransformList.Add(dimension.transform.GetChild(0).GetComponent<RectTransform>());
            // Before tutorial progress 7 no unlock check runs, and the selection stays wherever
            // dimensionIndex already is.
            if (C_PlayerManager.Instance.playerData.TutorialProgress >= 7)
            {
                CheckIfAreaUnlock(areaInfo);
            }
        }
        // The selected card is enlarged and starts bobbing. Its anchored position is saved as the
        // bob start, and the same x with y = 50 as the bob target; the scroll completion callbacks
        // reuse these values for every later card.
        levelTransformList[dimensionIndex].localScale = levelImageScale;
        levelImageMoveTargetPositon = levelTransformList[dimensionIndex].anchoredPosition;
        initialLevelImagePositon = levelImageMoveTargetPositon;
        levelImageMoveTargetPositon.y = 50f;
        // Only the card to the right of the selection is dimmed and shrunk here; other cards keep
        // their prefab look until a move restyles them.
        if (dimensionIndex + 1 < levelCount)
        {
            levelTransformList[dimensionIndex + 1].localScale = initialImageScale;
            levelTransformList[dimensionIndex + 1].GetComponent<Image>().color = alphaColor;
        }
        LeanTween.move(levelTransformList[dimensionIndex], levelImageMoveTargetPositon, 1).setLoopType(LeanTweenType.linear).setLoopPingPong();
        ShowArea();

        // The one-second wait comes after all setup, so a caller yielding on this coroutine
        // resumes a second after the strip is ready.
        yield return new WaitForSeconds(1);
    }

    private void DisplayLeaderboardRewards()
    {
        LeaderboardRewardInfo tempDisplayedReward = null;
        // Creates one reward item for each entry the player owns; entries whose rewardId has no
        // static info are skipped. Items are added under rewardSpawnPoint and nothing here removes
        // earlier ones.
        for (int i = 0; i < C_PlayerManager.Instance.playerData.AllLeaderboardRewards.Count; i++)
        {
            tempDisplayedReward = null;
            tempDisplayedReward = D_AllStaticDatas.GetLeaderboardRewardInfo(C_PlayerManager.Instance.playerData.AllLeaderboardRewards[i].rewardId);
            if (tempDisplayedReward != null)
            {
                S_LeaderboardRewards tempRewardInstance = Instantiate(leaderboardRewardPrefab, rewardSpawnPoint, false).GetComponent<S_LeaderboardRewards>();
                tempRewardInstance.Initialize(tempDisplayedReward, C_PlayerManager.Instance.playerData.AllLeaderboardRewards[i].rewardInstanceId);
            }
        }
    }

    // check all the area available
    // compare the area with trophies
    // if trophies greater than or equal to area trophy limit
    // set the dimension index to the one that's passed here
    private void CheckIfAreaUnlock(AreaStaticInfo _areaInfo)
    {
        if (C_PlayerManager.Instance.playerData.PlayerTrophies >= _areaInfo.throphyRequired)
        {
            dimensionIndex = (int)_areaInfo.areaId;
            // The difference between the new and previously selected area sets how many one-step
            // moves to play. For example, prevDimIndex 0 and area 2 give two right moves,
            // scrolling content x from 0 to -810; both moves restyle the same two cards because
            // prevDimIndex is updated only afterwards. Areas that fail the trophy check leave the
            // selection alone, so the last passing area in array order wins.
            int decrement = dimensionIndex - prevDimIndex;

            if (decrement < 0)
            {
                for (int i = 0; i < Mathf.Abs(decrement); i++)
                {
                    OnLeftButton();
                }
            }
            else if (decrement > 0)
            {
                for (int i = 0; i < Mathf.Abs(decrement); i++)
                {
                    OnRightButton();
                }
            }

            prevDimIndex = dimensionIndex;
        }
    }

    /// <summary>
    /// Reruns the unlock check over every area; the area that is already selected gives a
    /// difference of 0 and no scroll. Arrow visibility and the CheckAreaUnlock callback are not
    /// refreshed here.
    /// </summary>
    public void ReCheckAreaUnlock()
    {
        AreaStaticInfo[] allAreas = D_AllStaticDatas.GetAllAreaInfo();
        foreach (AreaStaticInfo areaInfo in allAreas)
        {
            if (C_PlayerManager.Instance.playerData.TutorialProgress >= 7)
            {
                CheckIfAreaUnlock(areaInfo);
            }
        }
    }

    /// <summary>
    /// Forwards the area id to whatever subscribed to CheckAreaUnlock; with no subscriber nothing
    /// happens.
    /// </summary>
    private void CheckArea(AreaId id)
    {
        if (CheckAreaUnlock != null)
        {
            CheckAreaUnlock(id);
        }
    }

    /// <summary>
    /// Arrow buttons for the shown area: the arrows show where there is an area to go to, and the
    /// area's lock sets the battle button.
    /// </summary>
    void ShowArea()
    {
        LeftButton.gameObject.SetActive(dimensionIndex > 0);
        RightButton.gameObject.SetActive(dimensionIndex < levelCount - 1);
        // The index is cast straight to AreaId, which relies on the cards being created in area id
        // order.
        CheckArea((AreaId)dimensionIndex);
    }

    /// <summary>
    /// For example, with dimensionIndex 0 and 3 areas, step -1 gives -1 and returns, while step 1
    /// moves to 1. dimensionIndex changes before the move so the move methods see the target, and
    /// then prevDimIndex catches up for the next move.
    /// </summary>
    void OnArrowButton(int step)
    {
        if (dimensionIndex + step < 0 || dimensionIndex + step >= levelCount)
            return;
        dimensionIndex += step;
        if (step < 0) OnLeftButton(); else OnRightButton();
        prevDimIndex = dimensionIndex;
        ShowArea();
    }

    /// <summary>
    /// Scrolls one card left and restyles the cards: the old card (prevDimIndex) is shrunk and
    /// dimmed and its bob tween cancelled, and the target (dimensionIndex) is enlarged and fully
    /// coloured. The effect image and battle button are hidden during the scroll; when it
    /// completes, the target snaps to the saved bob start and a new bob tween begins.
    /// </summary>
    void OnLeftButton()
    {
        // Subtracting the negative step raises x by 405, moving the content right to bring the
        // left-hand card into view.
        scrollViewContentPosition.x = scrollViewContentPosition.x - perDimensionScrollValue;
        EffectImg.SetActive(false);
        levelTransformList[prevDimIndex].localScale = initialImageScale;
        levelTransformList[dimensionIndex].localScale = levelImageScale;
        LeanTween.cancel(levelTransformList[prevDimIndex]);
        levelTransformList[prevDimIndex].GetComponent<Image>().color = alphaColor;
        Debug.Log("Dimension Index = " + dimensionIndex);
        levelTransformList[dimensionIndex].localScale = levelImageScale;
        levelTransformList[dimensionIndex].GetComponent<Image>().color = defaultColor;
        BattleButton.gameObject.SetActive(false);
        LeanTween.move(scrollViewContentRectTransform, scrollViewContentPosition, levelSelectionScrollSpeedTime).setEase(tweenType).setOnComplete(() =>
        {
            EffectImg.SetActive(true);
            BattleButton.gameObject.SetActive(true);
            levelTransformList[dimensionIndex].anchoredPosition = initialLevelImagePositon;
            LeanTween.move(levelTransformList[dimensionIndex], levelImageMoveTargetPositon, 1).setLoopType(LeanTweenType.linear).setLoopPingPong();
        });
    }

    /// <summary>
    /// Mirror of OnLeftButton that scrolls one card right; it also dims the card to the right of
    /// the new selection when one exists.
    /// </summary>
    void OnRightButton()
    {
        scrollViewContentPosition.x = scrollViewContentPosition.x + perDimensionScrollValue;
        EffectImg.SetActive(false);
        levelTransformList[prevDimIndex].localScale = initialImageScale;
        LeanTween.cancel(levelTransformList[prevDimIndex]);
        levelTransformList[prevDimIndex].GetComponent<Image>().color = alphaColor;
        levelTransformList[dimensionIndex].localScale = levelImageScale;
        levelTransformList[dimensionIndex].GetComponent<Image>().color = defaultColor;
        if (dimensionIndex < levelCount - 1)
        {
            levelTransformList[dimensionIndex + 1].GetComponent<Image>().color = alphaColor;
        }
        BattleButton.gameObject.SetActive(false);
        LeanTween.move(scrollViewContentRectTransform, scrollViewContentPosition, levelSelectionScrollSpeedTime).setEase(tweenType).setOnComplete(() => 
        {
            EffectImg.SetActive(true);
            BattleButton.gameObject.SetActive(true);
            levelTransformList[dimensionIndex].anchoredPosition = initialLevelImagePositon;
            LeanTween.move(levelTransformList[dimensionIndex], levelImageMoveTargetPositon, 1).setLoopType(LeanTweenType.linear).setLoopPingPong();
        });
    }

    /// <summary>
    /// Changes only whether the battle button can be clicked; the button stays visible.
    /// </summary>
    public void EnableBattleButton(bool isTrue)
    {
        BattleButton.interactable = isTrue;
    }

    /// <summary>
    /// Waits for matchmaking when a MatchmakingManager exists and assembles both players' data. It
    /// stores the resulting battle board on the game manager and, after half a second, loads the
    /// battle scene with a one-second fade.
    /// </summary>
    IEnumerator PVPWait()
    {
        MatchmakingManager matchmakingManager = MatchmakingManager.instance;
        if (matchmakingManager != null)
            yield return matchmakingManager.StartCoroutine(matchmakingManager.IEnStartMatchMaking());

        C_PlayerManager playerManager = C_PlayerManager.Instance;

        /*player 1 info*/
        DeckInfo player1Deck = new DeckInfo();
        string player1Name = playerManager.playerData.PlayerName;
        int player1Trophy = playerManager.playerData.PlayerTrophies;
        int player1Level = playerManager.PlayerLevel;
        List<ConsumablesInfo> player1ConsumableInfo = playerManager.playerData.PlayerConsumables.consumablesList;
        /*=============================*/
        int playerDataCardCount = playerManager.playerData.CurrentDeck.currentDeckHeroes.Count;
        // A first pass counts the non-empty slots so the card array has no empty entries.
        int cardsCount = 0;
        // get maximum card count first
        foreach (HeroId currentDeckHero in playerManager.playerData.CurrentDeck.currentDeckHeroes)
        {
            if (currentDeckHero != HeroId.HERO_ID_NOHERO)
                cardsCount++;
        }

        player1Deck.cards = new CardInfo[cardsCount];
        // assign and detect if there's no card in array
        for (int i = 0; i < playerDataCardCount; i++)
        {
            // Cards are written from the end of the array backwards; for example, slots [A, empty,
            // B] give a two-entry array with A at index 1 and B at index 0.
            if (playerManager.playerData.CurrentDeck.currentDeckHeroes[i] != HeroId.HERO_ID_NOHERO)
            {
                CardInfo temp = new CardInfo();
                temp.heroId = playerManager.playerData.CurrentDeck.currentDeckHeroes[i];
                temp.level = playerManager.playerData.GetHeroDataByHeroId(temp.heroId).heroLevel;
                
                //"END" MUST BE CREATED FIRST BECAUSE IT IS USED ON EVERY PART OF THE GAME
                //TO SHIFT EMPTY SLOTS TO THE RIGHT
                player1Deck.cards[cardsCount - 1] = temp;
                cardsCount--;
            }
        }

        // An AI profile is picked for every battle, online or not, and is passed to
        // GenerateBattleBoard either way.
        SO_AISettings aiSettings = D_AllStaticDatas.GetRandomAiProfile(player1Trophy);

        /*player 2 info*/
        DeckInfo player2Deck;
        string player2Name;
        int player2Level;
        int player2Trophy;
        // Online opponents come from the matchmaking manager. Offline opponents come from the AI
        // profile, with a name picked from its pool (the int Range upper bound is exclusive, so
        // every index is valid) and a trophy count derived from the player's own.
        if (PhotonNetwork.connected)
        {
            player2Deck = matchmakingManager.otherPlayerDeck;
            player2Name = matchmakingManager.otherPlayerName;
            player2Level = matchmakingManager.otherPlayerLevel;
            player2Trophy = matchmakingManager.otherPlayerTrophies;
        }
        else
        {
            player2Deck = aiSettings.aiDeck;
            player2Name = aiSettings.aiNamePool[UnityEngine.Random.Range(0, aiSettings.aiNamePool.Length)];
            player2Level = aiSettings.aiLevel;
            player2Trophy = G_FormulaOne.GetAiTrophyValue(player1Trophy, D_AllStaticDatas.GetAiTrophyRandomRange());
        }

        /*consumable is temporarily null until AI can use consumables*/
        List<ConsumablesInfo> player2ConsumableInfo = null;

        // Reward and penalty are fixed here, from the trophy counts before the battle.
        BattleReward reward = new BattleReward
        {
            coinGain = G_FormulaOne.BattleGainCoin(player1Level, player1Trophy),
            trophyGain = G_FormulaOne.BattleGainTrophy(player1Trophy, player2Trophy),
            chestRarity = D_AllStaticDatas.GetChestRarityOfCycle(playerManager.playerData.PlayerAddInfo.currentChestCycle)
        };

        BattlePenalty penalty = new BattlePenalty
        {
            trophyLoss = G_FormulaOne.BattleLossTrophy(player1Trophy, player2Trophy)
        };

        /*generate the battle board data then switch scene*/
        BattleBoard board = C_GameManager.Instance.GenerateBattleBoard((AreaId)dimensionIndex,
                                                                        player1Deck, player1ConsumableInfo, player1Level, player1Trophy, player1Name,
                                                                        player2Deck, player2ConsumableInfo, player2Level, player2Trophy, player2Name,
                                                                        reward, penalty, aiSettings);

        C_GameManager.Instance.battleBoard = board;

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(C_GameManager.Instance.SwitchScene(
        GameDefine.SceneDefine.Battle, new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1.0f),
            C_GameManager.Instance.FakeLoad(0.0f, 0.5f, 1f)));
    }

	/// <summary>
	/// Loads the prebuilt board for the given tutorial step and switches to the battle scene the
	/// same way PVPWait does.
	/// </summary>
	IEnumerator TutorialWait(int tutorialIndex)
    {
        // Steps past 6 reuse the step-6 board; for example, progress 9 loads
        // "Tutorial/SpecificData/Tutorial_6_BattleBoardData".
        if (tutorialIndex >= 7)
            tutorialIndex = 6;

        // load battle board data per tutorial level
        SO_BattleBoardData battleBoard = Resources.Load<SO_BattleBoardData>("Tutorial/SpecificData/Tutorial_" + tutorialIndex + "_BattleBoardData");

        C_GameManager.Instance.battleBoard = battleBoard.boardData;

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(C_GameManager.Instance.SwitchScene(
        GameDefine.SceneDefine.Battle, new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1.0f),
            C_GameManager.Instance.FakeLoad(0.0f, 0.5f, 1f)));
    }

    /// <summary>
    /// Returns the raw tutorial progress; TutorialWait does the clamping.
    /// </summary>
    private int GetTutorialIndex()
    {
        int tutorialStep = 0;
        tutorialStep = C_PlayerManager.Instance.playerData.TutorialProgress;
        return tutorialStep;
    }

	void OnBattleButton()
	{
		// Disabled at once so repeated taps cannot start a second battle coroutine.
		BattleButton.interactable = false;

        switch (dimensionIndex)
        {
            // if current play area is the first area, go to tutorial instead
            case 0:
                EventDispatcher.TriggerEvent(TutorialEvent.OnNextStep);
                // The coroutine runs on the game manager rather than on this panel, so it is not
                // tied to this panel's lifetime; its handle is kept in searchGameRoutine.
                C_GameManager.Instance.searchGameRoutine = C_GameManager.Instance.StartCoroutine(TutorialWait(GetTutorialIndex()));
                C_GameManager.Instance.ButtonSFX();
                break;
            default:
                Locator.UIManager.OpenPanel<MatchmakingPanel>(BattleButton, this);
                C_GameManager.Instance.searchGameRoutine = C_GameManager.Instance.StartCoroutine(PVPWait());
                C_GameManager.Instance.ButtonSFX();
                // Announces that a pop-up panel opened; QuitGamePanel sends false when it closes.
                EventDispatcher.TriggerEvent<bool>(PanelEvent.OnOpenPopUpPanel, true);
                break;
        }
	}

    void OnProfileButton()
    {
        Locator.UIManager.OpenPanel<ProfilePanel>();
        C_GameManager.Instance.ButtonSFX();
    }
}
