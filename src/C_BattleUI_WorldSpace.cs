/*
 * Runs the world-space battle canvas: it sizes the canvas to the camera's screen size, shows
 * pooled floating numbers for tower regen, damage and energy deduction, and relays unit events to
 * child controllers. InitializeController must run first; it creates the pools, loads the three
 * popup prefabs, wires any C_HeroHealthBar in gameControllers to the unit events, and initializes
 * each child controller in order. PostInitSetting then runs each child's post-init step in turn.
 * Each spawn method reuses the first idle popup in its pool, or else instantiates a prefab,
 * parents its root under the matching container and adds it to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_BattleUI_WorldSpace : C_GameController {

    #region ///         PRIVATE VARIABLES   ///
    private Vector2 screenSize;
    /// <summary>
    /// Reused for each regen popup's random position instead of allocating a new vector.
    /// </summary>
    private Vector2 regenVisualRNGPosition;

    private Camera mainCamera;
    private RectTransform canvasRect;

    private GameObject regenVisualPrefab;
    private GameObject damageVisualPrefab;
    private GameObject energyDeductVisualPrefab;

    /// <summary>
    /// Pools hold the "Text_RegenCount" child; its parent is the popup root that carries the
    /// RectTransform and Animator.
    /// </summary>
    private List<Text> regenVisualList_TowerLeft;
    private List<Text> regenVisualList_TowerRight;

    /// <summary>
    /// Damage popups count as free by S_ChickenRice.isReady rather than by being inactive like the
    /// other pools.
    /// </summary>
    private List<S_ChickenRice> takeDamageVisualList;
    private List<Text> energyDeductVisualList;
    #endregion

    #region ///         PUBLIC VARIABLES   ///

    /// <summary>
    /// Corners of the rectangle, in canvas units, from which regen popup positions are drawn at
    /// random.
    /// </summary>
    public Vector2 regenVisualTopLeft;
    public Vector2 regenVisualBottomRight;

    /// <summary>
    /// Clamp bounds in canvas units that keep damage popups inside the visible area.
    /// </summary>
    public float takeDamagePosThresholdTop;
    public float takeDamagePosThresholdBottom;
    public float takeDamagePosThresholdLeft;
    public float takeDamagePosThresholdRight;

    /// <summary>
    /// Child controllers, initialized and post-initialized in array order, each waited on before
    /// the next.
    /// </summary>
    public C_GameController[] gameControllers;


    [Header("References")]
    public Text txtPlayerLevel_PlayerLeft;
    public Text txtPlayerLevel_PlayerRight;

    public Transform contTowerLeftRegenVisual;
    public Transform contTowerRightRegenVisual;
    public Transform contTakeDamageVisual;
    public Transform contEnergyDeductVisual;
    #endregion

    public event EventHandler<UnitStateInfo> OnUnitTakeDamage;
    public event EventHandler<UnitStateInfo> OnUnitSpawned;
    public event EventHandler<UnitStateInfo> OnUnitDestroyed;

    public override IEnumerator InitializeController(){
        mainCamera = Camera.main;
        screenSize = mainCamera.GetComponent<C_Camera>().GetScreenSize();
        canvasRect = GetComponent<RectTransform>();
        // The canvas takes the screen size so the viewport-to-canvas conversions below produce
        // canvas units.
        canvasRect.sizeDelta = new Vector2(screenSize.x, screenSize.y);

        regenVisualRNGPosition = new Vector2();

        regenVisualList_TowerLeft = new List<Text>();
        regenVisualList_TowerRight = new List<Text>();

        takeDamageVisualList = new List<S_ChickenRice>();
        energyDeductVisualList = new List<Text>();

        ResourceRequest req = Resources.LoadAsync<GameObject>("Battle/UI/P_RegenVisual");
        yield return req;

        regenVisualPrefab = (req.asset as GameObject);

        req = Resources.LoadAsync<GameObject>("Battle/UI/P_DamageVisual");
        yield return req;

        damageVisualPrefab = (req.asset as GameObject);

        req = Resources.LoadAsync<GameObject>("Battle/UI/P_EnergyDeductVisual");
        yield return req;

        energyDeductVisualPrefab = (req.asset as GameObject);

        foreach (C_GameController controller in gameControllers) {
            // The type test is exact, so only objects whose runtime type is C_HeroHealthBar itself
            // are subscribed to the unit events.
            if (controller.GetType() == typeof(C_HeroHealthBar)) {
                OnUnitTakeDamage += (controller as C_HeroHealthBar).UpdateHeroHealthBar;
                OnUnitSpawned += (controller as C_HeroHealthBar).InitializeHeroHealthBar;
                OnUnitDestroyed += (controller as C_HeroHealthBar).ResetHeroHealthBar;
            }

            // Each child's initialization finishes before the next child starts.
            yield return StartCoroutine(controller.InitializeController());
        }
    }

    public override IEnumerator PostInitSetting(){
        foreach (C_GameController controller in gameControllers) {
            yield return StartCoroutine(controller.PostInitSetting());
        }
    }

    public void Initialize(int playerLeftLevel, int playerRightLevel) {
        txtPlayerLevel_PlayerLeft.text = playerLeftLevel.ToString();
        txtPlayerLevel_PlayerRight.text = playerRightLevel.ToString();
    }

    /// <summary>
    /// Shows or hides a side's level label; tower ids other than 0 and 1 are ignored.
    /// </summary>
    public void SetLevelIndicatorActive(System.Object sender, TowerFlag args) {
        if (args.towerId == 0) {
            txtPlayerLevel_PlayerLeft.gameObject.SetActive(args.value);
        }
        else if (args.towerId == 1) {
            txtPlayerLevel_PlayerRight.gameObject.SetActive(args.value);
        }
    }

    public void SpawnDamageHitVisual(DamageInfo damageInfo) {

        // The first ready popup is reused; StartTakeDamageVisual clears isReady and hands the
        // popup to its ReadyRoutine with a one-second argument.
        foreach (var visual in takeDamageVisualList) {
            if (visual.isReady) {
                StartTakeDamageVisual(visual, damageInfo);
                return;
            }
        }

        // The prefab needs a child named "Text_RegenCount" with an S_ChickenRice; the root is
        // reparented with worldPositionStays false so it keeps its local layout under the
        // container.
        S_ChickenRice t_visual = Instantiate(damageVisualPrefab).transform.FindChild("Text_RegenCount").GetComponent<S_ChickenRice>();
        t_visual.transform.parent.SetParent(contTakeDamageVisual, false);
        takeDamageVisualList.Add(t_visual);
        StartTakeDamageVisual(t_visual, damageInfo);
    }

    public void SpawnEnergyDeductVisual(EnergyDeductInfo edInfo) {

        foreach (var visual in energyDeductVisualList) {
            // A popup counts as free when its Text object is inactive.
            if (!visual.gameObject.activeSelf) {
                StartEnergyDeductVisual(visual, edInfo);
                return;
            }

        }

        Text t_visual = Instantiate(energyDeductVisualPrefab).transform.FindChild("Text_RegenCount").GetComponent<Text>();
        t_visual.transform.parent.SetParent(contEnergyDeductVisual, false);
        energyDeductVisualList.Add(t_visual);
        StartEnergyDeductVisual(t_visual, edInfo);
    }

    public void SpawnRegenNumber(System.Object sender, RegenInfo regenInfo) {

        // Each tower has its own pool and container; a tower id other than 0 or 1 returns without
        // showing anything.
        Transform targetContainer = null;
        if (regenInfo.towerId == 0) {
            targetContainer = contTowerLeftRegenVisual;

            foreach (var visual in regenVisualList_TowerLeft) {
                if (!visual.gameObject.activeSelf) {
                    StartRegenAnim(visual, regenInfo.regenAmount);
                    return;
                }

            }

            Text t_visual = Instantiate(regenVisualPrefab).transform.FindChild("Text_RegenCount").GetComponent<Text>();
            t_visual.transform.parent.SetParent(targetContainer, false);
            regenVisualList_TowerLeft.Add(t_visual);
            StartRegenAnim(t_visual, regenInfo.regenAmount);
        }
        else if (regenInfo.towerId == 1) {
            targetContainer = contTowerRightRegenVisual;

            foreach (var visual in regenVisualList_TowerRight) {
                if (!visual.gameObject.activeSelf) {
                    StartRegenAnim(visual, regenInfo.regenAmount);
                    return;
                }
            }

            Text t_visual = Instantiate(regenVisualPrefab).transform.FindChild("Text_RegenCount").GetComponent<Text>();
            t_visual.transform.parent.SetParent(targetContainer, false);
            regenVisualList_TowerRight.Add(t_visual);
            StartRegenAnim(t_visual, regenInfo.regenAmount);
        }
        else {
            return;
        }        
    }

    public void StartRegenAnim(Text regenVisual, double amount) {
        // The position is drawn between the two corner values on each axis, so a top-left of (-50,
        // 100) and a bottom-right of (50, 0) place the popup with x in [-50, 50] and y in [0,
        // 100].
        regenVisualRNGPosition.x = UnityEngine.Random.Range(regenVisualTopLeft.x, regenVisualBottomRight.x);
        regenVisualRNGPosition.y = UnityEngine.Random.Range(regenVisualTopLeft.y, regenVisualBottomRight.y);

        regenVisual.transform.parent.GetComponent<RectTransform>().anchoredPosition = regenVisualRNGPosition;
        regenVisual.transform.parent.GetComponent<Animator>().SetTrigger("MoveUp");
        // Convert.ToInt16 rounds half to even, so 2.5 shows "+2" and 3.5 shows "+4"; amounts
        // beyond the Int16 range throw an OverflowException.
        regenVisual.text = "+" + Convert.ToInt16(amount).ToString();
    }

    public void StartTakeDamageVisual(S_ChickenRice chickenRice, DamageInfo damageInfo) {
        // Activating the popup and clearing isReady take it out of the free pool until its
        // ReadyRoutine runs.
        chickenRice.gameObject.SetActive(true);

        chickenRice.isReady = false;
        StartCoroutine(chickenRice.ReadyRoutine(1f));
        Text visual = chickenRice.GetComponent<Text>();
        //Convert world space position of target tower to screen space
        Vector2 t_angryPos = mainCamera.WorldToViewportPoint(damageInfo.towerObj.transform.position);
        //Convert screen space position to canvas space
        Vector2 t_damageUICanvasPos = new Vector2(
            t_angryPos.x * canvasRect.sizeDelta.x - (canvasRect.sizeDelta.x * 0.5f),
            t_angryPos.y * canvasRect.sizeDelta.y - (canvasRect.sizeDelta.y * 0.5f)
            );

        // The viewport point is 0 to 1 across the screen, so it is scaled by canvas size and
        // shifted to the canvas centre; with a width of 1920, viewport x 0.75 gives 0.75 × 1920 −
        // 960 = 480, which is then clamped between the left and right thresholds.
        if (t_damageUICanvasPos.x > takeDamagePosThresholdRight) {
            t_damageUICanvasPos.x = takeDamagePosThresholdRight;
        }
        else if (t_damageUICanvasPos.x < takeDamagePosThresholdLeft) {
            t_damageUICanvasPos.x = takeDamagePosThresholdLeft;
        }

        if (t_damageUICanvasPos.y < takeDamagePosThresholdBottom) {
            t_damageUICanvasPos.y = takeDamagePosThresholdBottom;
        }
        else if (t_damageUICanvasPos.y > takeDamagePosThresholdTop) {
            t_damageUICanvasPos.y = takeDamagePosThresholdTop;
        }

        visual.transform.parent.GetComponent<RectTransform>().anchoredPosition = t_damageUICanvasPos;
        visual.transform.parent.GetComponent<Animator>().SetTrigger("MoveUpLonger");
        // The colour is picked from the signed damage before its sign is dropped below.
        visual.color = visual.GetComponent<S_ChickenRice>().GetColorByDamageValue(damageInfo.damage);
        double t_damage = damageInfo.damage;
        // Negative damage is shown as its magnitude.
        if (t_damage < 0) {
            t_damage = t_damage * -1;
        }

        // The critical marker is only set for non-zero damage, so for zero damage a reused popup
        // keeps whatever marker state it had.
        if (t_damage > 0 && chickenRice.objectCriticalHitDisplay != null) {
            chickenRice.objectCriticalHitDisplay.SetActive(damageInfo.isCritical);
        }

        // Convert.ToInt32 rounds half to even, so 12.5 shows "12".
        visual.text = Convert.ToInt32(t_damage).ToString();
    }

    public void StartEnergyDeductVisual(Text instance, EnergyDeductInfo edInfo) {
        instance.gameObject.SetActive(true);
        // The popup root must have children named "Img_EnergyIcon" and "Text_RegenCount_Default";
        // both are switched on along with the text.
        instance.transform.parent.FindChild("Img_EnergyIcon").gameObject.SetActive(true);
        instance.transform.parent.FindChild("Text_RegenCount_Default").gameObject.SetActive(true);

        //Convert world space position of target unit to screen space
        Vector2 endPos = mainCamera.WorldToViewportPoint(edInfo.pos);
        //Convert screen space position to canvas space
        Vector2 UICanvasPos = new Vector2(
            endPos.x * canvasRect.sizeDelta.x - (canvasRect.sizeDelta.x * 0.5f),
            endPos.y * canvasRect.sizeDelta.y - (canvasRect.sizeDelta.y * 0.5f) + 100
            );

        // The position uses the same viewport-to-canvas mapping as the damage popup, raised by 100
        // canvas units and not clamped.
        instance.transform.parent.GetComponent<RectTransform>().anchoredPosition = UICanvasPos;
        instance.transform.parent.GetComponent<Animator>().SetTrigger("EnergyDeduct");
        // The count is rounded half to even by Convert.ToInt16, which throws outside the Int16
        // range.
        instance.text = Convert.ToInt16(edInfo.count).ToString();
    }

    /// <summary>
    /// This component becomes the sender, and args.towerObj is cast to S_Unit, so the call requires
    /// that object to be a unit.
    /// </summary>
    public void UnitTakeDamage(DamageInfo args) {
        if (OnUnitTakeDamage != null)
            OnUnitTakeDamage(this, new UnitStateInfo((S_Unit)args.towerObj));
    }

    /// <summary>
    /// Unlike UnitTakeDamage, the spawn and destroy relays pass on the original sender.
    /// </summary>
    public void UnitSpawned(System.Object sender, UnitStateInfo args) {
        if (OnUnitSpawned != null) {
            OnUnitSpawned(sender, args);
        }
    }

    public void UnitDestroyed(System.Object sender, UnitStateInfo args) {
        if (OnUnitDestroyed != null) {
            OnUnitDestroyed(sender, args);
        }
    }
}
