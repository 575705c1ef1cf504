/*
 * Keeps a battery's health in a BatteryState and reports every change through events that the
 * indicator and other listeners subscribe to. Initialize must run first: it binds the tower, hooks
 * the optional indicator, fills the battery to max and finds the two core objects. Damage, direct
 * and normalized sets, increments and network syncs all write through the Value setter and then
 * raise OnBatteryValueChanged. At zero, BatteryDestroyed flies a core icon to a screen-space
 * counter chosen by towerId, disables the collider, notifies listeners and shakes the camera.
 */
using System;
using Framework.Common.Event;
using UnityEngine;

public class S_BattleBattery : S_TowerObject
{
    public event EventHandler<BatteryState> OnBatteryValueChanged;
    public event EventHandler<DamageInfo> OnBatteryTakeDamage;
    public event EventHandler OnBatteryDestroyed;
    public bool immune;
    public int batteryId;
    public UnitBattleRole unitRole;
    public BatteryRank batteryRank;

    [SerializeField] private BatteryState _batteryState;

    [SerializeField] private bool isLeft;
    private GameObject _batteryIndicator;
    private GameObject leftCore;
    private GameObject rightCore;
    
    /// <summary>
    /// Added to the battery's world position before projecting it to the screen, to place the core
    /// where it first appears.
    /// </summary>
    private Vector3 coreOffset = new Vector2(-0.868f, -0.5909998f);
    private Vector2 initialLocation = new Vector3(6.1f, 2.1f);
    private Vector2 leftTargetLocation = new Vector2(-3.7f, -4.2f);
    private Vector2 rightTargetLocation = new Vector2(4.2f, -4.2f);
    private Vector3 zeroVector = new Vector3(0,0,0);

    private float _batteryMaxHealth;

    private bool destroyed = false;

    public bool BatteryFull => _batteryState.NormalizedValue == 1;
    public bool BatteryActive => _batteryState.NormalizedValue > 0;
    public float BatteryMaxHealth => _batteryMaxHealth;

    /// <summary>
    /// Exactly the negation of BatteryActive, since one tests &lt;= 0 and the other &gt; 0.
    /// </summary>
    public bool BatteryStateDestroyed => _batteryState.NormalizedValue <= 0;

    private void BatteryDestroyed()
    {
        GameObject thisCore = null;
        Vector2 targetLocation= new Vector2();

        // towerId 0 uses the right core and the right counter, and 1 uses the left ones.
        if ( towerId == 0)
        {
            thisCore = rightCore;
            targetLocation = controllerTower.controllerBattle.BattleUI_ScreenSpace.contCoreCount_PlayerRight.transform.position;
        }

        else if (towerId == 1)
        {
            thisCore = leftCore;
            targetLocation = controllerTower.controllerBattle.BattleUI_ScreenSpace.contCoreCount_PlayerLeft.transform.position;
        }

        // Any other towerId leaves thisCore null, so the collider, the event, the camera shake and
        // the vibration are all skipped too.
        if (thisCore == null)
            return;
                
        thisCore.SetActive(true);
        thisCore.transform.localScale = zeroVector;
        // Converted to screen coordinates because the core lives on a canvas and its target is
        // taken from the screen-space battle UI.
        thisCore.transform.position = Camera.main.WorldToScreenPoint(transform.position + coreOffset);

        // append chains the two 0.3 s scale steps, a pop to 1.2 and back to 1, while the 1 s move
        // and the shrink to zero are added with insert; when the move completes the core is hidden
        // and the panel event is raised.
        LTSeq seq = LeanTween.sequence(true);
        seq.append(LeanTween.scale(thisCore, new Vector3(1.2f,1.2f,0), 0.3f));
        seq.append(LeanTween.scale(thisCore, new Vector3(1f,1f,0), 0.3f));
        
        seq.insert(LeanTween.move(thisCore, targetLocation, 1)
            .setOnComplete(() =>
            {
                thisCore.SetActive(false);
                EventDispatcher.TriggerEvent("PanelEvent.CoreFlyingAnimationEnd");
            }));
        seq.insert(LeanTween.scale(thisCore, zeroVector, 1f));

        GetComponent<BoxCollider2D>().enabled = false;
        // Skipped if Initialize got no indicator, since _batteryIndicator stays null.
        if (_batteryIndicator != null)
            _batteryIndicator.GetComponent<S_BatteryIndicator>().OnBatteryDestroyed();

        if (OnBatteryDestroyed != null)
        {
            OnBatteryDestroyed(this , null);
        }

        Camera.main.GetComponent<C_Camera>().ShakeCamera(0.015f, 0.5f);
        if (C_GameManager.Instance.VibrationActive)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Each call adds the indicator handlers again, so a second call would make them run twice per
    /// change.
    /// </summary>
    public void Initialize(C_Tower controllerTower, S_BatteryIndicator indicator, float valueMin, float valueMax)
    {
        towerObjectType = TowerObjectType.BATTERY;

        towerId = controllerTower.towerId;
        this.controllerTower = controllerTower;

        if (indicator != null)
        {
            _batteryIndicator = indicator.gameObject;

            OnBatteryValueChanged += indicator.SetBatteryValue;
            OnBatteryTakeDamage += indicator.UpdateBatteryAlphaColor;
        }

        _batteryState = new BatteryState(valueMin, valueMax);

        _batteryMaxHealth = valueMax;

        // Raises the change event once at full health, so a hooked indicator starts with every bar
        // lit.
        SetBatteryValue(valueMax);
        
        // Both cores are found by path under the battle controller and kept hidden until a
        // destruction shows one.
        leftCore = controllerTower.controllerBattle.transform.FindChild("BatteryCoreCanvas/LeftCore").gameObject;
        rightCore = controllerTower.controllerBattle.transform.FindChild("BatteryCoreCanvas/RightCore").gameObject;
        leftCore.SetActive(false);
        rightCore.SetActive(false);
    }

    public void SetBatteryValue(double value)
    {
        _batteryState.Value = value;

        if (OnBatteryValueChanged != null)
        {
            OnBatteryValueChanged(this, _batteryState);
        }
    }

    public void SetNormalizedBatteryValue(double normalizedValue)
    {
        // Scales by maxValue, so 0.5 with a maxValue of 200 sets Value to 100.
        _batteryState.Value = normalizedValue * _batteryState.maxValue;

        if (OnBatteryValueChanged != null)
        {
            OnBatteryValueChanged(this, _batteryState);
        }
    }

    public void IncrementBatteryValue(double value)
    {
        _batteryState.Value += value;

        if (OnBatteryValueChanged != null)
        {
            OnBatteryValueChanged(this, _batteryState);
        }
    }

    public void TakeDamage(double damage, bool isCritical = false)
    {
        // A destroyed battery takes no more hits, so two hits in one step count one core.
        if (immune || BatteryStateDestroyed)
            return;

        // Kept so that an online hit can be rolled back below.
        double lastHealth = _batteryState.Value;

        IncrementBatteryValue(damage * -1f);

        if (damage != 0 && OnBatteryTakeDamage != null)
        {
            // Invoked only when a handler, such as the indicator, has subscribed.
            OnBatteryTakeDamage(this, new DamageInfo(damage, this, isCritical));
        }

        // Online, on a battery with isLeft false, a hit that would empty it is undone: health
        // returns to lastHealth (another change event), the check below sees it above zero, and
        // the battery is only destroyed later by SyncBatteryValue. For example, 10 health and 15
        // damage drops the value to zero or below and then back to 10. Offline, or on the left
        // battery, it is destroyed at once.
        if (PhotonNetwork.connectionState == ConnectionState.Connected &&
            !isLeft && 
            _batteryState.Value <= 0 && 
            !destroyed)
        {
            SetBatteryValue(lastHealth);
        }

        if (_batteryState.Value <= 0)
        {
            BatteryDestroyed();
        }
    }

    public void DestroySelf()
    {

        if (immune)
            return;

        // Subtracting the current value brings it to zero; unlike TakeDamage there is no check for
        // an already empty battery, so a repeat call runs BatteryDestroyed again.
        IncrementBatteryValue(_batteryState.Value * -1f);

        if (_batteryState.Value <= 0)
        {
           BatteryDestroyed();
        }
    }

    public void SyncBatteryValue(double _value)
    {
        // A battery already at exactly zero ignores further syncs, so it is not destroyed twice.
        if (_batteryState.Value == 0)
            return;

        SetBatteryValue(_value);

        if (_batteryState.Value <= 0)
        {
            // Set first so that TakeDamage stops rolling back lethal hits on this battery.
            destroyed = true;
            BatteryDestroyed();
        }
    }

    public double GetBatteryValue()
    {
        return _batteryState.Value;
    }
}
