/*
 * Runs a consumable tutorial. During initialization the player's consumable list is set to hold
 * one item. TutorialRoutine finds the consumable-selection pre-battle routine, hooks its start and
 * end events, starts it and makes every battery on both towers immune. The steps then chain:
 * selection ready, card click, ready button, an AI hero with 1 health placed, polling until that
 * hero is gone. After that the real battle starts, with immunity lifted and all consumables set to
 * zero. Text for each phase comes from textConfigPerPhase by index, so the array needs at least
 * four entries.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.SocialPlatforms; 
using UnityEngine.UI;

public class S_Tutorial_Six : S_Tutorial
{
    #region Locals
    C_ConsumableSelection controllerConsumableSelection;
    C_Tower controllerTowerPlayerLeft;
    C_Tower controllerTowerPlayerRight;
    C_Battle controllerBattle;
    C_Grid controllerGrid;
    C_BattleScreenManager battleScreenManager;
    S_ConCard_JollyBomb _jollyBombCard;
    S_Unit _firstAiHero;
    C_TowerControl_AI _towerAi;
    List<ConsumablesInfo> consList;
    ConsumablesInfo tutorialCons = new ConsumablesInfo(ConsumableType.JOLLY_BOMB, 1);
    #endregion

    #region Editor_Fields
    [Header("Tutorial Settings")]
    public TutorialTextConfig[] textConfigPerPhase;
    public HeroId _aiHero = HeroId.HAPPYHORSIE;
    [Header("References")]
    public Animator anim;
    public Button canceller;
    public Button consSelection;
    public Text textCenter;
    public Text aiText;
    public GameObject ooglyFinger;
    public I2.Loc.Localize generalLocInst;
    public I2.Loc.Localize aiLocInst;
    #endregion

    #region Start

    public override IEnumerator InitializeController()
    {
        anim = GetComponent<Animator>();
        // Reads player 0's consumable list from the board data. If the list has entries, only the
        // first one's amount becomes 1. If it is empty, the JOLLY_BOMB entry with amount 1 is
        // added.
        consList = ((C_BattleScreenManager)screenManager).GetGameController<C_Battle>().battleBoardData.players[0].consumableInfos;
        if (consList.Count > 0)
        {
            consList[0].consumableAmount = 1;
        }
        else
        {
            consList.Add(tutorialCons);
        }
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
        Debug.Log("tutorial routine");
        battleScreenManager = (C_BattleScreenManager)screenManager;
        controllerBattle = battleScreenManager.GetGameController<C_Battle>();
        if (controllerBattle == null)
        {
            yield break;
        }

        controllerGrid = battleScreenManager.GetGameController<C_Grid>();
        if (controllerGrid == null)
        {
            yield break;
        }

        controllerTowerPlayerLeft = controllerBattle.controllerTowerPlayers[0];
        controllerTowerPlayerRight = controllerBattle.controllerTowerPlayers[1];

        // Slot 2 is set full for the player and to 0.45 for the AI.
        controllerTowerPlayerLeft.battleBatteries[2].SetNormalizedBatteryValue(1);
        controllerTowerPlayerRight.battleBatteries[2].SetNormalizedBatteryValue(.45f);

        if (controllerTowerPlayerLeft == null || controllerTowerPlayerRight == null)
        {
            yield break;
        }
        _towerAi = (C_TowerControl_AI)controllerTowerPlayerRight.towerControl;
        _towerAi.AiSettings = Resources.Load<SO_AISettings>("Tutorial/SpecificData/Tutorial_6_AISettingsData");

        foreach (PreBattleRoutine pbr in controllerBattle.preBattleRoutines)
        {
            // Exact type comparison, so a subclass of C_ConsumableSelection would not match.
            if(pbr.controller.GetType() == typeof(C_ConsumableSelection))
            {
                controllerConsumableSelection = (C_ConsumableSelection)pbr.controller;
                controllerConsumableSelection.OnControllerStartDone += OnControllerConsumableSelectionInitDone;
                controllerConsumableSelection.OnControllerSelectionEnd += OnConsumableSelectionEnd;
                // The routine is started, not awaited, so the code below runs in the same frame.
                StartCoroutine(pbr.routine);
            }
        }
        SetImmuneBatteries(true);

        controllerTowerPlayerLeft.MainCoreRegenActive = false;
        controllerTowerPlayerRight.MainCoreRegenActive = false;
        yield break;
    }

    private void SetAnimIdle()
    {
        anim.Play("Idle");
    }

    private void SetGridGuideAnim(int index)
    {
        anim.SetInteger("GuideIndex", index);
    }

    public void OnControllerConsumableSelectionInitDone(object sender, EventArgs args)
    {
        textConfigPerPhase[0].SetTextConfig(textCenter, generalLocInst);
        anim.Play("Phase_1");
        anim.SetBool("FingerPop", true);
        consSelection.onClick.AddListener(OnConsCardClicked);
    }

    public void OnPhaseOneEnd()
    {
    }

    public void OnConsCardClicked()
    {
        // The click selects entry 0, the consumable prepared in InitializeController.
        controllerConsumableSelection.consumableSelection.SetCurrentTo(0);
        anim.Play("Phase_2");
    }

    public void OnPhaseTwoMid()
    {
        textConfigPerPhase[1].SetTextConfig(textCenter, generalLocInst);
    }

    public void OnPhaseTwoEnd()
    {
        controllerConsumableSelection.OnReadyButton += SetPhaseThree;
    }

    public void SetPhaseThree(object sender, EventArgs args)
    {
        // An explicit cast, so the selected card must be a S_ConCard_JollyBomb or this throws.
        // OnConsumableSelectionEnd and StartGame both depend on the card stored here.
        _jollyBombCard = (S_ConCard_JollyBomb)controllerConsumableSelection.consumableCard;
        _jollyBombCard.SetIsTutorial(true);
        SetAnimIdle();
        anim.SetBool("FingerPop", false);
        anim.Play("Phase_3"); 
    }

    public void SetPhaseThreeMid()
    {
        controllerGrid.StartGrid();
        // DeactivateTiles turns off every tile once the first fill ends, keeping the board idle
        // until StartGame reactivates it.
        controllerGrid.OnFirstFillEnd += DeactivateTiles;
        textConfigPerPhase[3].SetTextConfig(textCenter, generalLocInst);
        HeroCard ignoreCard = G_FormulaOne.GenerateHeroCard(1, D_AllStaticDatas.GetHeroCardInfo(_aiHero));
        // With health set to 1, one hit removes this hero, which ends the polling in
        // IsAiHeroDestroyed.
        ignoreCard.stats.health = 1;
        _firstAiHero = controllerTowerPlayerRight.PlaceHero(ignoreCard, 2);
        StartCoroutine(IsAiHeroDestroyed());
        textConfigPerPhase[2].SetTextConfig(aiText, aiLocInst);
    }

    private void OnPhaseThreeEnd()
    {
        SetGridGuideAnim(1);
    }

    private void DeactivateTiles(object sender, EventArgs args)
    {
        controllerGrid.SetAllTileActive(false);
    }

    private void StartGame()
    {
        controllerTowerPlayerLeft.StartTower();
        controllerTowerPlayerRight.StartTower();
        SetImmuneBatteries(false);


        controllerGrid.SetAllTileActive();
        // Every consumable is set to zero, and the card is then told its amount changed so it can
        // refresh.
        foreach(ConsumablesInfo cons in consList)
        {
            cons.consumableAmount = 0;
        }
        _jollyBombCard.OnConsumableAmountChanged();
        controllerBattle.SetGameTimeState(true);
        controllerBattle.StartGameTime();
    }

    private void SetImmuneBatteries(bool isTrue)
    {
        foreach (S_BattleBattery battery in controllerTowerPlayerLeft.GetTowerBatteries())
        {
            battery.immune = isTrue;
        }
        foreach (S_BattleBattery battery in controllerTowerPlayerRight.GetTowerBatteries())
        {
            battery.immune = isTrue;
        }
    }

    /// <summary>
    /// Checks once per frame. Unity's overloaded == makes a destroyed object compare equal to null,
    /// so the loop ends when the hero is destroyed.
    /// </summary>
    private IEnumerator IsAiHeroDestroyed()
    {
        while (_firstAiHero != null)
        {
            yield return null;
        }
        SetPhaseFour();
    }

    private void SetPhaseFour()
    {
        anim.Play("Phase_4");
        StartGame();
        controllerBattle.OnBattleStarted();
    }

    private void OnConsumableSelectionEnd(object sender, EventArgs args)
    {
        // Requires SetPhaseThree to have run first; until then _jollyBombCard is null.
        _jollyBombCard.SetCardReady();
    }
    #endregion

    /// <summary>
    /// Counts timeLeft down from 180 once per second and passes the same object to the AI each
    /// tick. After the tick at 0 it drops to -1 and is reset to 180, so each cycle makes 181 ticks.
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
