/*
 * Runs a scripted battle tutorial as a chain of handlers. TutorialRoutine caches the battle, grid
 * and both tower controllers, loads tutorial AI settings for the right tower, fixes battery slot
 * 2, stops core regen and plays the quick tips. After that each public On… method plays the next
 * Animator state, enables a guided tile pair, or hooks the canceller for one tap, while the grid's
 * first-fill and tile-clear callbacks bridge the steps. Every handler reads fields set in
 * TutorialRoutine, so it must finish first. OnTutorialEnd opens the grid, unlocks the Squarrel
 * card, starts the right tower and starts the battle.
 */
using System;
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class S_Tutorial_Three : S_Tutorial {

    /// <summary>
    /// Index 0 of controllerTowerPlayers is the player side (its towerControl is cast to
    /// C_TowerControl_Player); index 1 is cast to C_TowerControl_AI.
    /// </summary>
    private C_Tower controllerTowerPlayerLeft;
    private C_Tower controllerTowerPlayerRight;

    private C_TowerControl_AI towerAi;
    private C_Battle controllerBattle;
    private C_Grid controllerGrid;
    private C_BattleScreenManager battleScreenManager;

    [Header("Tutorial Settings")]
    public TutorialTextConfig[] textConfigPerPhase;

    [Header("References")]
    public Animator anim;
    public Text textCenter;
    public Button canceller;
    public GameObject ooglyFinger;

    public Localize generalLocInst;

    public override IEnumerator InitializeController() {
        // Replaces any inspector-assigned Animator with the one on this same GameObject.
        anim = GetComponent<Animator>();
        yield break;
    }

    public override IEnumerator PostInitSetting() {
        yield break;
    }

    public override IEnumerator TutorialRoutine() {
        // A hard cast: if screenManager is not a C_BattleScreenManager this throws
        // InvalidCastException rather than exiting quietly.
        battleScreenManager = (C_BattleScreenManager) screenManager;
        controllerBattle = battleScreenManager.GetGameController<C_Battle>();
        // Each early exit leaves the tutorial idle, since later handlers depend on these cached
        // fields.
        if (controllerBattle == null)
            yield break;
        controllerGrid = battleScreenManager.GetGameController<C_Grid>();
        if (controllerGrid == null)
            yield break;
        controllerTowerPlayerLeft = controllerBattle.controllerTowerPlayers[0];
        controllerTowerPlayerRight = controllerBattle.controllerTowerPlayers[1];

        if (controllerTowerPlayerLeft == null || controllerTowerPlayerRight == null)
            yield break;

        //Set AI settings
        towerAi = (C_TowerControl_AI) controllerTowerPlayerRight.towerControl;
        towerAi.AiSettings = Resources.Load<SO_AISettings>("Tutorial/SpecificData/Tutorial_3_AISettingsData");

        //Set skill gauge for both towers
        controllerTowerPlayerLeft.battleBatteries[2].SetNormalizedBatteryValue(1);
        controllerTowerPlayerRight.battleBatteries[2].SetNormalizedBatteryValue(0.3f);

        //Stop all core regen for both towers
        controllerTowerPlayerLeft.MainCoreRegenActive = false;
        controllerTowerPlayerRight.MainCoreRegenActive = false;

        // The grid is not started here; OnQuickTipsClosed starts it once the tips are dismissed.
        anim.Play("ShowQuickTips");
        anim.SetBool("FingerPop", true);
    }

    public void OnQuickTipsShown()
    {
        // The canceller is hooked only once the tips are shown, and OnQuickTipsCancel unhooks it,
        // so a single tap closes the tips exactly once.
        canceller.onClick.AddListener(OnQuickTipsCancel);
    }

    public void OnQuickTipsCancel()
    {
        anim.Play("CloseQuickTips");
        canceller.onClick.RemoveListener(OnQuickTipsCancel);
    }

    public void OnQuickTipsClosed()
    {
        controllerGrid.StartGrid();
        //Disable first 2 rows
        controllerGrid.SetAllTileActive(false, false, false, false);
        //Remove existing drop types and replace them with these
        controllerGrid.AddCustomColorDrop(ColorType.PURPLE);
        controllerGrid.AddCustomColorDrop(ColorType.RED);
        controllerGrid.AddCustomColorDrop(ColorType.BLUE);
        controllerGrid.AddCustomColorDrop(ColorType.YELLOW);
        //Once the board is filled for the first time, execute following function
        controllerGrid.OnFirstFillEnd += OnGridFirstFillEnd;
        anim.Play("QuickTipsIdle");
    }

    public void OnGridFirstFillEnd(object sender, EventArgs args)
    {
        //Start the battle for tower left
        controllerBattle.controllerTowerPlayers[0].StartTower();
        //Lock the first and the last spot on the platform
        S_BattlePlatform[] tempAllPlatforms = controllerBattle.controllerTowerPlayers[0].GetTowerPlatforms();
        // Platforms 0 and 4 are locked, leaving indices 1 to 3 open for placement.
        tempAllPlatforms[0].SetPlatformLockedState(true);
        tempAllPlatforms[4].SetPlatformLockedState(true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetDraggableState(false);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(true);
        //Play the next animation
        anim.Play("Phase_1");
        anim.Play("GridBlackout1");
        // GuideIndex goes to 1 for the first tile guide, back to 0 after each guided swipe, and to
        // 2 for the second guide.
        anim.SetInteger("GuideIndex", 1);
        controllerGrid.OnFirstFillEnd -= OnGridFirstFillEnd;
    }

    public void OnPhaseOneEnd()
    {
        //Activate two tiles for the grid guide
        //Disable old ones
        controllerGrid.SetTileActive(6, 0, false, true);
        controllerGrid.SetTileActive(6, 1, false, true);
        controllerGrid.SetTileActive(6, 3, false, true);
        controllerGrid.SetTileActive(6, 4, false, true);
        //Enable new two
        controllerGrid.SetTileActive(5, 2, true, true);
        controllerGrid.SetTileActive(6, 2, true, true);
        //Add on done callback to the row 5 column 2
        controllerGrid.SetTileOnClearCallback(5, 2, OnFirstTileSwiped);
    }

    public void OnFirstTileSwiped(object sender, EventArgs args)
    {
        anim.Play("Phase_2");
        anim.SetInteger("GuideIndex", 0);
        // Every tile is disabled again so nothing else on the board can be played during Phase_2.
        controllerGrid.SetAllTileActive(false, false, false, false);
    }

    public void OnPhaseTwoEnd()
    {
        anim.Play("Phase_3");
        anim.Play("GridBlackout2");
        anim.SetInteger("GuideIndex", 2);
    }

    public void OnPhaseThreeEnd()
    {
        //Activate two tiles for the grid guide
        //Disable old ones
        controllerGrid.SetTileActive(6, 4, false, true);
        controllerGrid.SetTileActive(7, 4, false, true);
        //Enable new two
        controllerGrid.SetTileActive(8, 5, true, true);
        controllerGrid.SetTileActive(8, 4, true, true);
        //Add on done callback to the row 8 column 5
        controllerGrid.SetTileOnClearCallback(8, 5, OnSecondTileSwiped);
    }

    public void OnSecondTileSwiped(object sender, EventArgs args)
    {
        anim.Play("EmptyBlackout");
        anim.Play("Phase_4");
        anim.SetInteger("GuideIndex", 0);
        controllerGrid.SetAllTileActive(false, false, false, false);
    }

    public void OnPhaseFourMid()
    {
        // Phases four, five and six read textConfigPerPhase[0], [1] and [2], so the array needs at
        // least three entries.
        textConfigPerPhase[0].SetTextConfig(textCenter, generalLocInst);
        anim.SetInteger("GuideIndex", 1);
    }

    public void OnPhaseFourEnd()
    {
        // Each phase end hooks the canceller and its cancel handler unhooks it before playing the
        // next phase, so each tap advances exactly one step.
        canceller.onClick.AddListener(OnPhaseFourCancel);
    }

    public void OnPhaseFourCancel()
    {
        canceller.onClick.RemoveListener(OnPhaseFourCancel);
        anim.Play("Phase_5");
    }

    public void OnPhaseFiveMid()
    {
        textConfigPerPhase[1].SetTextConfig(textCenter, generalLocInst);
    }

    public void OnPhaseFiveEnd()
    {
        canceller.onClick.AddListener(OnPhaseFiveCancel);
    }

    public void OnPhaseFiveCancel()
    {
        canceller.onClick.RemoveListener(OnPhaseFiveCancel);
        anim.Play("Phase_6");
    }

    public void OnPhaseSixMid()
    {
        textConfigPerPhase[2].SetTextConfig(textCenter, generalLocInst);
    }

    public void OnPhaseSixEnd()
    {
        //Set short game time for proper lose. Also AI will execute one action.
        controllerBattle.SetGameTimeState(true);
        // FakeTime stops game time after 0.1 seconds of scaled time and only then hooks the
        // canceller, so the tap that continues to Phase_7 comes after time has stopped.
        controllerBattle.StartGameTime();
        StartCoroutine(FakeTime());
    }

    public IEnumerator FakeTime()
    {
        yield return new WaitForSeconds(0.1f);
        controllerBattle.SetGameTimeState(false);
        canceller.onClick.AddListener(OnPhaseSixCancel);
    }

    public void OnPhaseSixCancel()
    {
        canceller.onClick.RemoveListener(OnPhaseSixCancel);
        anim.Play("Phase_7");
    }

    public void OnPhaseSevenEnd()
    {
        //Turn Game Time to be functional and start game time
        OnTutorialEnd();
    }

    /// <summary>
    /// The right tower is started only here, after every tutorial phase; the left tower was started
    /// at the first grid fill.
    /// </summary>
    public void OnTutorialEnd()
    {
        //Set all tiles active for speedup the random ball gen
        controllerGrid.SetAllTileActive(true, true, true, true);
        //Unlock squarrel drag
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetDraggableState(true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
        controllerTowerPlayerRight.StartTower();
        //Start the game
        controllerBattle.SetGameTimeState(true);
        controllerBattle.OnBattleStarted();
    }

    public IEnumerator AIGameTick()
    {
        GameTimeInfo tempGameTime = new GameTimeInfo();
        tempGameTime.timeLeft = 180f;

        while (true)
        {
            // Trace: the values passed are 180, 179, …, 0; the next decrement gives -1, which is
            // reset to 180 before the next tick, so the AI never receives a negative time.
            if (tempGameTime.timeLeft < 0)
            {
                tempGameTime.timeLeft = 180f;
            }
            towerAi.OnGameTimeTick(this, tempGameTime);
            yield return new WaitForSeconds(1f);
            tempGameTime.timeLeft -= 1;
        }
    }
}
