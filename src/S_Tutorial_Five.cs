/*
 * Runs a guided battle. TutorialRoutine takes the battle, grid and both towers from the screen
 * manager, loads the AI settings, sets the batteries, starts the grid and locks the player's hero
 * card. Each later step is a handler that plays the next Animator state, unlocks one control and
 * hooks the next handler while unhooking itself. Steps therefore run once, in this order: first
 * grid fill, OnPhaseOneEnd, cancel click, card press, hero played. The last step opens the board,
 * starts the enemy tower and game time, and drives the AI with a looping clock.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI;

public class S_Tutorial_Five : S_Tutorial
{
    #region Local_Fields
    C_Tower _controllerTowerPlayerLeft;
    C_Tower _controllerTowerPlayerRight;
    C_Battle controllerBattle;
    C_Grid controllerGrid;
    C_BattleScreenManager battleScreenManager;
    S_BattlePlatform[] towerPlatforms;
    C_TowerControl_AI _towerAi;
    GameObject gridBlackoutRef;

    #endregion

    #region Editor_Fields
    [Header("Tutorial Settings")]
    [Header("References")]
    public GameObject gridBlackout;
    public Animator anim;
    public Button canceller;
    public GameObject ooglyFinger;
    #endregion

    #region Start

    public override IEnumerator InitializeController()
    {
        anim = GetComponent<Animator>();
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }
    #endregion

    #region Workflow
    public override IEnumerator TutorialRoutine()
    {
        // An explicit cast, so a screen manager of any other type throws InvalidCastException
        // here.
        battleScreenManager = (C_BattleScreenManager)screenManager;
        controllerBattle = battleScreenManager.GetGameController<C_Battle>();
        if (controllerBattle == null)
        {
            yield break;
        }

        controllerGrid = battleScreenManager.GetGameController<C_Grid>();
        if (controllerBattle == null)
        {
            yield break;
        }

        // Index 0 is handled as the player, since its towerControl is cast to
        // C_TowerControl_Player, and index 1 as the AI.
        _controllerTowerPlayerLeft = controllerBattle.controllerTowerPlayers[0];
        _controllerTowerPlayerRight = controllerBattle.controllerTowerPlayers[1];
        if (controllerBattle == null)
        {
            yield break;
        }
        // The cast requires the right tower to be AI-controlled. The loaded settings replace the
        // AI's current ones.
        _towerAi = (C_TowerControl_AI)_controllerTowerPlayerRight.towerControl;
        _towerAi.AiSettings = Resources.Load<SO_AISettings>("Tutorial/SpecificData/Tutorial_5_AISettingsData");

        // Normalized battery values: slot 2 is set full (1) for the player and to 0.40 for the AI.
        _controllerTowerPlayerLeft.battleBatteries[2].SetNormalizedBatteryValue(1);
        _controllerTowerPlayerRight.battleBatteries[2].SetNormalizedBatteryValue(.40f);

        _controllerTowerPlayerLeft.MainCoreRegenActive = false;
        _controllerTowerPlayerRight.MainCoreRegenActive = false;

        controllerGrid.StartGrid();
        controllerGrid.SetAllTileActive(false, true, false, true);
        // The handler unhooks itself, so it reacts to the first fill only.
        controllerGrid.OnFirstFillEnd += OnGridFirstFillEnd;
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(true);
    }

    public void OnGridFirstFillEnd(object sender, System.EventArgs args)
    {
        // Only the player's tower starts here; the AI tower waits for StartGame. Locking platforms
        // 1–4 leaves index 0 as the single open platform, and the array must hold at least five
        // entries.
        _controllerTowerPlayerLeft.StartTower();
        towerPlatforms = controllerBattle.controllerTowerPlayers[0].GetTowerPlatforms();
        towerPlatforms[1].SetPlatformLockedState(true);
        towerPlatforms[2].SetPlatformLockedState(true);
        towerPlatforms[3].SetPlatformLockedState(true);
        towerPlatforms[4].SetPlatformLockedState(true);
        anim.Play("Phase_1");
        controllerGrid.OnFirstFillEnd -= OnGridFirstFillEnd;
    }

    #endregion

    #region Flow
    /// <summary>
    /// The prefab is instantiated on the first call only, without a parent. Later calls just toggle
    /// that same instance.
    /// </summary>
    private void SetActiveGridBlackout(bool isTrue)
    {
        if (gridBlackoutRef == null)
        {
            gridBlackoutRef = Instantiate(gridBlackout);
        }
        gridBlackoutRef.SetActive(isTrue);
    }

    private void SetGridGuideAnim(int index)
    {
        anim.SetInteger("GuideIndex", index);
    }

    private void SetAnimIdle()
    {
        anim.Play("Idle");
    }
    public void OnPhaseOneEnd()
    {
        anim.SetBool("FingerPop", true);
        // Hooked once phase one has ended and removed on the first click, so the cancel button
        // advances the tutorial only once.
        canceller.onClick.AddListener(OnFirstCancel);
    }

    public void OnFirstCancel()
    {
        // The finger prompt is cleared before phase two sets it again.
        SetAnimIdle();
        anim.SetBool("FingerPop", false);
        SetPhaseTwo();
        canceller.onClick.RemoveListener(OnFirstCancel);
    }

    private void SetPhaseTwo()
    {
        // Phase two darkens the grid and unlocks the hero card locked in TutorialRoutine, then
        // waits for that card to be pressed.
        SetActiveGridBlackout(true);
        anim.Play("Phase_2");
        anim.SetBool("FingerPop", true);
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).OnCardPressed += OnSquarrelCardPressed;
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
    }

    private void OnSquarrelCardPressed(object sender, System.EventArgs args)
    {
        // A card press leads to the phase-three animation and then to waiting for the hero to be
        // placed. The press handler is unhooked so later presses don't restart this step.
        SetPhaseThree();
        _controllerTowerPlayerLeft.OnHeroPlayed += OnSquarrelPlayed;
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).OnCardPressed -= OnSquarrelCardPressed;
    }

    private void OnSquarrelPlayed(object sender, System.EventArgs args)
    {
        // Placing the hero ends the guided part: the blackout goes away, the full battle starts
        // and the AI clock begins ticking.
        anim.Play("Idle");
        SetActiveGridBlackout(false);
        StartGame();
        StartCoroutine(AIGameTick());

        // The same hero, generated with argument 1, is placed on the AI tower at index 2 so both
        // sides start with one unit.
        HeroCard ignoreCard = G_FormulaOne.GenerateHeroCard(1, D_AllStaticDatas.GetHeroCardInfo(HeroId.SQUARREL));
        _controllerTowerPlayerRight.PlaceHero(ignoreCard, 2);
        _controllerTowerPlayerLeft.OnHeroPlayed -= OnSquarrelPlayed;
    }

    private void SetPhaseThree()
    {
        anim.Play("Phase_3");
    }

    public void OnFirstTileSwiped(object sender, System.EventArgs args)
    {
        Debug.Log("First tile swiped cleared...");
        SetGridGuideAnim(0);
        controllerGrid.OnFillDone += SetPhaseThree;
    }

    private void SetPhaseThree(object sender, System.EventArgs args)
    {
        anim.Play("Phase_3");
        anim.Play("GridBlackout2");
        anim.SetBool("FingerPop", true);
        controllerGrid.OnFillDone -= SetPhaseThree;
    }

    private void StartGame()
    {
        // StartGame reopens every tile, the card and platforms 0–4. The null check covers the case
        // where the first fill never happened, since towerPlatforms is set only in
        // OnGridFirstFillEnd.
        controllerGrid.SetAllTileActive(true, true, true, true);
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
        if (towerPlatforms != null)
        {
            towerPlatforms[0].SetPlatformLockedState(false);
            towerPlatforms[1].SetPlatformLockedState(false);
            towerPlatforms[2].SetPlatformLockedState(false);
            towerPlatforms[3].SetPlatformLockedState(false);
            towerPlatforms[4].SetPlatformLockedState(false);
        }
        // The AI tower starts only now, after the player's first hero is on the board.
        _controllerTowerPlayerRight.StartTower();
        controllerBattle.SetGameTimeState(true);
        controllerBattle.StartGameTime();
        controllerBattle.OnBattleStarted();
    }
    #endregion

    /// <summary>
    /// Feeds the AI a clock that counts down from 180 once per second. The same GameTimeInfo object
    /// is reused on every tick. After the tick at 0, timeLeft becomes -1 and is reset to 180 before
    /// the next tick, so each cycle makes 181 ticks (180 down to 0). The loop never ends by itself,
    /// so it runs until the coroutine is stopped or this object goes away.
    /// </summary>
    public IEnumerator AIGameTick()
    {
        GameTimeInfo tempGameTime = new GameTimeInfo();
        tempGameTime.timeLeft = 180;
        while (true)
        {
            if (tempGameTime.timeLeft < 0)
            {
                tempGameTime.timeLeft = 180;
            }
            _towerAi.OnGameTimeTick(this, tempGameTime);
            yield return new WaitForSeconds(1);
            tempGameTime.timeLeft--;
        }
    }

}
