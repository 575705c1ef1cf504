/*
 * Runs a grid-focused guided battle. TutorialRoutine takes the battle, grid and towers from the
 * screen manager, loads the AI settings, sets the batteries, starts the grid and locks the
 * player's hero card. Each step then hooks the next one: first fill, OnPhaseOneEnd, cancel click,
 * a clear on tile (5,2), the following fill, a clear on tile (1,5), and one more fill. Each
 * handler unhooks itself, so every step runs once. The last step reopens the board and starts the
 * enemy tower and game time.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI;

public class S_Tutorial_Four : S_Tutorial
{
    #region Local_Fields
    C_Tower _controllerTowerPlayerLeft;
    C_Tower _controllerTowerPlayerRight;
    C_Battle controllerBattle;
    C_Grid controllerGrid;
    C_BattleScreenManager battleScreenManager;
    S_BattlePlatform[] towerPlatforms;

    C_TowerControl_AI _towerAi;


    #endregion

    #region Editor_Fields
    [Header("Tutorial Settings")]
    public HeroId aiHero = HeroId.SQUARREL;
    public int aiHeroLevel = 1;
    public TutorialTextConfig[] textConfigPerPhase;
    [Header("References")]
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
        // An explicit cast, so any other screen manager type throws InvalidCastException.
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

        _controllerTowerPlayerLeft = controllerBattle.controllerTowerPlayers[0];
        _controllerTowerPlayerRight = controllerBattle.controllerTowerPlayers[1];
        if (controllerBattle == null)
        {
            yield break;
        }
        // The cast requires the right tower to be AI-controlled. The loaded settings replace its
        // current ones.
        _towerAi = (C_TowerControl_AI)_controllerTowerPlayerRight.towerControl;
        _towerAi.AiSettings = Resources.Load<SO_AISettings>("Tutorial/SpecificData/Tutorial_4_AISettingsData");

        // Normalized values: battery slot 2 is set full for the player and to 0.35 for the AI.
        _controllerTowerPlayerLeft.battleBatteries[2].SetNormalizedBatteryValue(1);
        _controllerTowerPlayerRight.battleBatteries[2].SetNormalizedBatteryValue(.35f);

        controllerBattle.controllerTowerPlayers[0].MainCoreRegenActive = false;
        controllerBattle.controllerTowerPlayers[1].MainCoreRegenActive = false;

        controllerGrid.StartGrid();
        controllerGrid.SetAllTileActive(false, true, false, true);
        controllerGrid.OnFirstFillEnd += OnGridFirstFillEnd;
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(true);
    }

    public void OnGridFirstFillEnd(object sender, System.EventArgs args)
    {
        // Only the player's tower starts here. Locking 0, 1, 3 and 4 leaves platform 2 as the one
        // open platform, and the array needs at least five entries.
        _controllerTowerPlayerLeft.StartTower();
        towerPlatforms = controllerBattle.controllerTowerPlayers[0].GetTowerPlatforms();
        towerPlatforms[0].SetPlatformLockedState(true);
        towerPlatforms[1].SetPlatformLockedState(true);
        towerPlatforms[3].SetPlatformLockedState(true);
        towerPlatforms[4].SetPlatformLockedState(true);
        anim.Play("Phase_1");
        // The handler unhooks itself, so only the first fill runs it.
        controllerGrid.OnFirstFillEnd -= OnGridFirstFillEnd;
    }

    #endregion

    #region Flow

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
        // Hooked after phase one and removed again in OnFirstCancel, so the cancel button advances
        // the tutorial once.
        canceller.onClick.AddListener(OnFirstCancel);
    }

    public void OnFirstCancel()
    {
        SetAnimIdle();
        // GuideIndex 1 selects the first swipe guide. OnFirstTileSwiped later sets it back to 0.
        SetGridGuideAnim(1);
        anim.SetBool("FingerPop", false);
        SetPhaseTwo();
        canceller.onClick.RemoveListener(OnFirstCancel);
    }

    private void SetPhaseTwo()
    {
        anim.Play("GridBlackout1");
        // Only tiles (5,2) and (6,2) are turned on, and the callback watches (5,2), so the
        // player's first move has to clear that tile.
        controllerGrid.SetTileActive(5, 2, true, true);
        controllerGrid.SetTileActive(6, 2, true, true);
        controllerGrid.SetTileOnClearCallback(5, 2, OnFirstTileSwiped);
    }

    public void OnFirstTileSwiped(object sender, System.EventArgs args)
    {
        Debug.Log("First tile swiped cleared...");
        SetGridGuideAnim(0);
        // The next step waits for the grid to finish refilling after the clear, not for the clear
        // itself.
        controllerGrid.OnFillDone += SetPhaseThree;
    }

    private void SetPhaseThree(object sender, System.EventArgs args)
    {
        anim.Play("Phase_3");
        anim.Play("GridBlackout2");
        anim.SetBool("FingerPop", true);
        // Tile (6,3) is reopened while the callback watches (1,5), so the second swipe is expected
        // to clear (1,5).
        controllerGrid.SetAllTileActive(false, true);
        controllerGrid.SetTileActive(6, 3, true, false);
        controllerGrid.SetTileOnClearCallback(1, 5, OnSecondTileSwiped);
        controllerGrid.OnFillDone -= SetPhaseThree;
    }

    private void OnSecondTileSwiped(object sender, System.EventArgs args)
    {
        SetAnimIdle();
        anim.Play("EmptyBlackout");
        anim.SetBool("FingerPop", false);
        // As after the first swipe, the battle starts only once the refill completes.
        controllerGrid.OnFillDone += StartGame;
    }

    private void StartGame(object sender, System.EventArgs args)
    {
        // Unhooked first, so a later refill can't restart the battle.
        controllerGrid.OnFillDone -= StartGame;
        controllerGrid.SetAllTileActive(true, true, true, true);
        ((C_TowerControl_Player)_controllerTowerPlayerLeft.towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
        if (towerPlatforms != null)
        {
            // Only platforms 1 and 3 are unlocked here. Platform 2 was never locked, and 0 and 4
            // stay locked. The null check covers a first fill that never happened.
            towerPlatforms[1].SetPlatformLockedState(false);
            towerPlatforms[3].SetPlatformLockedState(false);
        }
        _controllerTowerPlayerRight.StartTower();
        controllerBattle.SetGameTimeState(true);
        controllerBattle.StartGameTime();
        controllerBattle.OnBattleStarted();
    }



    #endregion

    /// <summary>
    /// Counts timeLeft down from 180 once per second and passes the same GameTimeInfo object to the
    /// AI on each tick. After the tick at 0 it drops to -1 and is reset to 180, giving 181 ticks
    /// per cycle. The loop runs until the coroutine is stopped.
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
