/*
 * Runs a second scripted tutorial where the player plays Squarrel into the middle platform and
 * waits for its special. TutorialRoutine fixes battery slot 2 on both towers, stops core regen,
 * starts the grid and locks the Squarrel card; the first fill then starts the player tower and
 * locks every platform but index 2. Grid fill events, canceller taps and card events each
 * subscribe the next handler and unsubscribe themselves, so each step runs once and in order.
 * After Squarrel is played, CheckSkillGauge polls its special and leads to the final tap that
 * starts the battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class S_Tutorial_Two : S_Tutorial {

    /// <summary>
    /// Set in PhaseFiveCancel to the unit on player platform 2 and polled each frame by
    /// CheckSkillGauge.
    /// </summary>
    private S_Unit _myHeroRef;

    private C_Tower controllerTower;
    private C_Battle controllerBattle;
    private C_Grid controllerGrid;
    private C_BattleScreenManager battleScreenManager;

    /// <summary>
    /// Cached at first fill so PhaseFiveCancel can later unlock platforms 1 and 3 on the same
    /// array.
    /// </summary>
    private S_BattlePlatform[] towerPlatforms;

    /// <summary>
    /// Holds the single blackout instance; SetActiveGridBlackout creates it on first use and only
    /// toggles it after that.
    /// </summary>
    private GameObject gridBlackoutRef;

    public TutorialTextConfig[] textConfigPerPhase;

    [Header("References")]
    public GameObject gridBlackout; 

    public Animator anim;
    public Text textCenter;
    public Button canceller;
    public GameObject ooglyFinger;

    [Header("Tutorial Settings")]
    public HeroId aiHero = HeroId.SQUARREL;
    public int aiHeroLevel = 1;

    public override IEnumerator InitializeController()
    {
        anim = GetComponent<Animator>();
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    public override IEnumerator TutorialRoutine()
    {
        battleScreenManager = (C_BattleScreenManager) screenManager;
        controllerBattle = battleScreenManager.GetGameController<C_Battle>();
        if (controllerBattle == null)
            yield break;
        controllerGrid = battleScreenManager.GetGameController<C_Grid>();
        if (controllerBattle == null)
            yield break;
        // controllerTower is the player side; its OnHeroPlayed event detects the Squarrel
        // placement.
        controllerTower = controllerBattle.controllerTowerPlayers[0];
        if (controllerBattle == null)
            yield break;
        //Set skill gauge for both towers
        controllerBattle.controllerTowerPlayers[0].battleBatteries[2].SetNormalizedBatteryValue(1);
        controllerBattle.controllerTowerPlayers[1].battleBatteries[2].SetNormalizedBatteryValue(.25f);
        //Stop all core regen for both towers
        controllerBattle.controllerTowerPlayers[0].MainCoreRegenActive = false;
        controllerBattle.controllerTowerPlayers[1].MainCoreRegenActive = false;
        controllerGrid.StartGrid();
        controllerGrid.SetAllTileActive(false, true, false, true);
        // Removed in OnGridFirstFillEnd, so only the first fill starts the tower.
        controllerGrid.OnFirstFillEnd += OnGridFirstFillEnd;

        ((C_TowerControl_Player) controllerBattle.controllerTowerPlayers[0].towerControl)
            .GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(true);

        yield break;
    }

    private void SetActiveGridBlackout(bool isTrue)
    {
        // The blackout is instantiated lazily, so even a first call with false creates it before
        // hiding it.
        if (gridBlackoutRef == null)
            gridBlackoutRef = Instantiate(gridBlackout);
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
        // Hooked only once phase one has ended, so an earlier tap does nothing.
        canceller.onClick.AddListener(OnFirstCancel);
    }

    public void OnFirstCancel()
    {
        anim.Play("Phase_2");
        anim.SetBool("FingerPop", false);
        canceller.onClick.RemoveListener(OnFirstCancel);
    }

    public void OnPhaseTwoEnd()
    {
        anim.Play("GridBlackout1");
        SetGridGuideAnim(1);
        // Both tiles of the pair at (5,3) and (5,4) are enabled, but only clearing (5,3) fires the
        // first callback.
        controllerGrid.SetTileActive(5, 3, true, true);
        controllerGrid.SetTileActive(5, 4, true, true);
        controllerGrid.SetTileOnClearCallback(5, 3, OnFirstTileSwiped);
    }

    public void OnGridFirstFillEnd(object sender, EventArgs args)
    {
        controllerBattle.controllerTowerPlayers[0].StartTower();
        towerPlatforms = controllerBattle.controllerTowerPlayers[0].GetTowerPlatforms();
        // Only platform 2 stays unlocked, so Squarrel can only be placed in the middle; 1 and 3
        // open later in PhaseFiveCancel, while 0 and 4 stay locked.
        towerPlatforms[0].SetPlatformLockedState(true);
        towerPlatforms[1].SetPlatformLockedState(true);
        towerPlatforms[3].SetPlatformLockedState(true);
        towerPlatforms[4].SetPlatformLockedState(true);
        anim.Play("Phase_1");
        controllerGrid.OnFirstFillEnd -= OnGridFirstFillEnd;
    }

    public void OnFirstTileSwiped(object sender, EventArgs args)
    {
        controllerGrid.SetAllTileActive(false, true);
        // The second guide waits for the board to refill after the clear instead of appearing at
        // once.
        controllerGrid.OnFillDone += SetSecondGridGuide;
    }

    private void SetSecondGridGuide(object sender, EventArgs args)
    {
        anim.Play("GridBlackout2");
        controllerGrid.SetTileActive(5, 3, true, true);
        controllerGrid.SetTileActive(5, 4, true, true);
        // Same tile pair as the first guide, but the callback now sits on (5,4), so the player
        // swipes the other way.
        controllerGrid.SetTileOnClearCallback(5, 4, OnSecondTileSwiped);
    }

    public void OnSecondTileSwiped(object sender, EventArgs args)
    {
        anim.Play("EmptyBlackout");
        SetGridGuideAnim(0);
        // Swaps handlers so the next refill moves on to phase three instead of showing the guide
        // again.
        controllerGrid.OnFillDone -= SetSecondGridGuide;
        controllerGrid.OnFillDone += SetPhaseThree;
    }

    //After filling the board again.
    private void SetPhaseThree(object sender, EventArgs args)
    {
        HeroCard tempCard = G_FormulaOne.GenerateHeroCard(aiHeroLevel, D_AllStaticDatas.GetHeroCardInfo(aiHero));
        // The generated AI hero is placed on platform 2 of the right tower before the player gets
        // Squarrel.
        controllerBattle.controllerTowerPlayers[1].PlaceHero(tempCard, 2, false, true, null, true, true);
        controllerGrid.SetAllTileActive(false, false, false, false);
        SetActiveGridBlackout(true);
        anim.Play("Phase_3");
        anim.SetBool("FingerPop", true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl)
            .GetBattleCardByHeroId(HeroId.SQUARREL).OnCardPressed += OnSquarrelCardPressed;
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl)
            .GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl)
            .GetBattleCardByHeroId(HeroId.SQUARREL).SetDraggableState(true);
        // Unsubscribing here makes every later refill ignored by this tutorial.
        controllerGrid.OnFillDone -= SetPhaseThree;
    }

    public void OnSquarrelCardPressed(object sender, EventArgs args)
    {
        // Removing the press handler means only the first press advances; placement is then
        // tracked through OnHeroPlayed.
        SetPhaseFour();
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl)
            .GetBattleCardByHeroId(HeroId.SQUARREL).OnCardPressed -= OnSquarrelCardPressed;
        controllerTower.OnHeroPlayed += OnSquarrelPlayed;
    }

    private void SetPhaseFour()
    {
        anim.Play("Phase_4");
    }

    public void OnSquarrelPlayed(object sender, PlayHeroInfo args)
    {
        SetAnimIdle();
        SetPhaseFive();
        SetActiveGridBlackout(false);
        // One-shot: later heroes played by the player do not replay phase five.
        controllerTower.OnHeroPlayed -= OnSquarrelPlayed;
    }

    private void SetPhaseFive()
    {
        anim.Play("Phase_5");
    }

    public void OnPhaseFiveEnd()
    {
        anim.SetBool("FingerPop", true);
        // The canceller is hooked only after phase five ends; PhaseFiveCancel unhooks it.
        canceller.onClick.AddListener(PhaseFiveCancel);
    }

    private void PhaseFiveCancel()
    {
        //We should get the squarrel reference before we disable the finger pop.
        _myHeroRef = controllerBattle.controllerTowerPlayers[0].GetTowerUnitAtPlatform(2);
        SetAnimIdle();
        controllerGrid.SetAllTileActive(true, true, true, true);
        anim.SetBool("FingerPop", false);
        canceller.onClick.RemoveListener(PhaseFiveCancel);
        towerPlatforms[1].SetPlatformLockedState(false);
        towerPlatforms[3].SetPlatformLockedState(false);
        // Starts waiting for the special only after the grid and platforms 1 and 3 are opened.
        StartCoroutine(CheckSkillGauge());
    }

    private void SetPhaseSix()
    {
        anim.Play("Phase_6");
        anim.SetBool("FingerPop", true);
        canceller.onClick.AddListener(PhaseSixCancel);
    }

    private void PhaseSixCancel()
    {
        SetAnimIdle();
        canceller.onClick.RemoveListener(PhaseSixCancel);
        // Tapping here ends the tutorial and starts the battle.
        controllerBattle.OnBattleStarted();
    }

    //Wait for skill gauge
    private IEnumerator CheckSkillGauge()
    {
        // With no unit on platform 2 the coroutine ends without ever reaching phase six; otherwise
        // it checks SpecialReady once per frame.
        if (_myHeroRef != null)
        {
            while (!_myHeroRef.SpecialReady)
            {
                yield return null;
            }
            SetPhaseSix();
        }
        yield return null;
    }
}
