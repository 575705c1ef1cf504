/*
 * Runs one side of a battle: it builds the side's battery indicators and control panel, places and
 * removes hero units on its platforms, hands bullets to them and reacts when batteries or units
 * are destroyed. Calls must come in order: InitializeTowerSettings supplies towerId, controlType,
 * playerName and playerLevel; InitializeController loads settings and batteries and creates
 * unitList; PostInitSetting builds the control panel, score and platforms; and StartTower launches
 * main core regeneration. Regeneration scales with _normalCoresLeft, which OnBatteryDestroyed
 * lowers, and stops once _mainCore is cleared. Opponent queries go through
 * controllerBattle.GetOpponentTower, so both towers rely on the same C_Battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Framework.Common.Event;

/// <summary>
/// Tower controller
/// </summary>
public class C_Tower : C_GameController
{
    /// <summary>
    /// Set in PostInitSetting when the board data carries the disablespecial tag; while true,
    /// OnHeroDoNormalShoot grants no special bullets.
    /// </summary>
    private bool disableSpecial;
    /// <summary>
    /// Gate for the regen coroutine: InitializeController switches it on, and MainCoreRegenActive
    /// can pause ticks without ending the coroutine.
    /// </summary>
    private bool _mainCoreRegen = false;
    /// <summary>
    /// Counts NORMAL batteries still standing: incremented per battery in InitializeController,
    /// decremented in OnBatteryDestroyed, and used as the multiplier for main core regen per tick.
    /// </summary>
    private int _normalCoresLeft = 0;

    /// <summary>
    /// The MAIN battery, or null before initialization and after it is destroyed; null ends
    /// MainCoreRegen at its next tick.
    /// </summary>
    private S_BattleBattery _mainCore;
    private GameObject _platformPrefab = null;
    /// <summary>
    /// Created in PostInitSetting, so GetPlayerCoreGain, GetPlayerBattleScore and
    /// IncrementPlayerCoreGain need that step to have run.
    /// </summary>
    private PlayerBattleScore _playerBattleScore = null;
    /// <summary>
    /// A single RegenInfo reused on every regen tick; only regenAmount changes after
    /// initialization, so listeners that keep it see later values.
    /// </summary>
    private RegenInfo regenInfo = null;

    /// <summary>
    /// Loaded in InitializeController; StartTower reads the regen interval and amount from it, and
    /// OnHeroDoNormalShoot reads the overtime multiplier.
    /// </summary>
    private SO_TowerSettings _towerSettings;

    public string playerName = string.Empty;
    public int playerLevel = 0;
    public int towerId = 0;
    public ControlPanelType controlType = ControlPanelType.NONE;
    public C_TowerControl towerControl;
    public bool overtime = false;

    [HideInInspector] public GameObject consumableInstance = null;

    [Header("Prefabs")]
    public GameObject heroDeathPrefab;
    public GameObject stunPrefab;
    public GameObject heroBeamPrefab;

    [Header("References")]
    public Transform wallSpawnPoint;
    /// <summary>
    /// Links between neighbouring batteries; OnBatteryDestroyed hides the links touching the
    /// destroyed battery, so link k sits between batteries k and k+1.
    /// </summary>
    public GameObject[] battleBatteryLinks = null;
    public S_BattlePlatform[] battlePlatforms = null;
    /// <summary>
    /// Order matters: the battery at index i gets indicator prefab i from the five-slot arrays in
    /// InitializeController, where slot 2 holds the main indicator.
    /// </summary>
    public S_BattleBattery[] battleBatteries = null;
    public C_Battle controllerBattle;
    public Vector3 direction;

    //Common runtime Information
    public List<S_Unit> unitList = null;

    /// <summary>
    /// Raised by PlaceHero after any previous unit on the platform is removed and before the new
    /// unit is instantiated.
    /// </summary>
    public event EventHandler<PlayHeroInfo> OnHeroPlayed;
    /// <summary>
    /// Raised at the end of PlaceHero, even while the unit is still hidden behind its beam effect.
    /// </summary>
    public event EventHandler<UnitStateInfo> OnHeroSpawned;
    /// <summary>
    /// Raised by OnUnitDestroyed after the unit's GameObject has been queued for destruction.
    /// </summary>
    public event EventHandler<UnitStateInfo> OnHeroDestroyed;

    /// <summary>
    /// Are all of the platforms occupied and holding a unit
    /// </summary>
    public bool PlatformsFull
    {
        get
        {
            foreach (S_BattlePlatform platform in battlePlatforms)
            {
                // A platform counts as unfilled if it is still marked available or holds no unit,
                // so an empty platform array yields true.
                if(platform.PlatformAvailable == true || platform.UnitExists == false)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Is there a available unit in the field
    /// </summary>
    public bool HasUnit
    {
        get
        {
            // Requires InitializeController to have created unitList.
            return unitList.Count > 0;
        }
    }

    /// <summary>
    /// Get or set whether the main core regenerates
    /// </summary>
    public bool MainCoreRegenActive
    {
        get { return _mainCoreRegen; }
        set { _mainCoreRegen = value; }
    }

    /// <summary>
    /// Check if the main core is available
    /// </summary>
    public bool HasMainCore
    {
        get
        {
            if (_mainCore == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Get the current player core gain
    /// </summary>
    /// <returns></returns>
    public int GetPlayerCoreGain()
    {
        return _playerBattleScore.coreGain;
    }

    public PlayerBattleScore GetPlayerBattleScore()
    {
        return _playerBattleScore;
    }

    /// <summary>
    /// Time interval core regen which is gain from the free core
    /// </summary>
    /// <param name="intervalTime"></param>
    /// <param name="regenPerTick"></param>
    /// <returns></returns>
    IEnumerator MainCoreRegen(float intervalTime, double regenPerTick)
    {
        // Loops every intervalTime seconds until the main core is gone; with regenPerTick 2.5 and
        // 3 normal cores left, a tick adds 7.5, and with none left nothing is added.
        while(true)
        {
            yield return new WaitForSeconds(intervalTime);

            // Checked after the wait, so a main core lost during the interval ends the coroutine
            // instead of being incremented.
            if (_mainCore == null)
            {
                yield break;
            }
            // Skips the tick but keeps looping when regen is switched off, no normal cores remain
            // or the core is already full.
            if (_mainCoreRegen == true && _normalCoresLeft > 0 && _mainCore.BatteryFull == false)
            {
                regenInfo.regenAmount = (regenPerTick * _normalCoresLeft);
                _mainCore.IncrementBatteryValue(regenInfo.regenAmount);
                // The shared regenInfo carries this tower's id and the amount to the battle
                // controller.
                controllerBattle.OnTowerRegen(regenInfo);
            }
        }
    }

    /// <summary>
    /// For asynchronous instantiation
    /// </summary>
    /// <returns></returns>
    public override IEnumerator InitializeController()
    {
        //========INITIALIZE DETAILS========
        _towerSettings = Resources.Load<SO_TowerSettings>("21_ScriptableObjects/00_Global/TowerSettings");
        // Overwrites any stunPrefab assigned in the inspector.
        stunPrefab = Resources.Load<GameObject>("Battle/Tower/Generic/P_M_Generic_Stunned");

        //========INITIALIZE COMMON==========
        unitList = new List<S_Unit>();

        // controllerBattle must be set here before PostInitSetting, PlaceHero and the opponent
        // queries use it.
        controllerBattle = screenManager.GetGameController<C_Battle>();

        ResourceRequest req = null;

        // Only tower ids 0 and 1 get a beam prefab loaded; any other id leaves heroBeamPrefab as
        // assigned in the inspector.
        if (towerId == 0)
        {
            req = Resources.LoadAsync<GameObject>("Battle/Tower/Platform/P_HeroBeam_Blue");
        }
        else if (towerId == 1)
        {
            req = Resources.LoadAsync<GameObject>("Battle/Tower/Platform/P_HeroBeam_Red");
        }

        if (req != null)
        {
            yield return req;
            heroBeamPrefab = (GameObject)req.asset;
        }
        //========INITIALIZE BATTERIES==========
        _normalCoresLeft = 0;
        _mainCore = null;

        // Five slots indexed by battery position: slots 0, 1, 3 and 4 take normal indicators and
        // slot 2 the main one, each loaded with its own awaited request.
        GameObject[] battleBatteryPrefabBlue = new GameObject[5];
        GameObject[] battleBatteryPrefabRed = new GameObject[5];

        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Blue_RookUp");
        yield return req;
        battleBatteryPrefabBlue[0] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Blue_BishopUp");
        yield return req;
        battleBatteryPrefabBlue[1] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Blue_BishopDown");
        yield return req;
        battleBatteryPrefabBlue[3] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Blue_RookDown");
        yield return req;
        battleBatteryPrefabBlue[4] = (GameObject)req.asset;

        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Red_RookUp");
        yield return req;
        battleBatteryPrefabRed[0] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Red_BishopUp");
        yield return req;
        battleBatteryPrefabRed[1] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Red_BishopDown");
        yield return req;
        battleBatteryPrefabRed[3] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_Red_RookDown");
        yield return req;
        battleBatteryPrefabRed[4] = (GameObject)req.asset;

        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_MainRed");
        yield return req;
        battleBatteryPrefabRed[2] = (GameObject)req.asset;
        req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/BatteryIndicator/P_BatteryIndicator_MainBlue");
        yield return req;
        battleBatteryPrefabBlue[2] = (GameObject)req.asset;

        float batteryMinValue = 0f;
        float batteryNormalMaxValue = G_FormulaOne.GetNormalBatteryHealth(playerLevel);
        float batteryMainMaxValue = G_FormulaOne.GetMainBatteryHealth(playerLevel);
        S_BatteryIndicator indicator = null;
        // Only tower ids 0 and 1 set up batteries; with any other id no battery is initialized and
        // _mainCore stays null.
        for (int i = 0; i < battleBatteries.Length; i++)
        {
            S_BattleBattery battleBattery = battleBatteries[i];
            if (towerId == 0)
            {
                if (battleBattery.batteryRank == BatteryRank.NORMAL)
                {
                    indicator = Instantiate(battleBatteryPrefabBlue[i], battleBattery.transform.position, battleBattery.transform.rotation).GetComponent<S_BatteryIndicator>();
                    // Each NORMAL battery adds one to the count that scales main core regen.
                    _normalCoresLeft++;
                }
                else if (battleBattery.batteryRank == BatteryRank.MAIN)
                {
                    indicator = Instantiate(battleBatteryPrefabBlue[i], battleBattery.transform.position, battleBattery.transform.rotation).GetComponent<S_BatteryIndicator>();
                }
                // Waits one frame after instantiating before parenting the indicator and
                // initializing the battery.
                yield return null;
                indicator.transform.SetParent(battleBattery.transform);

                if(battleBattery.batteryRank == BatteryRank.MAIN)
                {
                    // Main and normal batteries get different maximum health, both derived from
                    // playerLevel, with a minimum of 0.
                    battleBattery.Initialize(this, indicator, batteryMinValue, batteryMainMaxValue);
                }
                else if (battleBattery.batteryRank == BatteryRank.NORMAL)
                {
                    battleBattery.Initialize(this, indicator, batteryMinValue, batteryNormalMaxValue);
                }
                // Destruction feeds back into this tower's core count and links, while damage is
                // reported straight to the battle controller.
                battleBattery.OnBatteryDestroyed += OnBatteryDestroyed;
                battleBattery.OnBatteryTakeDamage += controllerBattle.OnTowerObjectTakeDamage;
                if (battleBattery.batteryRank == BatteryRank.MAIN)
                {
                    // If more than one battery is MAIN, the last one in the array becomes the
                    // regen target.
                    _mainCore = battleBattery;
                }
            }
            else if (towerId == 1)
            {
                // Same setup as tower 0, using the red prefab set.
                if (battleBattery.batteryRank == BatteryRank.NORMAL)
                {
                    indicator = Instantiate(battleBatteryPrefabRed[i], battleBattery.transform.position, battleBattery.transform.rotation).GetComponent<S_BatteryIndicator>();
                    _normalCoresLeft++;
                }
                else if (battleBattery.batteryRank == BatteryRank.MAIN)
                {
                    indicator = Instantiate(battleBatteryPrefabRed[i], battleBattery.transform.position, battleBattery.transform.rotation).GetComponent<S_BatteryIndicator>();
                }
                yield return null;
                indicator.transform.SetParent(battleBattery.transform);

                if (battleBattery.batteryRank == BatteryRank.MAIN)
                {
                    battleBattery.Initialize(this, indicator, batteryMinValue, batteryMainMaxValue);
                }
                else if (battleBattery.batteryRank == BatteryRank.NORMAL)
                {
                    battleBattery.Initialize(this, indicator, batteryMinValue, batteryNormalMaxValue);
                }
                battleBattery.OnBatteryDestroyed += OnBatteryDestroyed;
                battleBattery.OnBatteryTakeDamage += controllerBattle.OnTowerObjectTakeDamage;
                if (battleBattery.batteryRank == BatteryRank.MAIN)
                {
                    _mainCore = battleBattery;
                }
            }
        }

        //========INITIALIZE CONTROL CORE ========
        regenInfo = new RegenInfo();
        // The tower id is stamped once; later ticks only change regenAmount.
        regenInfo.towerId = towerId;
        // Regen is enabled here, but no ticks happen until StartTower launches the coroutine.
        MainCoreRegenActive = true;
    }

    /// <summary>
    /// For synchronous instantiation
    /// </summary>
    /// <returns></returns>
    public override IEnumerator PostInitSetting()
    {
        //========SETUP CONTROLLER OBJECTS========
        ResourceRequest req = null;
        // Stays null for ControlPanelType.NONE, and later code checks for that before using it.
        towerControl = null;

        switch (controlType)
        {
            case ControlPanelType.PLAYER:
                req = Resources.LoadAsync<GameObject>("Battle/Tower/P_TowerController_Player");
                yield return req;

                GameObject towerControllerPrefab = (GameObject)req.asset;

                towerControl = Instantiate(towerControllerPrefab).GetComponent<C_TowerControl>();

                yield return null;
                towerControl.InitializeTowerControl(this);
                towerControl.transform.SetParent(transform);

                // Player control gets the deck and player data of the board entry at index
                // towerId, so towerId must index battleBoardData.players.
                towerControl.deck = controllerBattle.battleBoardData.players[towerId].playerDeck;
                // Waits for the player control's own initialization to finish before the score and
                // platforms are set up.
                yield return StartCoroutine(((C_TowerControl_Player)towerControl).InitializePlayerControl(
                    controllerBattle.battleBoardData.players[towerId]));
                break;

            case ControlPanelType.AI:
                req = Resources.LoadAsync<GameObject>("Battle/Tower/P_TowerController_AI");
                yield return req;

                GameObject towerControllerAiPrefab = (GameObject)req.asset;

                towerControl = Instantiate(towerControllerAiPrefab).GetComponent<C_TowerControl>();

                yield return null;
                towerControl.InitializeTowerControl(this);
                towerControl.transform.SetParent(transform);
                // The AI control is given the player battle settings and AI settings of the same
                // board entry.
                yield return StartCoroutine(((C_TowerControl_AI)towerControl).InitializeAIControl(
                    controllerBattle.battleBoardData.players[towerId].playerBattleSettings,
                    controllerBattle.battleBoardData.players[towerId].aiSettings));
                break;

            case ControlPanelType.NONE:
                Debug.Log("Tower " + towerId + " do not have a control panel");
                break;
        }

        _playerBattleScore = new PlayerBattleScore();
        // playerName must already have been supplied by InitializeTowerSettings.
        _playerBattleScore.playerName = playerName;

        // Each platform learns its index and the tower id; only player-controlled towers hand
        // platforms the player control, and other towers pass null.
        for (int i = 0; i < battlePlatforms.Length; i++)
        {
            if (controlType == ControlPanelType.PLAYER)
            {
                battlePlatforms[i].Initialize(i, towerId, this, (C_TowerControl_Player)towerControl);
            }
            else
            {
                battlePlatforms[i].Initialize(i, towerId, this, null);
            }
        }

        if (controllerBattle.battleBoardData.ContainsTag("disablespecial"))
        {
            disableSpecial = true;
        }
    }

    /// <summary>
    /// Used to pass information and initialize Tower
    /// </summary>
    /// <param name="platformPrefab"></param>
    public void InitializeTowerAssets(GameObject platformPrefab)
    {
        _platformPrefab = platformPrefab;
    }

    /// <summary>
    /// Used to pass information and initialize Tower
    /// </summary>
    public void InitializeTowerSettings(int towerId, ControlPanelType controlType, string playerName, int playerLevel)
    {
        // Must run before InitializeController, which reads towerId and playerLevel, and before
        // PostInitSetting, which switches on controlType.
        this.controlType = controlType;
        this.towerId = towerId;
        this.playerName = playerName;
        this.playerLevel = playerLevel;
    }

    /// <summary>
    /// Set up the grid listeners
    /// </summary>
    /// <param name="controllerGrid"></param>
    public void InitializeGridLink(C_Grid controllerGrid)
    {
        // The cast leaves control null when towerControl is null, as for a NONE tower, and then no
        // grid events are hooked up.
        C_TowerControl_Player control = (C_TowerControl_Player)towerControl;
        if(control != null)
        {
            controllerGrid.OnTileSwiped += control.OnTileSwiped;
            controllerGrid.OnPowerTileSwiped += control.OnPowerTileSwiped;
            controllerGrid.OnTilesCleared += control.OnTilesCleared;
            controllerGrid.OnTileSwapEnd += control.OnTileSwapEnd;
            controllerGrid.OnFillDone += control.OnFillDone;
        }
    }

    /// <summary>
    /// Start the _mainCore gain from the free core and enable the player control
    /// </summary>
    public void StartTower()
    {
        // Uses settings loaded in InitializeController; each call starts another regen coroutine.
        StartCoroutine(MainCoreRegen(_towerSettings.mainCoreRegenIntervalTime, _towerSettings.mainCoreRegenPerTick));

        if (towerControl != null)
        {
            towerControl.StartTowerControl();
        }
    }

    /// <summary>
    /// Increment the player energy core gain
    /// </summary>
    /// <param name="value"></param>
    public void IncrementPlayerCoreGain(int value)
    {
        // Adds the value as given, so a negative value lowers the gain.
        _playerBattleScore.coreGain += value;
    }

    /// <summary>
    /// Set all battery platforms selection height and particles animation
    /// </summary>
    /// <param name="value"></param>
    public void SetPlatformSelections(bool value, HeroType? platformTargetColor = null)
    {
        // With a colour, each platform gets it as the selection target; without one, the
        // platform's single-argument overload is used.
        if (platformTargetColor.HasValue)
        {
            foreach (S_BattlePlatform platform in battlePlatforms)
            {
                platform.SetPlatformSelectionActive(value, platformTargetColor.Value);
            }
        }
        else
        {
            foreach (S_BattlePlatform platform in battlePlatforms)
            {
                platform.SetPlatformSelectionActive(value);
            }
        }
    }

    /// <summary>
    /// Check if a platform Id is available
    /// </summary>
    /// <param name="platformId"></param>
    public bool CheckPlatformAvailable(int platformId)
    {
        // A platform accepts a hero only when it is flagged available and empty; an out-of-range
        // id throws from the array index.
        return battlePlatforms[platformId].PlatformAvailable && battlePlatforms[platformId].UnitExists == false;
    }

    /// <summary>
    /// Remove the unit on the current platform Id
    /// </summary>
    public void RemoveHero(int platformId)
    {
        // The unit is read before the platform forgets it; unitList is updated, the platform is
        // told the unit left, and the GameObject is destroyed at the end of the frame.
        S_Unit unit = battlePlatforms[platformId].Unit;
        OnUnitRemoved(unit);
        battlePlatforms[platformId].OnUnitLeavePlatform();
        Destroy(unit.gameObject);
    }

    /// <summary>
    /// Place a Unit from its card towards a specific platform
    /// </summary>
    /// <param name="heroCard"></param>
    public S_Unit PlaceHero(HeroCard heroCard, int platformId, bool showEnergyDeductVisual = false, bool showBeamEffect = true, Action<S_TowerObject> OnPlaceEnd = null, bool isPlayer = true, bool playSound = true)
    {
        // Only placements with isPlayer true are forwarded to the network controller, and only
        // while Photon is connected; the rest stay local.
        if (PhotonNetwork.connected && isPlayer)
        {
            NetworkBattleController.instance.PlaceHero(heroCard, platformId);
        }
        // An occupied platform is cleared first, so placing on it replaces the current hero.
        if (battlePlatforms[platformId].UnitExists)
        {
            RemoveHero(platformId);
            OnUnitReplaced(battlePlatforms[platformId].Unit);
        }
        if (OnHeroPlayed != null)
        {
            OnHeroPlayed(this, new PlayHeroInfo(heroCard, platformId));
        }

        if (playSound && Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Hero_Spawn);
        }

        GameObject unitPrefab = controllerBattle.GetUnitPrefab(heroCard.heroId);
        // The prefab's local scale is captured and restored after parenting, because SetParent
        // keeps the world scale by default and would otherwise change the unit's local scale under
        // a scaled platform.
        Vector3 originalScale = unitPrefab.transform.localScale;
        S_Unit unit = Instantiate(unitPrefab, battlePlatforms[platformId].transform.position, Quaternion.identity).GetComponent<S_Unit>();
        unit.transform.SetParent(battlePlatforms[platformId].transform);
        // positionOffset is applied in the platform's local space after parenting.
        unit.transform.localPosition += unit.positionOffset;
        unit.transform.localScale = originalScale;
        unitList.Add(unit);
        unit.InitializeUnit(this, heroCard, battlePlatforms[platformId]);
        // The unit stays immune until OnHeroBeamEnd activates it.
        unit.SetUnitImmunity(true);

        battlePlatforms[platformId].InitPlatform(unit);
        unit.OnUnitTakeDamage += controllerBattle.OnTowerObjectTakeDamage;

        // With the beam, the unit is hidden, and OnHeroBeamEnd and OnPlaceEnd run when the beam's
        // OnBeamEnd fires; without the beam, both run immediately.
        if (showBeamEffect)
        {
            if (heroBeamPrefab != null)
            {
                unit.gameObject.SetActive(false);
                S_HeroBeam heroBeam = Instantiate(heroBeamPrefab, battlePlatforms[platformId].transform.position, Quaternion.identity).GetComponent<S_HeroBeam>();
                heroBeam.Initialize(unit, new Vector3(0, 0.55f, 0));
                heroBeam.OnBeamEnd += OnHeroBeamEnd;
                heroBeam.OnBeamEnd += OnPlaceEnd;
            }
        }
        else
        {
            OnHeroBeamEnd(unit);
            if (OnPlaceEnd != null)
            {
                OnPlaceEnd(unit);
            }
        }

        if (OnHeroSpawned != null)
        {
            OnHeroSpawned(this, new UnitStateInfo(unit));
        }
        return unit;
    }

    /// <summary>
    /// Place a consumable at a given position
    /// </summary>
    /// <param name="consumableType"></param>
    public S_Consumable PlaceConsumable(ConsumableType consumableType, Vector3 position)
    {
        GameObject itemPrefab = controllerBattle.GetConsumableObjectPrefab(consumableType);
        S_Consumable battleItem = Instantiate(itemPrefab, position, Quaternion.identity).GetComponent<S_Consumable>();

        battleItem.Initialize(this);
        // The item gets this tower's id and a back reference after Initialize.
        battleItem.towerId = towerId;
        battleItem.controllerTower = this;

        return battleItem;
    }

    /// <summary>
    /// Gives one unit a new BulletInfo of chargeCount and returns it, so the caller holds the same
    /// instance the unit received.
    /// </summary>
    public BulletInfo DistributeBulletToHero(S_Unit unit, int chargeCount)
    {
        BulletInfo bulletInfo = new BulletInfo(chargeCount);
        unit.AddBullet(bulletInfo, true);
        return bulletInfo;
    }

    /// <summary>
    /// Give energy to all hero on tower belong to that color
    /// </summary>
    /// <param name="type"></param>
    /// <param name="chargeCount"></param>
    public void DistributeBullets(HeroType type, int chargeCount)
    {
        // One BulletInfo instance is passed to every unit of the given type; an empty unitList
        // makes this a no-op.
        BulletInfo bulletInfo = new BulletInfo(chargeCount);

        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].heroType == type)
            {
                unitList[i].AddBullet(bulletInfo, true);
            }
        }
    }

    /// <summary>
    /// Give specials to all hero on tower belong to that color
    /// </summary>
    /// <param name="type"></param>
    /// <param name="chargeCount"></param>
    public void DistributeSpecialBullets(HeroType type, int chargeCount)
    {
        // Like DistributeBullets, one instance goes to every unit of exactly that hero type, here
        // as a special bullet.
        BulletInfo bulletInfo = new BulletInfo(chargeCount);

        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].heroType == type)
            {
                unitList[i].AddSpecialBullet(bulletInfo);
            }
        }
    }

    /// <summary>
    /// Get all the units on this tower
    /// </summary>
    /// <returns></returns>
    public S_Unit[] GetTowerUnits()
    {
        // Returns a new array, so callers cannot add or remove entries in unitList, though the
        // units themselves are shared.
        S_Unit[] unitCopy = new S_Unit[unitList.Count];
        for (int i = 0; i < unitList.Count; i++)
        {
            unitCopy[i] = unitList[i];
        }
        return unitCopy;
    }

    /// <summary>
    /// Get the unit exactly on the platform given
    /// </summary>
    /// <param name="platformId"></param>
    /// <returns></returns>
    public S_Unit GetTowerUnitAtPlatform(int platformId)
    {
        return battlePlatforms[platformId].Unit;
    }

    /// <summary>
    /// Get all the opponent's units
    /// </summary>
    /// <returns></returns>
    public S_Unit[] GetOpponentTowerUnits()
    {
        // Asks the battle controller for the other tower, so both towers must be known to it.
        return controllerBattle.GetOpponentTower(towerId).GetTowerUnits();
    }

    /// <summary>
    /// Get the unit exactly on the platform given
    /// </summary>
    /// <param name="platformId"></param>
    /// <returns></returns>
    public S_Unit GetOpponentTowerUnitAtPlatform(int platformId)
    {
        return controllerBattle.GetOpponentTower(towerId).GetTowerUnitAtPlatform(platformId);
    }

    /// <summary>
    /// Get the current set of Unit HeroTypes in the tower
    /// </summary>
    /// <returns></returns>
    public HashSet<HeroType> GetTowerUnitTypes()
    {
        // Each hero type present appears once, however many units share it.
        HashSet<HeroType> currentHeroTypes = new HashSet<HeroType>();
        for (int i = 0; i < unitList.Count; i++)
        {
            if (!currentHeroTypes.Contains(unitList[i].heroType))
            {
                currentHeroTypes.Add(unitList[i].heroType);
            }
        }
        return currentHeroTypes;
    }

    /// <summary>
    /// Get all the batteries in the tower
    /// </summary>
    /// <returns></returns>
    public S_BattleBattery[] GetTowerBatteries()
    {
        // A new array, as in GetTowerUnits, holding the same battery references.
        S_BattleBattery[] copy = new S_BattleBattery[battleBatteries.Length];
        for (int i = 0; i < battleBatteries.Length; i++)
        {
            copy[i] = battleBatteries[i];
        }
        return copy;
    }

    /// <summary>
    /// Get the battery on the battery Id given
    /// </summary>
    /// <param name="batteryId"></param>
    /// <returns></returns>
    public S_BattleBattery GetTowerBattery(int batteryId)
    {
        return battleBatteries[batteryId];
    }

    /// <summary>
    /// Get all of the opponent's battleries
    /// </summary>
    /// <returns></returns>
    public S_BattleBattery[] GetOpponentTowerBatteries()
    {
        return controllerBattle.GetOpponentTower(towerId).GetTowerBatteries();
    }

    /// <summary>
    /// Get the battery on the battery Id given
    /// </summary>
    /// <param name="batteryId"></param>
    /// <returns></returns>
    public S_BattleBattery GetOpponentTowerBattery(int batteryId)
    {
        return controllerBattle.GetOpponentTower(towerId).GetTowerBattery(batteryId);
    }

    /// <summary>
    /// Get all the platforms in the tower
    /// </summary>
    /// <returns></returns>
    public S_BattlePlatform[] GetTowerPlatforms()
    {
        S_BattlePlatform[] copy = new S_BattlePlatform[battlePlatforms.Length];
        for (int i = 0; i < battlePlatforms.Length; i++)
        {
            copy[i] = battlePlatforms[i];
        }
        return copy;
    }

    /// <summary>
    /// Get the platform on the platform Id given
    /// </summary>
    /// <param name="platformId"></param>
    /// <returns></returns>
    public S_BattlePlatform GetTowerPlatform(int platformId)
    {
        return battlePlatforms[platformId];
    }

    /// <summary>
    /// Get all of the opponent's platforms
    /// </summary>
    /// <returns></returns>
    public S_BattlePlatform[] GetOpponentTowerPlatforms()
    {
        return controllerBattle.GetOpponentTower(towerId).GetTowerPlatforms();
    }

    /// <summary>
    /// Get the platform on the platform Id given
    /// </summary>
    /// <param name="platformId"></param>
    /// <returns></returns>
    public S_BattlePlatform GetOpponentTowerPlatform(int platformId)
    {
        return controllerBattle.GetOpponentTower(towerId).GetTowerPlatform(platformId);
    }

    /// <summary>
    /// Retrieve the closest battle platform compared to a distance given
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public S_BattlePlatform GetClosestPlatform(Vector3 pos)
    {
        S_BattlePlatform closestPlatform = null;
        // Null when there are no platforms; the strict comparison keeps the earlier platform on a
        // tie, so two platforms both 3 units away return the lower index.
        float distance = 0;
        if (battlePlatforms != null && battlePlatforms.Length > 0)
        {
            closestPlatform = battlePlatforms[0];
            distance = Vector3.Distance(closestPlatform.transform.position, pos);
            if (battlePlatforms.Length > 1)
            {
                for (int i = 1; i < battlePlatforms.Length; i++)
                {
                    float tempDistance = Vector3.Distance(battlePlatforms[i].transform.position, pos);
                    if (tempDistance < distance)
                    {
                        closestPlatform = battlePlatforms[i];
                        distance = tempDistance;
                    }
                }
            }
        }
        return closestPlatform;
    }

    /// <summary>
    /// Upon the beam effect ending, activate the hero
    /// </summary>
    /// <param name="instance"></param>
    public void OnHeroBeamEnd(S_TowerObject instance)
    {
        // Also used as the beam's OnBeamEnd handler, so it takes the base S_TowerObject and casts
        // it; it undoes the hiding and immunity set in PlaceHero.
        S_Unit unit = (S_Unit)instance;
        if (unit != null)
        {
            unit.ActivateHero();
            unit.SetUnitImmunity(false);
            unit.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handler wired to every battery in InitializeController; the sender is the battery that fell.
    /// </summary>
    public void OnBatteryDestroyed(object sender, EventArgs args)
    {
        EventDispatcher.TriggerEvent("PhoneEvent.Vibrate");
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tower_Destroy);
        }
        S_BattleBattery instance = (S_BattleBattery)sender;
        // Losing the main core ends regeneration; losing a normal core lowers regen per tick, so
        // going from 3 cores to 2 cuts it by a third.
        if (instance.batteryRank == BatteryRank.MAIN)
        {
            Debug.Log("Tower " + towerId + " lost Main Core");
            _mainCore = null;
        }
        else if (instance.batteryRank == BatteryRank.NORMAL)
        {
            _normalCoresLeft--;
        }
        // Battery k hides links k-1 and k where they exist: battery 2 hides links 1 and 2, while
        // end batteries 0 and 4 hide one link each.
        if (instance.batteryId == 0)
        {
            battleBatteryLinks[0].SetActive(false);
        }
        else if (instance.batteryId == 1)
        {
            battleBatteryLinks[0].SetActive(false);
            battleBatteryLinks[1].SetActive(false);
        }
        else if (instance.batteryId == 2)
        {
            battleBatteryLinks[1].SetActive(false);
            battleBatteryLinks[2].SetActive(false);
        }
        else if (instance.batteryId == 3)
        {
            battleBatteryLinks[2].SetActive(false);
            battleBatteryLinks[3].SetActive(false);
        }
        else if (instance.batteryId == 4)
        {
            battleBatteryLinks[3].SetActive(false);
        }
        // Each destruction is reported as a count of 1 for this tower and battery id.
        controllerBattle.OnCoreDestroyed(towerId, instance.batteryId, 1);
    }

    /// <summary>
    /// Unit has been removed from platform
    /// </summary>
    /// <param name="unit"></param>
    public void OnUnitRemoved(S_Unit unit)
    {
        // List.Remove returns false and leaves the list unchanged for a unit that is not in it.
        if (unitList.Count > 0)
        {
            unitList.Remove(unit);
        }
    }

    /// <summary>
    /// Unit has been replaced
    /// </summary>
    /// <param name="unit"></param>
    public void OnUnitReplaced(S_Unit unit)
    {
    }

    /// <summary>
    /// Unit has been destroyed
    /// </summary>
    /// <param name="unit"></param>
    public void OnUnitDestroyed(S_Unit unit)
    {
        // Does nothing when the list is empty, so a destroy arriving after the last unit was
        // removed is ignored.
        if (unitList.Count > 0)
        {
            OnUnitRemoved(unit);

            // Destroy takes effect at the end of the frame, so the unit's position is still
            // readable for the death effect spawned next.
            Destroy(unit.gameObject);
            GameObject heroDeathObject = Instantiate(heroDeathPrefab, unit.transform.position, Quaternion.identity);
            // The death effect is removed after 2 seconds.
            Destroy(heroDeathObject, 2);
            if (OnHeroDestroyed != null)
            {
                OnHeroDestroyed(this, new UnitStateInfo(unit));
            }
        }
    }

    public void OnOvertimeInit()
    {
        // Overtime changes special bullet gain in OnHeroDoNormalShoot and is passed on to the
        // control panel if there is one.
        overtime = true;
        if (towerControl != null)
        {
            towerControl.overtime = true;
        }
    }

    public void OnHeroDoNormalShoot(S_Unit unit, BulletInfo currentBulletInfo)
    {
        // Every normal shot feeds the special gauge unless specials are disabled: with a skill
        // gain modifier of 0 a shot adds 1, or powerAmmoGainMultiplier in overtime, and the
        // modifier is added in both cases.
        if (!disableSpecial)
        {
            if (overtime == true)
            {
                unit.AddSpecialBullet(new BulletInfo(_towerSettings.powerAmmoGainMultiplier + unit.statsModContainer.SkillGainModValue));
            }
            else
            {
                unit.AddSpecialBullet(new BulletInfo(1 + unit.statsModContainer.SkillGainModValue));
            }
        }
    }
    
    public void OnHeroActivateSpecial(S_Unit unit)
    {
    }

    public void OnGameEnd()
    {
        if(controlType == ControlPanelType.AI)
        {
            ((C_TowerControl_AI)towerControl).stopAi = true;
        }
        // A stun lasting float.MaxValue seconds keeps every remaining unit stunned for the rest of
        // the scene.
        foreach (S_Unit unit in unitList)
        {
            unit.StunUnit(false, float.MaxValue);
        }
    }
}
