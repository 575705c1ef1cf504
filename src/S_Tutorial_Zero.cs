/*
 * Runs the introductory tutorial as a chain of taps, grid events and card events. The canceller is
 * hooked at initialization, and its first two taps lead through phases two and three, the second
 * one starting the grid. The first fill starts the player tower, locks all platforms but the
 * middle, and guides one swipe; a timed delay then shows the quick tips. Afterwards the Squarrel
 * card is enabled under a blackout, pressing and playing it advance phases seven and eight, two
 * more taps lead to phase ten, and OnPhaseTenEnd opens the board, unlocks the card and starts the
 * battle.
 */
using System;
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class S_Tutorial_Zero : S_Tutorial
{
    private C_Tower controllerTower;
    private C_Battle controllerBattle;
    private C_Grid controllerGrid;
    private C_BattleScreenManager battleScreenManager;

    private GameObject gridBlackoutRef;

    [Header("Tutorial Settings")]
    public TutorialTextConfig[] textConfigPerPhase;

    [Header("References")]
    public GameObject gridBlackout;

    public Animator anim;
    public Text textCenter;
    public Button canceller;
    public GameObject ooglyFinger;
    public Localize generalLocInst;

    public override IEnumerator InitializeController()
    {
        anim = GetComponent<Animator>();
        // Hooked at initialization, before Phase_1 has ended, so a tap from then on already moves
        // to Phase_2.
        canceller.onClick.AddListener(OnFirstCancel);
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    public override IEnumerator TutorialRoutine()
    {
        // A hard cast: a screenManager of any other type throws InvalidCastException.
        battleScreenManager = (C_BattleScreenManager)screenManager;
        controllerBattle = battleScreenManager.GetGameController<C_Battle>();
        if (controllerBattle == null)
            yield break;
        controllerGrid = battleScreenManager.GetGameController<C_Grid>();
        if (controllerBattle == null)
            yield break;
        controllerTower = controllerBattle.controllerTowerPlayers[0];
        if (controllerBattle == null)
            yield break;

        // Only the AI's battery slot 2 is set here, to 0.2 of full; the player's battery and both
        // towers' regen are left as they are.
        controllerBattle.controllerTowerPlayers[1].battleBatteries[2].SetNormalizedBatteryValue(.2f);
        anim.Play("Phase_1");
        // Phases use textConfigPerPhase[0] through [4], so the array needs at least five entries.
        textConfigPerPhase[0].SetTextConfig(textCenter, generalLocInst);
    }

    private void SetActiveGridBlackout(bool isTrue)
    {
        if (gridBlackoutRef == null)
            gridBlackoutRef = Instantiate(gridBlackout);
        gridBlackoutRef.SetActive(isTrue);
    }

    public void OnPhaseOneEnd()
    {
        anim.SetBool("FingerPop", true);
    }

    public void OnFirstCancel()
    {
        anim.Play("Phase_2");
        anim.SetBool("FingerPop", false);
        canceller.onClick.RemoveListener(OnFirstCancel);
        // Each cancel handler swaps itself for the next, so one tap advances exactly one phase.
        canceller.onClick.AddListener(OnSecondCancel);
    }

    public void OnPhaseTwoMid()
    {
        textConfigPerPhase[1].SetTextConfig(textCenter, generalLocInst);
    }

    public void OnPhaseTwoEnd()
    {
        anim.SetBool("FingerPop", true);
    }

    public void OnSecondCancel()
    {
        anim.Play("Phase_3");
        anim.SetBool("FingerPop", false);
        // The grid starts only on the second tap, so no board exists during the first two phases.
        controllerGrid.StartGrid();
        //Disable first 2 rows
        controllerGrid.SetAllTileActive(false, false, false, false);
        //Once the board is filled for the first time, execute following function
        controllerGrid.OnFirstFillEnd += OnGridFirstFillEnd;
        canceller.onClick.RemoveListener(OnSecondCancel);
    }

    public void OnGridFirstFillEnd(object sender, EventArgs args)
    {
        //Start the battle for tower left
        controllerBattle.controllerTowerPlayers[0].StartTower();
        //Lock every spot on the platform except the middle one
        S_BattlePlatform[] tempAllPlatforms = controllerBattle.controllerTowerPlayers[0].GetTowerPlatforms();
        // Leaves only index 2 open, so the Squarrel card can only go to the middle platform.
        tempAllPlatforms[0].SetPlatformLockedState(true);
        tempAllPlatforms[1].SetPlatformLockedState(true);
        tempAllPlatforms[3].SetPlatformLockedState(true);
        tempAllPlatforms[4].SetPlatformLockedState(true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetDraggableState(false);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(true);
        textConfigPerPhase[2].SetTextConfig(textCenter, generalLocInst);
        //Play the next animation
        anim.Play("Phase_4");
        anim.SetInteger("GuideIndex", 1);
        controllerGrid.OnFirstFillEnd -= OnGridFirstFillEnd;
    }

    public void OnPhaseFourEnd()
    {
        //Activate two tiles for the grid guide
        //Disable old ones
        controllerGrid.SetTileActive(8, 1, false, true);
        controllerGrid.SetTileActive(8, 3, false, true);
        //Enable new two
        controllerGrid.SetTileActive(7, 2, true, true);
        controllerGrid.SetTileActive(8, 2, true, true);
        //Add on done callback to the row 7 column 2
        controllerGrid.SetTileOnClearCallback(7, 2, OnFirstTileSwiped);
    }

    public void OnFirstTileSwiped(object sender, EventArgs args)
    {
        // The board returns to the partly active state the grid had after its first fill.
        controllerGrid.SetAllTileActive(false, true, false, true);
        anim.Play("Phase_5");
        anim.SetInteger("GuideIndex", 0);
    }

    //Wait for board to fill again
    public void OnPhaseFiveEnd()
    {
        anim.Play("Idle");
        // The two second wait runs after the Idle state starts, delaying the quick tips until the
        // clear has played out.
        StartCoroutine(PhaseFiveEnd());
    }

    public IEnumerator PhaseFiveEnd()
    {
        //Wait small period for clear animation to finish
        yield return new WaitForSeconds(2);
        anim.Play("ShowQuickTips");
    }

    public void OnQuickTipsShown()
    {
        anim.SetBool("FingerPop", true);
        // Hooked only once the tips are shown, and unhooked on the first tap, so the tips close
        // once.
        canceller.onClick.AddListener(OnQuickTipsCancel);
    }

    public void OnQuickTipsCancel()
    {
        anim.Play("CloseQuickTips");
        anim.SetBool("FingerPop", false);
        canceller.onClick.RemoveListener(OnQuickTipsCancel);
    }

    public void OnQuickTipsClosed()
    {
        anim.Play("QuickTipsIdle");
        // Phase_6 starts half a second after the quick tips settle.
        StartCoroutine(PhaseSix());
    }

    public IEnumerator PhaseSix()
    {
        //Wait for powerup tutorial
        yield return new WaitForSeconds(.5f);
        anim.Play("Phase_6");
    }

    public void OnPhaseSixEnd()
    {
        // The blackout is created on this first use and hidden again once Squarrel is played.
        SetActiveGridBlackout(true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).OnCardPressed += OnSquarrelCardPressed;
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetDraggableState(true);
        anim.SetBool("FingerPop", true);
    }

    public void OnSquarrelCardPressed(object sender, EventArgs args)
    {
        anim.SetBool("FingerPop", false);
        anim.Play("Phase_7");
        Debug.Log("Squarrel pressed..");
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).OnCardPressed -= OnSquarrelCardPressed;
        controllerTower.OnHeroPlayed += OnSquarrelPlayed;
    }

    public void OnPhaseSevenEnd()
    {
        anim.SetBool("FingerPop", true);
    }

    public void OnSquarrelPlayed(object sender, PlayHeroInfo args)
    {
        anim.Play("Phase_8");
        anim.SetBool("FingerPop", true);
        SetActiveGridBlackout(false);
        textConfigPerPhase[3].SetTextConfig(textCenter, generalLocInst);
        // One-shot: later heroes played by the player do not replay Phase_8.
        controllerTower.OnHeroPlayed -= OnSquarrelPlayed;
    }

    public void OnPhaseEightEnd()
    {
        // Hooked only after Phase_8 ends; OnThirdCancel unhooks it before playing Phase_9.
        canceller.onClick.AddListener(OnThirdCancel);
    }

    public void OnThirdCancel()
    {
        anim.Play("Phase_9");
        canceller.onClick.RemoveListener(OnThirdCancel);
    }

    public void OnPhaseNineMid()
    {
        textConfigPerPhase[4].SetTextConfig(textCenter, generalLocInst);
    }

    public void OnPhaseNineEnd()
    {
        // Hooked only after Phase_9 ends; OnFourthCancel unhooks it before playing Phase_10.
        canceller.onClick.AddListener(OnFourthCancel);
    }

    public void OnFourthCancel()
    {
        anim.Play("Phase_10");
        anim.SetBool("FingerPop", false);
        canceller.onClick.RemoveListener(OnFourthCancel);
    }

    public void OnPhaseTenEnd()
    {
        // All four true flags reopen the whole board, and the card's drag and lock states are
        // reset before the battle starts.
        controllerGrid.SetAllTileActive(true, true, true, true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetDraggableState(true);
        ((C_TowerControl_Player)controllerBattle.controllerTowerPlayers[0].towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).SetCardLockedState(false);
        controllerBattle.OnBattleStarted();
    }
}
