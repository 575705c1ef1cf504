/*
 * Runs one battle between two towers. It loads the settings, background, tower assets, unit
 * prefabs and both UI layers, then starts the match and counts it down in quarter-second steps.
 * When the match ends, it writes the outcome into the player's saved data. The flow must run in
 * order: InitializeController, then PostInitSetting, then BattleReadyRoutine, because each step
 * uses what the one before it loaded. BattleReadyRoutine's OnBattleReady event starts either the
 * tutorial or StartBattle, which starts the towers, the grid and the timer. The match ends once,
 * through EndGame, and the shared _gameEnd flag both stops the timer and blocks any later end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_Battle : C_GameController
{
	/// <summary>
	/// While true, the GameTime loop idles in quarter-second waits without counting down. It is set
	/// through SetGameTimeState.
	/// </summary>
	private bool _pauseGameTime;
	/// <summary>
	/// Set when the application pauses. Update then adds to pauseTime until the timer loop
	/// subtracts it and clears this flag.
	/// </summary>
	private bool _pausedFromUnity;
	private bool _gameEnd;
	private bool _overtime;

	/// <summary>
	/// Seconds left at or below which overtime starts, read from the battle settings asset.
	/// </summary>
	private int _overtimeThreshold;

	/// <summary>
	/// Parsed from the board's tutorial tag, then incremented at battle end and saved as tutorial
	/// progress.
	/// </summary>
	private int tutorialId;
	private float pauseTime;

	private GameObject _preBattlePrefab;

	private SO_BattleSettings _battleSettings;

	private AreaId areaId;

	//Building references
	private GameTimeInfo _gameTimeInfo;
	private C_BattleUI_ScreenSize battleUI_ScreenSpace;
	private C_BattleUI_WorldSpace battleUI_WorldSpace;

	// Controller references
	public C_Tower[] controllerTowerPlayers;

	public BattleBoard battleBoardData;

	public float gameTime { get; set; }

	public C_BattleUI_ScreenSize BattleUI_ScreenSpace { get { return battleUI_ScreenSpace; } }
	public C_BattleUI_WorldSpace BattleUI_WorldSpace { get { return battleUI_WorldSpace; } }

	/// <summary>
	/// Prefab caches keyed by type. The getters below index them directly, so asking for a key that
	/// was never loaded throws KeyNotFoundException.
	/// </summary>
	private Dictionary<ConsumableType, GameObject> _consumableObjectPrefabDict = new Dictionary<ConsumableType, GameObject>();
	private Dictionary<ConsumableType, GameObject> _consumableCardPrefabDict = new Dictionary<ConsumableType, GameObject>();
	private Dictionary<HeroId, GameObject> _unitPrefabDict = new Dictionary<HeroId, GameObject>();
	private Dictionary<HeroId, GameObject> _unitCardDict = new Dictionary<HeroId, GameObject>();

	public List<PreBattleRoutine> preBattleRoutines;

	/// <summary>
	/// The game area assets load path data.
	/// </summary>
	[HideInInspector]
	public AreaAssetsLoadPath areaAssetsLoadPath;

	#region cached references
	[Header("References")]
	public SpriteRenderer _areaBackground;
	public GameObject overtimeIcons;

	#endregion

	#region Windows
	public GameObject ooglyLoseAnim;
	public GameObject enemyOoglyLoseAnim;
	#endregion

	#region FlowControl

	public GameObject GetUnitPrefab(HeroId heroId)
	{
		return _unitPrefabDict[heroId];
	}

	public GameObject GetConsumableObjectPrefab(ConsumableType consumableType)
	{
		Debug.Log("GetConsumableObjectPrefab" + consumableType);
		return _consumableObjectPrefabDict[consumableType];
	}

	public GameObject GetConsumableCardPrefab(ConsumableType consumableType)
	{
		return _consumableCardPrefabDict[consumableType];
	}

	/// <summary>
	/// Passing false pauses the countdown and true resumes it; the timer loop notices within a
	/// quarter second.
	/// </summary>
	public void SetGameTimeState(bool active)
	{
		_pauseGameTime = !active;
	}
	#endregion

	#region Event
	public event System.EventHandler OnPreBattleReady;
	public event System.EventHandler OnBattleReady;
	public event System.EventHandler<GameTimeInfo> OnGameTimeTick;
	public event System.EventHandler<CoreStateChangeInfo> OnCoreStateChanged;
	public event System.EventHandler<RegenInfo> OnTowerRegenHealth;
	public event System.EventHandler<BattleResult> OnBattleEnd;
	public event System.EventHandler<TowerFlag> OnMainCoreDestroyed;
	public event System.EventHandler<UnitStateInfo> OnUnitDestroyed;
	#endregion

	public bool timeStarted = false;

	#region Flow control
	/// <summary>
	/// Loads the settings and area background, prepares the tower assets, then initializes each
	/// tower in array order, waiting for one to finish before starting the next.
	/// </summary>
	public override IEnumerator InitializeController()
	{
		ResourceRequest req = null;
		C_BattleScreenManager battleScreenMgr = (C_BattleScreenManager)screenManager;

		_battleSettings = Resources.Load<SO_BattleSettings>("21_ScriptableObjects/00_Global/BattleSettings");
		_overtimeThreshold = _battleSettings.overtimeTimerThreshold;

		preBattleRoutines = new List<PreBattleRoutine>();

		areaId = battleBoardData.areaId;
		D_AllStaticDatas.InitializeStaticData();
		// If the area has no entry, GetValueOrDefault returns a default struct instead of
		// throwing.
		areaAssetsLoadPath = D_AllStaticDatas.GetAreaAssetsLoadPath(areaId).GetValueOrDefault();

		// Request load battle background data and set to background sprite renderer.
		req = Resources.LoadAsync<Sprite>(areaAssetsLoadPath.backgroundLoadPath);
		yield return req;

		_areaBackground.sprite = (Sprite)req.asset;

		yield return StartCoroutine(InitializeTowerSettings());

		foreach (C_Tower controllerTower in controllerTowerPlayers)
		{
			controllerTower.screenManager = this.screenManager;
			// Hero deaths inside a tower are passed on to listeners of OnUnitDestroyed through
			// OnUnitDestroyedCallback.
			controllerTower.OnHeroDestroyed += OnUnitDestroyedCallback;
			yield return StartCoroutine(controllerTower.InitializeController());
		}

		// On a tutorial board, OnBattleReady goes to the tutorial controller, and StartBattle is
		// not subscribed here.
		if (battleBoardData.ContainsTag("tutorial"))
		{
			// int.Parse throws if the tag value is not an integer.
			tutorialId = int.Parse(battleBoardData.GetTagValue("tutorial"));

			req = Resources.LoadAsync<GameObject>("Tutorial/P_Controller_Tutorial");
			yield return req;

			C_Tutorial instance = ((GameObject)Instantiate((GameObject)req.asset)).GetComponent<C_Tutorial>();
			instance.InitializeTutorial(tutorialId);
			instance.transform.SetParent(this.screenManager.transform);
			instance.screenManager = this.screenManager;

			yield return StartCoroutine(instance.InitializeController());
			yield return StartCoroutine(instance.PostInitSetting());

			OnBattleReady += instance.StartTutorial;
		}
		else
		{
			OnBattleReady += StartBattle;
		}

		// When the second player is AI, the Photon connection is closed. Once disconnected,
		// GameTime counts down on this client whatever its master status.
		if (battleBoardData.players[1].controlType == ControlPanelType.AI)
		{
			PhotonNetwork.Disconnect();
			Debug.Log("wkwkwkwkw");
		}
	}

	public override IEnumerator PostInitSetting()
	{
		foreach (C_Tower controllerTower in controllerTowerPlayers)
		{
			// Only hero plays from tower 0 feed the player manager's hero-played count.
			if (controllerTower.towerId == 0)
			{
				controllerTower.OnHeroPlayed += SetHeroPlacedCount;
			}

			yield return StartCoroutine(controllerTower.PostInitSetting());
		}

		yield return StartCoroutine(LoadUnitPrefabs(battleBoardData));
        
	    _gameTimeInfo = new GameTimeInfo();

        #region Create BattleUI - ScreeSize
        ResourceRequest req = Resources.LoadAsync<GameObject>("Battle/P_Controller_BattleUI_ScreenSize");
        yield return req;
        battleUI_ScreenSpace = ((GameObject)Instantiate((GameObject)req.asset)).GetComponent<C_BattleUI_ScreenSize>();
        battleUI_ScreenSpace.transform.SetParent(this.transform);

		//bind event
        OnCoreStateChanged += battleUI_ScreenSpace.CoreStateChanged;
        OnGameTimeTick += battleUI_ScreenSpace.GameTimeTick;
       
		// The damage indicator is optional on the UI prefab and is subscribed only when present.
		if(battleUI_ScreenSpace.damageIndicator != null) {
			OnCoreStateChanged += battleUI_ScreenSpace.damageIndicator.OnTowerDestroyed;
		}

		battleUI_ScreenSpace.InitializeSettings(battleBoardData.players[0].playerName, battleBoardData.players[1].playerName);
        yield return StartCoroutine(battleUI_ScreenSpace.InitializeController());
        #endregion

        #region Create BattleUI - World Space
        req = Resources.LoadAsync<GameObject>("Battle/P_Controller_BattleUI_WorldSpace");
		yield return req;
		battleUI_WorldSpace = ((GameObject)Instantiate((GameObject)req.asset)).GetComponent<C_BattleUI_WorldSpace>();
		battleUI_WorldSpace.transform.SetParent(this.transform);

		battleUI_WorldSpace.Initialize(battleBoardData.players[0].playerLevel, battleBoardData.players[1].playerLevel);

        OnMainCoreDestroyed += battleUI_WorldSpace.SetLevelIndicatorActive;
		OnTowerRegenHealth += battleUI_WorldSpace.SpawnRegenNumber;
		OnUnitDestroyed += battleUI_WorldSpace.UnitDestroyed;

		// Spawn events from both towers feed the world-space UI.
		foreach(C_Tower tower in controllerTowerPlayers) {
			tower.OnHeroSpawned += battleUI_WorldSpace.UnitSpawned;
        }

        yield return StartCoroutine(battleUI_WorldSpace.InitializeController());
		#endregion

		#region PreBattle manager
		req = Resources.LoadAsync<GameObject>("Battle/UI/P_PreBattle");
		yield return req;
		_preBattlePrefab = (GameObject)req.asset;
		#endregion


		// Each PLAYER-controlled slot links its tower to the grid and writes its tower id onto the
		// grid; with two PLAYER slots, the higher index wins. Index i pairs controllerTowerPlayers
		// with battleBoardData.players, so both must be in the same order.
		C_Grid controllerGrid = this.screenManager.GetGameController<C_Grid>();

		if(controllerGrid != null) {
			for(var i = 0; i < controllerTowerPlayers.Length; i++) {
				if(battleBoardData.players[i].controlType == ControlPanelType.PLAYER) {
					controllerTowerPlayers[i].InitializeGridLink(controllerGrid);
					controllerGrid.towerId = controllerTowerPlayers[i].towerId;
				}
			}
		}

		// The disabletimer tag leaves the timer paused from the start. GameTime still runs but
		// idles until SetGameTimeState(true) is called.
		if(battleBoardData.ContainsTag("disabletimer")) {
			SetGameTimeState(false);
		}
    }

    /// <summary>
    /// Sets the hero placed count in the player manager.
    /// This method is trigerred when a hero is played by the player.
    /// </summary>
    private void SetHeroPlacedCount(object sender, PlayHeroInfo heroInfo)
    {
        // Without a player manager, the played count is simply not recorded.
        if (C_PlayerManager.Instance != null)
        {
            C_PlayerManager.Instance.UpdateHeroPlayedCount((HeroId)heroInfo.heroId, 1);
        }
    }

	/// <summary>
	/// Loads each distinct hero prefab once across both players. AI players use their AI deck and
	/// the others their player deck. A hero already cached is skipped, so two players sharing a
	/// hero load it only once. After each load, the routine waits one extra frame.
	/// </summary>
	private IEnumerator LoadUnitPrefabs(BattleBoard battleBoard)
	{
		ResourceRequest req = null;

		_unitPrefabDict.Clear();

		foreach (PlayerAssets player in battleBoard.players) {
		    if (player.controlType == ControlPanelType.AI)
		    {
		        foreach (CardInfo cardInfo in player.aiSettings.aiDeck.cards)
		        {
		            if (_unitPrefabDict.ContainsKey(cardInfo.heroId))
		                continue;

                    req = Resources.LoadAsync<GameObject>(D_AllStaticDatas.GetUnitPrefabLoadPath(cardInfo.heroId));

		            yield return req;

		            _unitPrefabDict.Add(cardInfo.heroId, (GameObject)req.asset);

		            yield return null;
                }
		    }
		    else
		    {
                foreach (CardInfo cardInfo in player.playerDeck.cards) {
                    if (_unitPrefabDict.ContainsKey(cardInfo.heroId))
                        continue;

                    req = Resources.LoadAsync<GameObject>(D_AllStaticDatas.GetUnitPrefabLoadPath(cardInfo.heroId));

                    yield return req;

                    _unitPrefabDict.Add(cardInfo.heroId, (GameObject)req.asset);

                    yield return null;
                }
            }
		}
	}

	private IEnumerator InitializeTowerSettings()
	{
		ResourceRequest req = null;

		// Tower Platform Prefab
		req = Resources.LoadAsync<GameObject>("Battle/Tower/Generic/P_Platform");
		yield return req;

		GameObject platformPrefab = (GameObject)req.asset;

		foreach (C_Tower tower in controllerTowerPlayers)
		{
			tower.InitializeTowerAssets(platformPrefab);
		}

		// Slots 0 and 1 are set explicitly, so two towers and at least two board players are
		// required.
		controllerTowerPlayers[0].InitializeTowerSettings(0, battleBoardData.players[0].controlType, battleBoardData.players[0].playerName, battleBoardData.players[0].playerLevel);
		controllerTowerPlayers[1].InitializeTowerSettings(1, battleBoardData.players[1].controlType, battleBoardData.players[1].playerName, battleBoardData.players[1].playerLevel);
	}
	#endregion

	#region Game time management
	/// <summary>
	/// Counts down in steps of 0.25 s. Each step idles while paused, removes time lost to an
	/// application pause, fires OnGameTimeTick, starts overtime once, waits, and stops if the game
	/// has ended. Reaching zero fires a final tick and ends the game without a winner through
	/// OnGameTimeEnd.
	/// </summary>
	private IEnumerator GameTime(float totalGameTime)
	{
		// Set game time from the battle board data.
		gameTime = totalGameTime;

		timeStarted = true;

		while (gameTime > 0f)
		{
			// Halt processing if the game time paused externally.
			while (_pauseGameTime)
			{
				yield return new WaitForSeconds(0.25f);
			}

			if(_pausedFromUnity) {
				_pausedFromUnity = false;

				// Pause time is rounded down to whole quarter seconds: a 3.6 s pause gives
				// (int)(14.4) = 14, so 3.5 s are removed.
				gameTime -= (int)(pauseTime * 4f) * 0.25f;
				Debug.Log(gameTime);
			}

			//Fire the event delegate
			_gameTimeInfo.timeLeft = gameTime;
			if (OnGameTimeTick != null)
			{
				OnGameTimeTick(this, _gameTimeInfo);
			}

			// OnOvertimeInit sets _overtime, so this fires only once. With a threshold of 60, the
			// first tick at or below 60 s triggers it.
			if(!_overtime && gameTime <= _overtimeThreshold) {
				OnOvertimeInit();
				battleUI_ScreenSpace.transform.FindChild("Overtime").GetComponent<Animator>().enabled = true;
				battleUI_ScreenSpace.transform.FindChild("Overtime/Img_Sprite").GetComponent<Image>().enabled = true;
			}

			yield return new WaitForSeconds(0.25f);

			// Checked after the wait, so an EndGame during the wait stops the loop before it can
			// reach OnGameTimeEnd.
			if (_gameEnd)
			{
				//stop the timer
				yield break;
			}

			// Only offline clients and the Photon master client count down here. A connected
			// non-master client keeps its value unless gameTime is set from outside or a pause is
			// subtracted.
			if(PhotonNetwork.connectionState != ConnectionState.Connected || PhotonNetwork.isMasterClient) {
				gameTime -= 0.25f;
			}
		}

		//Fire the event delegate
		_gameTimeInfo.timeLeft = gameTime;
		if (OnGameTimeTick != null)
		{
			OnGameTimeTick(this, _gameTimeInfo);
		}

		//Fire the GameEnd delegate
		OnGameTimeEnd();
	}
	#endregion

	#region Battle Readyness management
	/// <summary>
	/// Shows the intro panel with both players' name, level and trophies and triggers its
	/// animation. It then checks each frame until the panel reports animEnd, and clears the cached
	/// prefab reference afterwards.
	/// </summary>
	private IEnumerator PreBattleRoutine()
	{
		S_PreBattle preBattle = ((GameObject)Instantiate(this._preBattlePrefab)).GetComponent<S_PreBattle>();
		preBattle.transform.SetParent(battleUI_ScreenSpace.transform, false);
		preBattle.Initialize(
			battleBoardData.players[0].playerName,
			battleBoardData.players[0].playerLevel,
			battleBoardData.players[0].playerTrophy,
			battleBoardData.players[1].playerName,
			battleBoardData.players[1].playerLevel,
			battleBoardData.players[1].playerTrophy);

		preBattle.GetComponent<Animator>().SetTrigger("NextAnim");

		while (!preBattle.animEnd)
		{
			yield return null;
		}

		_preBattlePrefab = null;
	}
	#endregion

	#region EndBattle
	/// <summary>
	/// Applies a win by the left player (tower 0) to the saved player data; all of it is skipped
	/// without a player manager.
	/// </summary>
	private void LeftWonData(BattleResult result)
	{
		if (C_PlayerManager.Instance != null)
		{
			// The gold reward is computed from the level derived from player experience and stored
			// on the result.
			result.reward.coinGain = G_FormulaOne.GetGoldRewardForWinMatch(D_AllStaticDatas.ExpToLevel(C_PlayerManager.Instance.playerData.PlayerExperience));
			C_PlayerManager.Instance.RecheckCrownAvailable();
			// Cores taken by the left player add to the crown chest counter, and the computed coin
			// gain is added to gold below.
			C_PlayerManager.Instance.playerData.CrownChestCounter += result.playerLeft.coreGain;
			C_PlayerManager.Instance.playerData.PlayerTrophies += result.reward.trophyGain;
			C_PlayerManager.Instance.playerData.PlayerGold += result.reward.coinGain;

			// Tutorial wins are not added to the total win count.
			if(!battleBoardData.ContainsTag("tutorial")) {
                C_PlayerManager.Instance.playerData.TotalWinCount++;
            }

			bool geranted = C_PlayerManager.Instance.GrantEarnedChest(result.areaId, result.reward.chestRarity);

			if (geranted)
			{
			    // skipchestcycle leaves the cycle unchanged and does not set chestGranted, even
			    // though the chest was granted; a tutorial board sets the flag anyway.
			    if (!battleBoardData.ContainsTag("skipchestcycle"))
			    {
			        C_PlayerManager.Instance.playerData.PlayerAddInfo.currentChestCycle++;

			        // The cycle wraps to 0. If the returned count is 4, moving from 3 to 4 resets
			        // the cycle to 0.
			        if (C_PlayerManager.Instance.playerData.PlayerAddInfo.currentChestCycle >=
			            D_AllStaticDatas.GetChestRarityOfCycleCount())
			        {
			            C_PlayerManager.Instance.playerData.PlayerAddInfo.currentChestCycle = 0;
			        }

			        result.chestGranted = true;
			    }

                if (battleBoardData.ContainsTag("tutorial"))
                {
                    result.chestGranted = true;
                }
            }
		}
	}

    /// <summary>
    /// Adds up unscaled real time while the pause flag is set, so timeScale does not affect it.
    /// GameTime reads and clears the total.
    /// </summary>
    private void Update()
    {
        if(_pausedFromUnity) {
            pauseTime += Time.unscaledDeltaTime;
        }
    }

    void OnApplicationPause(bool paused)
    {
        // Only the pause itself is handled here; resuming is picked up by Update and the timer
        // loop.
        if (!paused) return;
        pauseTime = 0f;
        _pausedFromUnity = true;
    }

    private void LeftDefeatData(BattleResult result)
	{
	    if (C_PlayerManager.Instance != null)
	    {
	        // The trophy loss is subtracted, and the new total is also stored as the saved trophy
	        // value.
	        C_PlayerManager.Instance.playerData.PlayerTrophies -= result.penalty.trophyLoss;
	        C_PlayerManager.Instance.PlayerSavedTrophy = C_PlayerManager.Instance.playerData.PlayerTrophies;
	    }
	}

	/// <summary>
	/// A draw only adds the board's coin reward; trophies are unchanged.
	/// </summary>
	private void DrawData(BattleResult result)
	{
        if (C_PlayerManager.Instance != null)
        {
            C_PlayerManager.Instance.playerData.PlayerGold += result.reward.coinGain;
        }
	}

	/// <summary>
	/// If both towers have lost their main core, only the left player's animation plays, because it
	/// is checked first.
	/// </summary>
	private void SpawnOoglyLoseAnim()
	{
	    if (!controllerTowerPlayers[0].HasMainCore)
		{
			Instantiate(ooglyLoseAnim, battleUI_ScreenSpace.transform, false);
		}
		else if (!controllerTowerPlayers[1].HasMainCore)
		{
			Instantiate(enemyOoglyLoseAnim, battleUI_ScreenSpace.transform, false);
		}
	}

	#endregion

	#region GamePlanController

	public IEnumerator BattleReadyRoutine()
	{
		C_BattleScreenManager battleScreenMgr = (C_BattleScreenManager)screenManager;
		// Debug mode with showPreBattleAnim off skips the intro animation.
		if (battleScreenMgr.debugMode == true && battleScreenMgr.showPreBattleAnim == false)
		{
			// Do nothing!
		}
		else
		{
			// Play prebattle anim when Loading is complete.
			yield return StartCoroutine(PreBattleRoutine());
		}

		// OnBattleReady reaches StartBattle or the tutorial, depending on what
		// InitializeController subscribed.
		if (OnBattleReady != null)
		{
			OnBattleReady(this, null);
		}
	}

	/// <summary>
	/// Starts each subsystem the board does not switch off. A system setting is looked up by the
	/// component's tag, and a missing setting counts as active. Pre-battle routines run one after
	/// another, each awaited, before any tower starts.
	/// </summary>
	public IEnumerator StartBattleRoutine()
	{	
        SystemSetting inst = null;

		foreach(PreBattleRoutine preBattleRoutine in preBattleRoutines) {
			
			inst = battleBoardData.GetSystemSetting(preBattleRoutine.controller.tag);

			if(inst != null && !inst.systemActive) {
				continue;
			}

			yield return StartCoroutine(preBattleRoutine.routine);
		}

		foreach (C_Tower controller in controllerTowerPlayers) {
        
			inst = battleBoardData.GetSystemSetting(controller.tag);

			if(inst != null && !inst.systemActive) {
				continue;
			}

			controller.StartTower();
		}

		C_Grid controllerGrid = this.screenManager.GetGameController<C_Grid>();
		bool startGrid = true;
		// The grid follows the same rule: it starts unless a setting for its tag exists and is
		// inactive.
		if(controllerGrid != null) {

			inst = battleBoardData.GetSystemSetting(controllerGrid.tag);

			if(inst != null) {
				startGrid = inst.systemActive;
			}

			if(startGrid) {
				controllerGrid.StartGrid();
			}
		}
        
        // The timer starts only after the towers and grid have been started.
        StartGameTime();

		#region Battle Audio
		if (Locator.AudioManager != null)
		{
			Locator.AudioManager.StopAllSoundWithRef();
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_EndIntroSeq);
			Locator.AudioManager.PlayMusic(GameDefine.AudioDefine.MUSIC_BGM_Battlescreen, false);
		}
		#endregion

		// Shows both players' core counters.
		OnBattleStarted();
    }

	public void StartBattle(object sender, System.EventArgs args)
	{
		if(C_PlayerManager.Instance != null) {
			// GameFinished stays 0 while a match runs and is set to 1 in EndGameRoutine. Progress
			// is saved at this point.
			C_PlayerManager.Instance.playerData.GameFinished = 0;
			C_PlayerManager.Instance.SaveGameProgress(false);
		}
		StartCoroutine(StartBattleRoutine());
	}

	/// <summary>
	/// Builds the result and updates saved progress, then waits 1 s, plays the lose animation and
	/// loads the win/lose panel. After 2 s more it notifies the towers, places the panel, disables
	/// the grid tiles, fires OnBattleEnd and shows the panel.
	/// </summary>
	private IEnumerator EndGameRoutine(int winnerTowerId)
	{
		BattleResult result = new BattleResult(winnerTowerId, areaId, controllerTowerPlayers[0].GetPlayerBattleScore(),
		    controllerTowerPlayers[1].GetPlayerBattleScore(), battleBoardData.reward, battleBoardData.penalty, battleBoardData.tags);

		// Finishing a tutorial battle moves progress to the next tutorial id, so tutorial 3 saves
		// progress 4.
		if (battleBoardData.ContainsTag("tutorial")) {
			tutorialId++;

			if (C_PlayerManager.Instance != null) {
				C_PlayerManager.Instance.playerData.TutorialProgress = tutorialId;
				C_PlayerManager.Instance.SaveTutorialProgress(false);
			}
		}

		if(C_PlayerManager.Instance != null) {
			C_PlayerManager.Instance.playerData.GameFinished = 1;
			C_PlayerManager.Instance.playerData.PlayerAddInfo.matchPlayed++;
		}

		// Winner -1 (timer end) is decided by cores taken. For example, left 2 against right 1
		// counts as a left win, and equal counts as a draw.
		if (result.winnerId == 0)
		{
			LeftWonData(result);
		}
		else if (result.winnerId == 1)
		{
			LeftDefeatData(result);
		}
		else if (result.winnerId == -1)
		{
			// tie breaker
			if (result.playerLeft.coreGain == result.playerRight.coreGain)
			{
				DrawData(result);
			}
			else if(result.playerLeft.coreGain > result.playerRight.coreGain)
			{
				LeftWonData(result);
			}
			else if (result.playerRight.coreGain > result.playerLeft.coreGain)
			{
				LeftDefeatData(result);
			}
		}

		// The result is saved before the 1 s wait, ahead of any end animation.
		if (C_PlayerManager.Instance != null) {
			C_PlayerManager.Instance.SaveWinResult(false);
		}

		yield return new WaitForSeconds(1f);

		// Play Oogly lose anim
		SpawnOoglyLoseAnim();
		ResourceRequest req = Resources.LoadAsync<GameObject>("Battle/UI/P_WinLose");
		yield return req;

		yield return new WaitForSeconds(2f);

		foreach (C_Tower tower in controllerTowerPlayers) {
			tower.OnGameEnd();
		}

		C_BattleResult winLosePanel = ((GameObject)Instantiate((GameObject)req.asset)).GetComponent<C_BattleResult>();
		winLosePanel.transform.SetParent(battleUI_ScreenSpace.transform, false);
		winLosePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
	    
		C_Grid controllerGrid = this.screenManager.GetGameController<C_Grid>();
		if(controllerGrid != null) {
			controllerGrid.SetAllTileActive(false, false, false, false);
		}

		if (OnBattleEnd != null)
		{
			OnBattleEnd(this, result);
		}

		winLosePanel.ShowWinLose(this, result);
	}

	public void StartGameTime()
	{
		StartCoroutine(GameTime(this.battleBoardData.gameTime));
	}

	/// <summary>
	/// Only the first call proceeds; later calls, from a second main-core loss or from the timer,
	/// return at once. The call stops sound and music, then marks every battery of both towers
	/// immune before the end routine starts.
	/// </summary>
	public void EndGame(int winnerTowerId)
	{
		if (_gameEnd)
		{
			return;
		}

		#region Battle Audio
		if (Locator.AudioManager != null)
		{
			Locator.AudioManager.StopAllSoundWithRef();
		}
	
		if (Locator.AudioManager != null)
		{
			Locator.AudioManager.StopMusic();
		}
		#endregion

		_gameEnd = true;

		// immune both tower batteries
		foreach (C_Tower controllerTower in controllerTowerPlayers)
		{
			foreach (S_BattleBattery controllerBattboMario in controllerTower.battleBatteries)
			{
				controllerBattboMario.immune = true;
			}
		}

		StartCoroutine(EndGameRoutine(winnerTowerId));
	}

	/// <summary>
	/// Tower ids other than 0 and 1 return null.
	/// </summary>
	public C_Tower GetOpponentTower(int myTowerId)
	{
		if (myTowerId == 0)
			return this.controllerTowerPlayers[1];
		else if (myTowerId == 1)
			return this.controllerTowerPlayers[0];

		return null;
	}

    public void SpawnEnergyDeductVisual(EnergyDeductInfo info)
    {
        this.battleUI_WorldSpace.SpawnEnergyDeductVisual(info);
    }

    /// <summary>
    /// Loads and caches an object prefab once per type, and a type already cached returns
    /// immediately. NO_CONSUMABLE is never loaded, so GetConsumableObjectPrefab with it throws.
    /// </summary>
    public IEnumerator AddConsumableObject(ConsumableType type) {
        Debug.Log("AddConsumableObject: " + type);

        if (this._consumableObjectPrefabDict.ContainsKey(type))
            yield break;
        
        ResourceRequest req = null;

        if (type != ConsumableType.NO_CONSUMABLE)
        {
            req = Resources.LoadAsync<GameObject>(D_AllStaticDatas.GetConsumableObjectPrefabLoadPath(type));
            yield return req;

            this._consumableObjectPrefabDict.Add(type, (GameObject)req.asset);
        }
    }


    /// <summary>
    /// Follows the same caching rule as AddConsumableObject, for card prefabs.
    /// </summary>
    public IEnumerator AddConsumableCard(ConsumableType type)
    {
        Debug.Log("AddConsumableCard: " + type);

        if (this._consumableCardPrefabDict.ContainsKey(type))
            yield break;

        ResourceRequest req = null;

        if (type != ConsumableType.NO_CONSUMABLE)
        {
            req = Resources.LoadAsync<GameObject>(D_AllStaticDatas.GetConsumableCardPrefabLoadPath(type));
            yield return req;

            this._consumableCardPrefabDict.Add(type, (GameObject)req.asset);
        }
    }


    #region ModelController Communication Methods
    /// <summary>
    /// A core lost by one tower is credited to the other. For example, tower 0 losing 2 cores adds
    /// 2 to tower 1's core gain, and listeners receive tower 1's new total. Battery id 2 ends the
    /// game with the opponent as winner, then raises OnMainCoreDestroyed with the losing tower's
    /// id.
    /// </summary>
    public void OnCoreDestroyed(int towerId, int batteryId, int coreDestroyedCount)
    {
        if (towerId == 0)
        {
            controllerTowerPlayers[1].IncrementPlayerCoreGain(coreDestroyedCount);

            if (OnCoreStateChanged != null)
            {
                OnCoreStateChanged(this, new CoreStateChangeInfo(1, controllerTowerPlayers[1].GetPlayerCoreGain()));
            }
        }
        else if (towerId == 1)
        {
            controllerTowerPlayers[0].IncrementPlayerCoreGain(coreDestroyedCount);

            if (OnCoreStateChanged != null)
            {
                OnCoreStateChanged(this, new CoreStateChangeInfo(0, controllerTowerPlayers[0].GetPlayerCoreGain()));
            }
        }

        if (batteryId == 2)
        {
            if (towerId == 0)
            {
                EndGame(1);
            }
            else if (towerId == 1)
            {
                EndGame(0);
            }

            if (this.OnMainCoreDestroyed != null)
            {
                OnMainCoreDestroyed(this, new TowerFlag(towerId, false));
            }

        }
    }

    public void OnConsumableSelected(C_ConsumableSelection sender, ConsumableSelectionInfo selectedCons)
    {
        // Not use!
    }

    /// <summary>
    /// Every hit spawns a damage visual. Battery hits on tower 0 also trigger the damage indicator
    /// when present, and unit hits go to the world-space UI.
    /// </summary>
    public void OnTowerObjectTakeDamage(object sender, DamageInfo args)
    {
        this.battleUI_WorldSpace.SpawnDamageHitVisual(args);

        if (args.towerObj.towerObjectType == TowerObjectType.BATTERY)
        {
            if(args.towerObj.towerId == 0 && BattleUI_ScreenSpace.damageIndicator != null) {
                BattleUI_ScreenSpace.damageIndicator.OnTowerTakeDamage();
            }
		} else if(args.towerObj.towerObjectType == TowerObjectType.UNIT) {
			this.battleUI_WorldSpace.UnitTakeDamage(args);
        }
    }

    /// <summary>
    /// Passes the event on with the original sender rather than this controller.
    /// </summary>
    public void OnUnitDestroyedCallback(object sender, UnitStateInfo args)
    {
        if (OnUnitDestroyed != null)
        {
            OnUnitDestroyed(sender, args);
        }
    }

    public void OnGameTimeEnd()
    {
        Debug.Log("Game Time end");
        // -1 means no tower was destroyed; EndGameRoutine settles the outcome by core count.
        EndGame(-1);
    }

    public void OnTowerRegen(RegenInfo regenInfo)
    {
        OnTowerRegenHealth(this, regenInfo);
    }

    /// <summary>
    /// Puts the grid and both towers into overtime, plays the sound, shows the icons and sets
    /// _overtime so that GameTime does not call this again.
    /// </summary>
    public void OnOvertimeInit()
    {
        C_Grid grids = this.screenManager.GetGameController<C_Grid>();
        if(grids != null) {
            grids.OnOvertimeInit();
        }
        foreach(C_Tower tower in controllerTowerPlayers) {
            tower.OnOvertimeInit();
        }

        Debug.Log("OVERTIMEEEE!!!");
        if (Locator.AudioManager != null)
		{
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Overtime60Seconds);
		}
		overtimeIcons.SetActive(true);
		_overtime = true;
    }

	public void OnBattleStarted()
	{
		battleUI_ScreenSpace.contCoreCount_PlayerLeft.SetActive(true);
		battleUI_ScreenSpace.contCoreCount_PlayerRight.SetActive(true);
	}
	#endregion
	#endregion
}
