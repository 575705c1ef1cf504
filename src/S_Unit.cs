/*
 * The base hero unit on a tower platform, holding stats, a first-in-first-out queue of normal
 * bullets, a capped special ammo count, stun state and timed stats modifiers. InitializeUnit must
 * run first, since it fetches the Animator and creates the bullet list and modifier container. A
 * newly queued bullet calls Shoot through OnBulletAdded whenever CanShoot holds; subclasses clear
 * shootReady in Shoot and set it again in OnShootEnd. With full ammo, ActivateSpecial zeroes it,
 * tells the tower and plays the special for the platform's role, while a stun keeps disabled set
 * until its coroutine ends and restarts shooting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TowerControlType = ControlPanelType;

public class S_Unit : S_TowerObject
{
    [Header("Hero Stats (View Only)")]
    [SerializeField]
    protected int _level;

    /// <summary>
    /// Health divided by max health, kept in step by SetHealth and passed to the Animator.
    /// </summary>
    [SerializeField]
    private double _normalizedHealth;
    [SerializeField]
    private double _health;
    [SerializeField]
    protected double _maxHealth;
    [SerializeField]
    protected double _damage;
    [SerializeField]
    protected double _speed;

    [SerializeField]
    protected float _lastFire;
    /// <summary>
    /// Time.time at which the current stun ends; StunUnit uses it to decide whether a new stun
    /// lasts longer.
    /// </summary>
    [SerializeField]
    protected float recoverTime;
    [SerializeField]
    protected GameObject stunInst;
    [SerializeField]
    protected bool shootReady;
    [SerializeField]
    protected bool doingSpecial = false;
    [SerializeField]
    protected bool disabled = false;
    [SerializeField]
    protected bool immune = false;
    

    /// <summary>
    /// Prevents a second StatsModRoutine from starting while one is already ticking.
    /// </summary>
    private bool statsModRoutineActive = false;

    [SerializeField]
    private SpecialBulletState _specialBulletState;
    private int _healthStateIndex;

    /// <summary>
    /// Starts at 5, but InitSpecialBulletAmmoMax replaces it from static data for the hero type and
    /// level.
    /// </summary>
    private int specialAmmoMax = 5;

    List<BulletInfo> _bulletList;

    public bool Immune
    {
        get { return immune; }
    }

    public bool SpecialReady
    {
        // Needs the count to equal the cap exactly; clamping in AddSpecialBullet and
        // SetSpecialBullet keeps it from going above.
        get { return _specialBulletState.count == specialAmmoMax && !doingSpecial && !disabled; }
    }

    public int SpecialCount
    {
        get { return _specialBulletState.count; }
    }

    public bool ShotCooldownDone
    {
        // True while fewer than _speed seconds have passed since _lastFire, e.g. _lastFire 10 and
        // _speed 2 give true before time 12 and false after.
        get { return _lastFire + _speed > Time.time; }
    }

    public bool CanShoot
    {
        get
        {
			// Ignores the fire time, so shooting waits only on bullets, shootReady and stun.
			return HasBullet && shootReady && !disabled;
        }
    }

    public bool HasBullet
    {
        get { return _bulletList.Count > 0; }
    }

    public double Health
    {
        get { return _health; }
    }

    public bool HealthFull
    {
        // Exact double equality, so health a fraction below max does not count as full.
        get { return _health == _maxHealth; }
    }

    public double MaxHealth
    {
        get { return _maxHealth; }
    }

    protected void SetHealth(double value)
    {
        _health = value;
        // With _maxHealth 0 the double division yields infinity or NaN instead of throwing.
        _normalizedHealth = _health / _maxHealth;
        OnHealthValueChanged();
    }

    public event System.EventHandler<SpecialBulletState> OnUnitGainSpecialAmmo;

    public event System.EventHandler<DamageInfo> OnUnitTakeDamage;

    [Header("Hero Generic Settings")]
    public HeroId heroId;
    public HeroType heroType;

    public Transform transShotSpawn;

    public Vector3 positionOffset;

    public S_BattlePlatform unitPlatform;

    public System.Action<S_Unit> OnBulletBuffHit;

    public C_Tower ControllerTower
    {
        get { return controllerTower; }
    }

    [HideInInspector]
    public StatsModifierContainer statsModContainer;

    protected Animator anim;

    protected Vector3 attackDirection;

    public GameObject objectSpecialReadyUnitBubble;

    protected BulletInfo currentBulletInfo;

    protected IEnumerator stunRoutine;

    public HeroCard GetHeroCardFromCurrent()
    {
        return new HeroCard(heroId, heroType, 0, _level, new HeroStats() { damage = _damage, health = _health, maxHealth = _maxHealth, speed = _speed });
    }

    protected virtual void Awake()
    {
        // Marks the object as a unit so projectiles that switch on towerObjectType treat it as
        // one.
        towerObjectType = TowerObjectType.UNIT;
    }

    protected virtual void PreShootInit(BulletInfo currentBullet)
    {
        if(OnBulletBuffHit != null)
        {
            OnBulletBuffHit(this);
        }

        controllerTower.OnHeroDoNormalShoot(this, currentBullet);
    }

    protected virtual void PreSpecialInit()
    {
        // Ammo is zeroed, raising OnUnitGainSpecialAmmo, before the tower is told a special
        // started.
        SetSpecialBullet(0);

        controllerTower.OnHeroActivateSpecial(this);
    }

    public virtual void ActivateHero()
    {

    }

    /// <summary>
    /// Negative damage heals and skips the damage-taken modifier; positive damage is cut by that
    /// fraction, e.g. 100 with modifier 0.2 becomes 80. Immune units ignore both.
    /// </summary>
    public virtual void TakeDamage(double damage, bool isCritical = false)
    {
        if (immune)
        {
            return;
        }

        double damageSum = 0;

        if (damage < 0)
        {
            damageSum = damage;
        }
        else
        {
            damageSum = damage - (statsModContainer.DamageTakenModValue * damage);
        }

        SetHealth(_health - damageSum);

        // Clamps overhealing and reports only the health actually gained, e.g. health 90, max 100,
        // damage -20: health becomes 110, damageSum becomes (100 - 90) × -1 = -10, and health is
        // set back to 100.
        if (_health > _maxHealth)
        {
            damageSum = (_maxHealth - (_health + damageSum)) * -1;
            SetHealth(_maxHealth);
        }

        // Changes smaller than one point in either direction raise no damage event.
        if(damageSum <= -1 || damageSum >= 1)
        {
            OnUnitTakeDamage(this, new DamageInfo(damageSum, this, isCritical));
        }

        // The critical sound plays only for real damage, never for heals.
        if(damageSum > 0 && isCritical)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Damage_Critical);
        }

        //See if unit need to die here
        if (_health <= 0)
        {
            OnUnitDestroyed();
        }
    }

    public virtual void Shoot()
    {
    }

    public virtual void ActivateAttackSpecial()
    {
        Debug.Log("Attack Special Activated");
    }

    public virtual void ActivateSupportSpecial()
    {
        Debug.Log("Support Special Activated");
    }

    public void InitializeUnit(C_Tower controllerTower, HeroCard unitInfo, S_BattlePlatform platform)
    {
        // Fetched before SetHealth below, since SetHealth calls OnHealthValueChanged, which reads
        // anim; a null card leaves the serialized stats unchanged.
        anim = GetComponent<Animator>();

        //Update by card levels
        if(unitInfo != null)
        {
            _level = unitInfo.level;
            _maxHealth = unitInfo.stats.maxHealth;
            SetHealth(unitInfo.stats.health);
            _damage = unitInfo.stats.damage;
            _speed = unitInfo.stats.speed;

            heroType = unitInfo.type;
            heroId = unitInfo.heroId;
        }

        if(platform != null)
        {
            unitPlatform = platform;

            var spr = transform.FindChild("HeroSprite").GetComponent<SpriteRenderer>();

            // Raises draw order by 1 plus the platform id, so units on higher platform ids draw
            // above, e.g. base order 10 on platform 2 becomes 13; a child named HeroSprite is
            // required.
            spr.sortingOrder = spr.sortingOrder + (1 + unitPlatform.platformId);
        }

        if (controllerTower != null)
        {
            towerId = controllerTower.towerId;
            controlType = controllerTower.controlType;
            this.controllerTower = controllerTower;

            // The heroes multiply their x scale and velocities by this facing.
            attackDirection = controllerTower.direction;
        }

        // Runs after the card stats are applied, because the cap depends on heroType and _level.
        InitSpecialBulletAmmoMax();

        disabled = false;
        // Recreating the list drops any bullets queued before a re-initialization.
        _bulletList = new List<BulletInfo>();
        statsModContainer = new StatsModifierContainer();
        _specialBulletState.count = 0;
        _healthStateIndex = 0;

        SpecificInitializeUnit();
    }

    public virtual void SpecificInitializeUnit()
    {

    }

    public void SyncHealth(double _value)
    {
        SetHealth(_value);
    }

    public void AddBullet(BulletInfo bullet, bool isPlayer = true)
    {
        // Passing isPlayer false skips the network send and only queues the bullet locally.
        if(PhotonNetwork.connected && isPlayer)
        {
            NetworkBattleController.instance.AddBulletForUnit(unitPlatform.platformId, bullet.chargeCount);
        }

        _bulletList.Add(bullet);
        // May start a shot at once if the unit can shoot.
        OnBulletAdded();
    }

    public void AddSpecialBullet(BulletInfo bullet)
    {
        // chargeCount may be negative; the result is clamped to 0..specialAmmoMax, e.g. cap 5,
        // count 4, charge 3 gives 5.
        _specialBulletState.count += bullet.chargeCount;

        //Cap the specialbulletstate
        if(_specialBulletState.count < 0)
        {
            _specialBulletState.count = 0;
        }
        else if(_specialBulletState.count > specialAmmoMax)
        {
            _specialBulletState.count = specialAmmoMax;
        }

        if (OnUnitGainSpecialAmmo != null)
        {
            OnUnitGainSpecialAmmo(this, _specialBulletState);
        }
    }

    public void RemoveBullet(BulletInfo bullet)
    {
        if (_bulletList.Contains(bullet))
        {
            _bulletList.Remove(bullet);
        }
    }

    public void SetSpecialBullet(int count)
    {
        _specialBulletState.count = count;

        //Cap the specialbulletstate
        if (_specialBulletState.count < 0)
        {
            _specialBulletState.count = 0;
        }
        else if (_specialBulletState.count > specialAmmoMax)
        {
            _specialBulletState.count = specialAmmoMax;
        }

        if (OnUnitGainSpecialAmmo != null)
        {
            OnUnitGainSpecialAmmo(this, _specialBulletState);
        }
    }

    /// <summary>
    /// Oldest bullet first; returns null on an empty queue, and with false the bullet stays queued.
    /// </summary>
    public BulletInfo FetchFirstBullet(bool removeBulletAfterFetch)
    {
        if (HasBullet)
        {
            if(removeBulletAfterFetch)
            {
                BulletInfo bullet = _bulletList[0];
                _bulletList.RemoveAt(0);

                return bullet;
            }
            else
            {
                return _bulletList[0];
            }
        }

        return null;
    }

    IEnumerator StunRoutine(bool showStunVisual, float duration)
    {
        // Spawns the visual at most once and parents it to the unit; a stun without a visual
        // removes any visual left from an earlier stun.
        if (showStunVisual)
        {
            if (stunInst == null)
            {
                stunInst = Instantiate(controllerTower.stunPrefab, transform.position, Quaternion.identity) as GameObject;
                stunInst.transform.SetParent(transform);
            }
        }
        else
        {
            if (stunInst != null)
            {
                Destroy(stunInst);
                stunInst = null;
            }
        }

        anim.SetBool("Stunned", true);

        yield return new WaitForSeconds(duration);

        if (showStunVisual)
        {
            Destroy(stunInst);
            stunInst = null;
        }

        anim.SetBool("Stunned", false);
        // When the stun ends, the shot and special flags are reset so the unit starts shooting
        // again from scratch.
        disabled = false;
        doingSpecial = false;
        shootReady = true;

        if (CanShoot)
        {
            Shoot();
        }
    }

    public void StunUnit(bool showStunVisual, float duration)
    {
        // A stun on an already stunned unit only counts if it ends later, and then it restarts
        // with its full duration; e.g. stunned until 12, a stun at 10 lasting 1 s (ending 11) is
        // ignored, while one lasting 3 s (ending 13) replaces it.
        float _time = Time.time + duration;

        if(!disabled)
        {
            disabled = true;

            stunRoutine = StunRoutine(showStunVisual, duration);
            StartCoroutine(stunRoutine);

            recoverTime = _time;
        }
        else
        {
            if (_time > recoverTime)
            {
                StopCoroutine(stunRoutine);

                stunRoutine = StunRoutine(showStunVisual, duration);
                StartCoroutine(stunRoutine);

                recoverTime = _time;
            }
            else
            {
                return;
            }
        }

        // Reached only when a stun started or was extended.
        OnUnitStunned();
    }

    public void SetUnitImmunity(bool value)
    {
        immune = value;
    }

    public void UpdateShotCooldown()
    {
        _lastFire = Time.time;
    }

    void InitSpecialBulletAmmoMax()
    {
		specialAmmoMax = D_AllStaticDatas.UnitSpecialGainRate (heroType, _level);
        // Copied into the state so ammo listeners receive the cap along with the count.
        _specialBulletState.specialMaxAmmo = specialAmmoMax;
    }

    public void ResetSpecialAmmo()
    {
        // Adding the negative of the current count brings it to 0 through the same clamp and
        // event.
        AddSpecialBullet(new BulletInfo(_specialBulletState.count * -1));
    }

    public void ActivateSpecial(bool isPlayer = true)
    {
        // The network message goes out before the readiness check, so it is sent even when the
        // special is not ready.
        if(PhotonNetwork.connected && isPlayer)
        {
            NetworkBattleController.instance.ActiveSpecialForOther(unitPlatform.platformId);
        }

        if (SpecialReady)
        {
            if(objectSpecialReadyUnitBubble != null)
            {
                objectSpecialReadyUnitBubble.SetActive(false);
            }
                
            PreSpecialInit();

            // The platform role picks the special; for any other role none plays, though ammo is
            // still zeroed and doingSpecial is set.
            if (unitPlatform.platformRole == UnitBattleRole.ATTACK)
            {
                ActivateAttackSpecial();
            }
            else if (unitPlatform.platformRole == UnitBattleRole.SUPPORT)
            {
                ActivateSupportSpecial();
            }

            doingSpecial = true;

            unitPlatform.DeactivateSpecialReadyVisual();
        }
    }

    IEnumerator StatsModRoutine()
    {
        statsModRoutineActive = true;
        // Ticks the modifiers by deltaTime once per frame until none remain; AddStatsModifier
        // starts it again when needed.
        while (statsModContainer.ModCount > 0)
        {
            yield return null;
            statsModContainer.UpdateStatsModList(Time.deltaTime);
        }
        statsModRoutineActive = false;
    }

    public void AddStatsModifier(StatsModifier sm)
    {
        statsModContainer.AddStatsModifier(sm);

        if (!statsModRoutineActive)
        {
            StartCoroutine(StatsModRoutine());
        }
    }
    
    public virtual void OnUnitDestroyed()
    {
        // Frees the platform before the tower handles the loss.
        unitPlatform.OnUnitLeavePlatform();
        controllerTower.OnUnitDestroyed(this);
    }

    public virtual void OnShootEnd(int shotId)
    {

    }

    public virtual void OnBulletAdded()
    {
        if (CanShoot)
        {
            Shoot();
        }
    }

    public virtual void OnPlatformPressed()
    {
        // Only a player-controlled tower reacts to a press.
        if(controlType == TowerControlType.PLAYER)
        {
            ActivateSpecial();
        }
    }

    public virtual void OnHealthValueChanged()
    {
        // Skips setting the parameter until the Animator is initialized.
        if(anim.isInitialized)
        {
            anim.SetFloat("NormalizedHealth", (float)_normalizedHealth);
        }
    }

    public virtual void OnUnitStunned()
    {

    }
}
