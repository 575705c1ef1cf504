/*
 * Runs the pre-battle consumable picker. InitializeController registers ConsumableSelectionRoutine
 * with C_Battle's pre-battle routines, then loads the selection panel hidden under the player's
 * tower controller and hooks up its ready button; controllerPlayer and consumableInfos must be set
 * before that. When it runs, the routine shows the panel and waits for OnConsumableSelectionReady.
 * It syncs with the opponent through MatchmakingManager when networked and adds cards and objects
 * for both sides' choices. It then flies the chosen card into its slot with MoveSelectedToSlot,
 * raises OnControllerSelectionEnd and marks the network match as started.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class C_ConsumableSelection : C_GameController {

    #region ///     PRIVATE VARIABLES   ///
    Animator _instanceAnim;
    Button _readyButton;
    #endregion
    [HideInInspector]
    public bool controllerReady;
    [HideInInspector]
    public S_ConsumableSelection consumableSelection;

    [Header("Selection Settings")]
    public float movementSpeed;		//How fast item moves to target position
    public float momentumSpeed;
    [HideInInspector]
    public S_ConsumableCard consumableCard;
    [HideInInspector]
    public C_TowerControl_Player controllerPlayer;
    [HideInInspector]
    public List<ConsumablesInfo> consumableInfos;

    public event EventHandler OnControllerStartDone;
    public event EventHandler OnReadyButton;
    public event EventHandler OnControllerSelectionEnd;

    public override IEnumerator InitializeController(){
        C_Battle controllerBattle = screenManager.GetGameController<C_Battle>();

        // Calling an iterator method only creates it; the routine body, which reads
        // consumableSelection, runs only when C_Battle starts it.
        controllerBattle.preBattleRoutines.Add(new PreBattleRoutine() {
            controller = this,
            routine = ConsumableSelectionRoutine()
        });

        ResourceRequest req = Resources.LoadAsync<GameObject>("Battle/UI/P_ConsumableSelection");
        yield return req;

        GameObject instance = Instantiate(req.asset) as GameObject;
        instance.transform.SetParent(controllerPlayer.gameObject.transform, false);
        // The panel stays hidden until the selection routine activates it.
        instance.SetActive(false);
        consumableSelection = instance.GetComponent<S_ConsumableSelection>();
        consumableSelection.controllerConsumableSelection = this;
        _instanceAnim = instance.GetComponent<Animator>();
        _readyButton = consumableSelection.readyButton;

        consumableSelection.InitializeSelections(consumableInfos);
        
        consumableSelection.readyButton.onClick.AddListener(OnConsumableSelectionReady);
    }

    public override IEnumerator PostInitSetting(){
        yield break;
    }

    public IEnumerator ConsumableSelectionRoutine() {

        // Stays NO_CONSUMABLE unless a valid frame is chosen; this value is still reported to the
        // opponent below.
        ConsumableType chosenType = ConsumableType.NO_CONSUMABLE;

        controllerReady = false;
        consumableSelection.gameObject.SetActive(true);

        // Polls once per frame until the ready button handler sets controllerReady.
        while (!controllerReady) {
            yield return null;
        }

        MatchmakingManager matchmakingManager = MatchmakingManager.instance;

        // Short-circuit evaluation means ReportReady is only called when both network objects
        // exist, and its result decides whether to wait for the opponent.
        if (NetworkBattleController.instance != null && matchmakingManager != null && matchmakingManager.ReportReady()) {
            yield return StartCoroutine(matchmakingManager.IEnWaitOtherReady());
        }

        // A selection counts only if a frame is selected, its type is not NO_CONSUMABLE, and it
        // has info with an amount above zero; the same test gates the card fly-in below.
        if (consumableSelection.currentSelectedFrame != null
            && consumableSelection.currentSelectedFrame.conType != ConsumableType.NO_CONSUMABLE
            && consumableSelection.currentSelectedFrame.consumableInfo != null
            && consumableSelection.currentSelectedFrame.consumableInfo.consumableAmount > 0)
        {
            chosenType = consumableSelection.currentSelectedFrame.conType;
            Debug.Log("Choosen type: " + chosenType);
            yield return StartCoroutine(screenManager.GetGameController<C_Battle>().AddConsumableCard(chosenType));
            yield return StartCoroutine(screenManager.GetGameController<C_Battle>().AddConsumableObject(chosenType));
        }

        // The opponent's card and object are added for whatever type otherChoosenType holds,
        // without the validity test used for the local choice.
        if (PhotonNetwork.connectionState == ConnectionState.Connected && matchmakingManager != null) {
            matchmakingManager.ReportChoosenConsumable(chosenType);

            yield return StartCoroutine(matchmakingManager.IEnAddOtherConsumable());

            yield return StartCoroutine(screenManager.GetGameController<C_Battle>().AddConsumableCard(matchmakingManager.otherChoosenType));
            yield return StartCoroutine(screenManager.GetGameController<C_Battle>().AddConsumableObject(matchmakingManager.otherChoosenType));
        }

        _instanceAnim.enabled = true;
        _instanceAnim.Play("End");

        if (consumableSelection.currentSelectedFrame != null
            && consumableSelection.currentSelectedFrame.conType != ConsumableType.NO_CONSUMABLE
            && consumableSelection.currentSelectedFrame.consumableInfo != null
            && consumableSelection.currentSelectedFrame.consumableInfo.consumableAmount > 0) {

            // The card is spawned at the selected frame's world position and reparented with
            // worldPositionStays true, so it starts where the frame is before moving to its slot.
            consumableCard = Instantiate(
                screenManager.GetGameController<C_Battle>().GetConsumableCardPrefab(chosenType),
                consumableSelection.currentSelectedFrame.transform.position,
                Quaternion.identity) 
                .GetComponent<S_ConsumableCard>();

            consumableCard.transform.SetParent(controllerPlayer.transformConsCard, true);
            consumableCard.Initialize(controllerPlayer.towerId, controllerPlayer);
            consumableCard.InitCard(consumableSelection.currentSelectedFrame.consumableInfo);

            yield return StartCoroutine(MoveSelectedToSlot(consumableCard.GetComponent<RectTransform>()));

            consumableCard.SetCardState(true);
            consumableCard.CardFirstReady();
        }

        if (OnControllerSelectionEnd != null) {
            OnControllerSelectionEnd(this, null);
        }

        if (NetworkBattleController.instance != null) {
            NetworkBattleController.instance.matchStart = true;
        }
    }

    public void OnConsumableSelectionStartAnimDone() {
        if (OnControllerStartDone != null) {
            OnControllerStartDone(this, null);
        }
    }

    public void OnConsumableSelectionReady() {
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_FoundMatch);
        }
        controllerReady = true;
        // Disabling the button makes the ready signal one-shot.
        _readyButton.interactable = false;
    }

    //Coroutine for moving card when tapping to go to target position
    public IEnumerator MoveSelectedToSlot(RectTransform item) {
        Vector2 originTransform = item.anchoredPosition;
        Vector2 originScale = item.transform.localScale;
        Vector2 targetTransform = Vector2.zero;
        Vector2  targetScale = Vector2.one;
        float factor = 0;
        float momentum = 0;
        while (factor < 1) {
            // Momentum grows every frame, so the card accelerates; with movementSpeed 2,
            // momentumSpeed 1 and 0.02-second frames, factor goes 0.04, then 0.10, then 0.18. If
            // both speeds are zero, factor never reaches 1 and the loop never ends.
            factor += Time.deltaTime * movementSpeed + momentum;
            momentum += Time.deltaTime * momentumSpeed;
            item.anchoredPosition = Vector2.Lerp(originTransform, targetTransform, factor);
            item.transform.localScale = Vector2.Lerp(originScale, targetScale, factor);
            yield return null;
        }
        // Vector2.Lerp clamps t to [0, 1], so these lines leave the card exactly at the slot
        // origin at full scale.
        item.anchoredPosition = Vector2.Lerp(originTransform, targetTransform, 1f);
        item.transform.localScale = Vector2.Lerp(originScale, targetScale, 1f);

        // Fired only after the card has reached its slot.
        if (OnReadyButton != null) {
            OnReadyButton(this, null);
        }
    }
}
