using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Framework.Common.Event;

/// <summary>
/// Player-side tower control: owns the energy state, keeps one pre-instantiated card object per
/// deck entry, draws them into the hand at random and converts cleared tiles into energy and hero
/// charges.
/// </summary>
public class C_TowerControl_Player : C_TowerControl {

	private bool _energyFullFlag;
	private bool _drawingCard;

	private int _cardsInDeck;

	private HeroId _currentHeroId;

	[SerializeField]
	private PlayerBattleSettings _playerBattleSettings;
	[SerializeField]
	private EnergyState _energyState;

    public int CurrentEnergyCount
    {
        get { return _energyState.Value; }
    }

	private Vector3 _energyCollectPos;

	private S_BattleCard _currentBattleCard;
	private S_ConsumableCard _consumableCard;

    //references
	private Animator _anim;
	private C_TileParticle _controllerTileParticle;
	private S_BattleCard[] _battleCards;

	//temp
	private int _redCount;
	private int _greenCount;
	private int _blueCount;
	private int _purpleCount;
	private int _yellowCount;

	public bool networkOn;

	public Transform transDeck;
	public Transform transConsumables;

	[Header("References")]
	public Text energyText;
	public Slider energyBar;
	public Slider energyOverlayBar;
	public Image energyOverlayFill;
	public GameObject consumableBackground;
	public GameObject consumableBackgroundGrayscale;
	public Transform panelHand;
	public Transform transformConsGrayscale;
	public Transform transformConsCard;
	public Mask cooldownMask;
	private Slider requiredHeroEnergySlider;
	public Image panelBackground;
	public Button btnCanceller;

	public C_BattleHand controllerBattleHand;

	public C_GameController[] battleControllers;

    #region EVENTS
    public event EventHandler<EnergyState> OnEnergyValueChanged;
    #endregion

    #region Initialization methods
    private void Awake()
    {
        requiredHeroEnergySlider = transform.GetComponent<Slider>("Panel_Hand/RequiredHeroEnergySliderSlider");
        requiredHeroEnergySlider.value = 0;
    }

    public void SetCurrentBattleCard(S_BattleCard battleCard)
    {
        if (_currentBattleCard != null)
        {
            _currentBattleCard.anim.SetBool("Selected", false);

            controllerBattleHand.OnBattleCardUnSelected(_currentBattleCard.handId);
        }

        _currentBattleCard = battleCard;
        if(battleCard != null)
        {
            _currentBattleCard.anim.SetBool("Selected", true);

            controllerBattleHand.OnBattleCardSelected(_currentBattleCard.handId);
        }
    }

    public override void StartTowerControl()
    {
        StartCoroutine(DrawCardRoutine(_playerBattleSettings.initialDrawWaitTime));
    }

	void OnEnable() {
		EventDispatcher.AddListener<int> ("TowerControllerPlayerEvent.OnBattleCardPressed", OnBattleCardPressed);
	}
	void OnDisable() {
		EventDispatcher.RemoveListener<int> ("TowerControllerPlayerEvent.OnBattleCardPressed", OnBattleCardPressed);
	}

	public IEnumerator InitializePlayerControl (PlayerAssets playerAsset) {

        C_BattleScreenManager battleScreenManager = (C_BattleScreenManager)controllerTower.screenManager;
        _playerBattleSettings = playerAsset.playerBattleSettings;
        _anim = GetComponent<Animator> ();

        ResourceRequest req = null;

        GameObject battleCardPrefab = Resources.Load<GameObject> ("Battle/Tower/Generic/P_Card");

        _cardsInDeck = deck.cards.Length;
        _battleCards = new S_BattleCard[_cardsInDeck];

		// Converts the energy icon's screen position to world space once, so tile particles fly to
		// where the icon was at setup.
		_energyCollectPos = Camera.main.ScreenToWorldPoint(transform.FindChild("Panel_Hand/Cont_EnergyIcon").position);

        for (int i = 0; i < _cardsInDeck; i++)
        {
			// Yields one frame per card to spread instantiation cost; the card is configured only
			// after the yield.
			_battleCards[i] = Instantiate(battleCardPrefab).GetComponent<S_BattleCard>();
			yield return null;

            _battleCards [i].transform.SetParent (transDeck, false);
            _battleCards[i].Initialize(controllerTower.towerId, this);
            _battleCards[i].InitCard(G_FormulaOne.GenerateHeroCard(deck.cards[i].level, D_AllStaticDatas.GetHeroCardInfo(deck.cards[i].heroId)));
            _battleCards[i].gameObject.SetActive(false);
            
            // Each card subscribes to energy changes so its gray fill and availability track the
            // current energy.
            OnEnergyValueChanged += new EventHandler<EnergyState>(_battleCards[i].OnEnergyValueChanged);
        }
        
        yield return StartCoroutine(controllerBattleHand.InitializeBattleHand(this));


        int playerLevel = 0;

        if(C_PlayerManager.Instance != null)
        {
			playerLevel = D_AllStaticDatas.ExpToLevel(C_PlayerManager.Instance.playerData.PlayerExperience);
		}


        // Max energy comes from the player's level, which stays 0 when no player manager exists.
        _energyState = new EnergyState(_playerBattleSettings.minEnergy, G_FormulaOne.GetMaxEnergy(playerLevel));
        // Set after construction so any clamping inside EnergyState applies to the initial value.
        _energyState.Value = _playerBattleSettings.initialEnergy;


        energyBar.minValue = _energyState.minValue;
        energyBar.maxValue = _energyState.maxValue;
        requiredHeroEnergySlider.minValue = _energyState.minValue;
        requiredHeroEnergySlider.maxValue = _energyState.maxValue;

        energyOverlayBar.minValue = _energyState.minValue;
        energyOverlayBar.maxValue = _energyState.maxValue;

        // Subscribed after the cards, so the cards update before the bar and text on every energy
        // change; the direct call below pushes the starting value to all of them.
        OnEnergyValueChanged += new EventHandler<EnergyState>(OnEnergyChanged);
        OnEnergyValueChanged(this, _energyState);

        req = Resources.LoadAsync<GameObject> ("Battle/FX/P_ControllerTileParticle");
        yield return req;
        _controllerTileParticle = ((GameObject)Instantiate(req.asset)).GetComponent<C_TileParticle> ();
        _controllerTileParticle.transform.SetParent (controllerTower.transform);
        yield return _controllerTileParticle.InitializeController ();
        _controllerTileParticle.Initialize (_controllerTileParticle.transform);

        controllerTower.OnHeroPlayed += OnTowerPlayedHero;

		BattleBoard boardData = battleScreenManager.GetGameController<C_Battle>().battleBoardData;

        SystemSetting inst = null;

		// The first pass initializes every enabled controller before any of them runs
		// PostInitSetting in the second pass, so post-setup can rely on all peers being
		// initialized. The skip rules must match in both loops.
		foreach (C_GameController battleController in battleControllers) {

            if(battleScreenManager.debugMode && battleController.disableWhenDebug)
            {
                continue;
            }


            // A controller without a system setting counts as active; only an explicit inactive
            // setting skips it.
            inst = boardData.GetSystemSetting(battleController.tag);
            if (inst != null && !inst.systemActive)
            {
                continue;
            }

            battleController.screenManager = battleScreenManager;
			if (battleController.GetType() == typeof(C_ConsumableSelection)) {
				((C_ConsumableSelection)battleController).controllerPlayer = this;
				((C_ConsumableSelection)battleController).consumableInfos = playerAsset.consumableInfos;
			}
            
            yield return StartCoroutine(battleController.InitializeController());
		}

		foreach (C_GameController battleController in battleControllers) {


            if(battleScreenManager.debugMode && battleController.disableWhenDebug)
            {
                continue;
            }

            inst = boardData.GetSystemSetting(battleController.tag);
            if (inst != null && !inst.systemActive)
            {
                continue;
            }

            battleController.screenManager = battleScreenManager;
            yield return StartCoroutine(battleController.PostInitSetting());
		}

        req = Resources.LoadAsync<Sprite>(controllerTower.controllerBattle.areaAssetsLoadPath.playerPanelBGLoadPath);
        yield return req;
        panelBackground.sprite = (Sprite)req.asset;

        btnCanceller.onClick.AddListener(OnCancellerClicked);


    }

    public IEnumerator DrawCardRoutine(float drawWaitTime)
    {
        // An empty deck leaves the drawing flag false, so each later hand change can start this
        // routine again and exit at once.
        if (_battleCards.Length == 0)
        {
			Debug.Log ("You have empty deck");
            yield break;
        }
        else
        {
			_drawingCard = true;
        }

        // Keeps drawing one card per wait until the hand reports full; the wait comes before each
        // draw, so the first card appears only after drawWaitTime.
        while (true)
        {
            yield return new WaitForSeconds(drawWaitTime);

			// If hand not full
			if (!controllerBattleHand.HandsFull) {
				// Example: with 8 deck cards the start index is 0..7; if index 5 is active it
				// tries 6, 7, 0, 1 and so on until it finds a free card or returns to 5.
				int randomNum = UnityEngine.Random.Range (0, _cardsInDeck);
				int initialNum = randomNum;
				// Walks forward from a random start with wraparound, so every deck card is tried
				// once; if all are already in the hand the draw routine ends and clears the
				// drawing flag.
				while (_battleCards [randomNum].CardActive) {
					randomNum++;
					if (randomNum >= _cardsInDeck) {
						randomNum = 0;
					}
					if (randomNum == initialNum) {
						_drawingCard = false;
						yield break;
					}
				}
				controllerBattleHand.AddCardToHand (_battleCards [randomNum]);
			} 
            else
            {
				break;
			}
        }

		_drawingCard = false;
    }

	/// <summary>
	/// Adds countPerTick every waitTime until the game object stops; ticks are skipped while energy
	/// is full, not queued.
	/// </summary>
	public IEnumerator EnergyGainRoutine(float waitTime, int countPerTick)
	{
		while (true) 
		{
			yield return new WaitForSeconds (waitTime);

			if (!_energyState.EnergyFull) {
				SetEnergyValue (_energyState.Value + countPerTick);
			}
		}
	}
	#endregion


	#region Energy management

    /// <summary>
    /// Sets the energy value.
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetEnergyValue(int value)
    {
        _energyState.Value = value;

        if (OnEnergyValueChanged != null)
        {
            OnEnergyValueChanged(this, _energyState);
        }
    }
    /// <summary>
    /// Increments the energy value.
    /// </summary>
    /// <param name="value">Increment value.</param>
    public void IncrementEnergyValue(int value)
    {
        _energyState.Value += value;

        if (OnEnergyValueChanged != null)
        {
            OnEnergyValueChanged(this, _energyState);
        }
    }
    #endregion

    #region EXTERNAL COMMUNICATIONS
    /// <summary>
    /// Get BattleCard with corresponding to a heroId
    /// </summary>
    /// <returns>BattleCard game object.</returns>
    /// <param name="heroId">HeroId.</param>
    public S_BattleCard GetBattleCardByHeroId(HeroId heroId)
    {
        foreach (S_BattleCard battleCard in _battleCards)
        {
            if (battleCard.cardInfo.heroId == heroId)
            {
                return battleCard;
            }
        }
        return null;
    }

    public void DeselectBattleCard()
    {
        SetCurrentBattleCard(null);
        controllerTower.SetPlatformSelections(false, null);
    }

	/// <summary>
	/// Matches the exact runtime type only, so a subclass of T is not found.
	/// </summary>
	public T GetController<T>() where T: C_GameController {
		foreach (C_GameController controller in battleControllers) {
			if (controller.GetType() == typeof(T)) {
				return (T)Convert.ChangeType (controller, typeof(T));
			}
		}
		return null;
	}
	#endregion

	#region Event handling
	/// <summary>
	/// Call me when I am pressed
	/// </summary>
	public void OnCancellerClicked()
    {
        DeselectBattleCard();
    }

    
	public void OnBattleCardPressed(int value) {
		requiredHeroEnergySlider.value = value;
	}

	public void OnConsCardPressed(object sender, EventArgs args)
	{
        DeselectBattleCard();
	}

	/// <summary>
	/// The drawing flag stops a second draw routine from starting while one is still filling the
	/// hand.
	/// </summary>
	public void OnHandStateChanged() {
		if (!_drawingCard && !controllerBattleHand.HandsFull) {
			StartCoroutine (DrawCardRoutine (_playerBattleSettings.refillDrawWaitTime));
		}
	}

    public void OnBattleCardPressed(S_BattleCard battleCard)
    {
        SetCurrentBattleCard(battleCard);
        controllerTower.SetPlatformSelections(true, battleCard.cardInfo.type);
    }

    /// <summary>
    /// Call me when player activated a consumable card
    /// </summary>
    public void OnConsumableCardActivated(S_ConsumableCard consumableCard, params System.Object[] initArgs)
    {
        Vector3 newPos = Camera.main.ScreenToWorldPoint(consumableCard.transform.position);
        newPos.z = 0f;
        if(PhotonNetwork.connected)
        {
            NetworkBattleController.instance.PlaceConsumable (consumableCard.consumableInfo.consumableType, newPos, initArgs);
        }
        controllerTower.PlaceConsumable (consumableCard.consumableInfo.consumableType, newPos).InitializeConsumableObject (initArgs);
    }

	/// <summary>
	/// Call me when player activated a consumable card at a given world position
	/// </summary>
	public void OnConsumableCardActivated(S_ConsumableCard consumableCard, Vector3 pos, params System.Object[] initArgs) 
	{
		if(PhotonNetwork.connected)
		{
			NetworkBattleController.instance.PlaceConsumable (consumableCard.consumableInfo.consumableType, pos, initArgs);
		}
		controllerTower.PlaceConsumable (consumableCard.consumableInfo.consumableType, pos).InitializeConsumableObject (initArgs);
	}

	/// <summary>
	/// Call me when a battle hero has been placed
	/// </summary>
	public void OnPlatformPressedDuringSelection(S_BattlePlatform platform)
    {
        if(_currentBattleCard != null)
        {
			// Energy is not deducted here; it is deducted by OnTowerPlayedHero when the tower
			// raises OnHeroPlayed.
			if (_energyState.Value >= _currentBattleCard.cardInfo.energyCost) {
				if(_currentBattleCard != null)
				{
					_currentBattleCard.anim.SetBool("Selected", false);

					controllerTower.controllerBattle.SpawnEnergyDeductVisual(new EnergyDeductInfo(_currentBattleCard.cardInfo.energyCost, platform.transform.position));
					controllerTower.PlaceHero (_currentBattleCard.cardInfo, platform.platformId, true, true);
					controllerTower.SetPlatformSelections(false, null);

					// The selected card is cleared after returning it, so a second press cannot
					// place the same card twice.
					controllerBattleHand.ReturnCardToDeck(_currentBattleCard.handId, transDeck);
					_currentBattleCard = null;
				}
			} else {
				if(Locator.AudioManager != null)
                {
                    Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
                }    
			}
        }
    }

	/// <summary>
	/// Call me when a battle hero has been placed from mouse up event
	/// </summary>
    public void OnPlatformMouseUpDuringSelection(S_BattlePlatform platform)
    {
        // Drag-drop variant: unlike the press path it spawns no deduct visual, leaves platform
        // highlights untouched and plays no sound when energy is short.
        if (_currentBattleCard != null)
        {
			if (_energyState.Value >= _currentBattleCard.cardInfo.energyCost) {
				if(_currentBattleCard != null)
				{
					_currentBattleCard.anim.SetBool("Selected", false);
					controllerTower.PlaceHero (_currentBattleCard.cardInfo, platform.platformId, true, true);
					controllerBattleHand.ReturnCardToDeck(_currentBattleCard.handId, transDeck);
					_currentBattleCard = null;
				}
			}
        }
    }

    #region EVENT CALLBACKS
    public void OnTowerPlayedHero(object sender, PlayHeroInfo info)
    {
        // Deducts by incrementing with a negated cost, so the change goes through the same event
        // path as gains.
        IncrementEnergyValue(info.energyCost * -1);
    }

	public void OnEnergyChanged(object sender, EnergyState info)
	{
		energyText.text = info.Value.ToString ();

		// Shake and EnergyFull animations are toggled only when fullness flips, not on every
		// change.
		if(_energyFullFlag != info.EnergyFull)
		{
			if(info.EnergyFull)
			{
                _anim.SetBool("EnergyFull", true);

				foreach(S_BattleCard battleCard in _battleCards)
				{
					if(battleCard.anim.isInitialized)
					{
						battleCard.anim.SetBool("Shake", true);
					}
				}
			}
			else
			{
                _anim.SetBool("EnergyFull", false);

				foreach(S_BattleCard battleCard in _battleCards)
				{
					if(battleCard.anim.isInitialized)
					{
						battleCard.anim.SetBool("Shake", false);
					}
				}
			}

			_energyFullFlag = info.EnergyFull;
		}

        _anim.Play("EnergyChanged");

        // On a loss the main bar stays at the old value and the overlay takes that value too,
        // until OnEnergyLossAnimDone moves both to the new value; a gain moves the bar at once.
        if (energyBar.value > info.Value)
        {
            _anim.Play("EnergyLoss");
            energyOverlayBar.value = energyBar.value;

            requiredHeroEnergySlider.value = 0;
        }
        else
        {
            energyBar.value = info.Value;
        }
	}
	/// <summary>
	/// Event callback is called when animator sends back the message "Energy loss anim done"
	/// energyBar.value is updated after loss animation is done
	/// </summary>
	public void OnEnergyLossAnimDone()
	{
        energyBar.value = _energyState.Value;
        energyOverlayBar.value = energyBar.value;
    }

    public void OnTileSwapEnd(object sender, EventArgs args)
    {
    }

    public void OnTileSwiped(object sender, TileSwipedInfo args)
    {
    }

    public void OnPowerTileSwiped(object sender, TileSwipedInfo args)
    {
    }

    public void OnFillDone(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Each color feeds its matching hero type; without a particle controller or grid, charges are
    /// applied at once instead of by flying particles.
    /// </summary>
    public void OnTilesCleared(object sender, ClearedTiles args)
    {
        int clearedCount = UnityEngine.Random.Range(0, args.clearedPositions.Count);
        Vector2 tilePos;

        C_Grid grid = (C_Grid)sender;



        if (args.red > 0)
        {
            if (_controllerTileParticle != null && grid != null)
            {
                tilePos = args.GetTilePosition(ColorType.RED);
                tilePos = grid.GetWorldPosition(tilePos.x, tilePos.y);

                foreach (S_Unit unit in controllerTower.unitList)
                {
                    if (unit.heroType == HeroType.HERO_TYPE_ATTACKER)
                    {
                        _controllerTileParticle.SpawnTileParticleToUnit(ColorType.RED, tilePos, unit.transform.position, unit, args.red, OnTileParticleReachedHero);
                    }
                }
                // Every cleared color also sends its tile count to the energy icon, in addition to
                // the hero charges.
                _controllerTileParticle.SpawnTileParticleToEnergy(ColorType.ANY, tilePos, _energyCollectPos, args.red, OnTileParticleReachedEnergy);
            }
            else
            {
                controllerTower.DistributeBullets(HeroType.HERO_TYPE_ATTACKER, args.red);
            }
        }
        if (args.green > 0)
        {
            if (_controllerTileParticle != null && grid != null)
            {
                tilePos = args.GetTilePosition(ColorType.GREEN);
                tilePos = grid.GetWorldPosition(tilePos.x, tilePos.y);
                foreach (S_Unit unit in controllerTower.unitList)
                {
                    if (unit.heroType == HeroType.HERO_TYPE_HEALER)
                    {
                        _controllerTileParticle.SpawnTileParticleToUnit (ColorType.GREEN, tilePos, unit.transform.position, unit, args.green, OnTileParticleReachedHero);
                    }
                }
                _controllerTileParticle.SpawnTileParticleToEnergy (ColorType.ANY, tilePos, _energyCollectPos, args.green, OnTileParticleReachedEnergy);
            }
            else
            {
                controllerTower.DistributeBullets(HeroType.HERO_TYPE_HEALER, args.green);
            }
        }
        if (args.blue > 0)
        {
            if (_controllerTileParticle != null && grid != null)
            {
                tilePos = args.GetTilePosition(ColorType.BLUE);
                tilePos = grid.GetWorldPosition(tilePos.x, tilePos.y);
                foreach (S_Unit unit in controllerTower.unitList)
                {
                    if (unit.heroType == HeroType.HERO_TYPE_DISRUPTOR)
                    {
                        _controllerTileParticle.SpawnTileParticleToUnit (ColorType.BLUE, tilePos, unit.transform.position, unit, args.blue, OnTileParticleReachedHero);
                    }
                }
                _controllerTileParticle.SpawnTileParticleToEnergy (ColorType.ANY, tilePos, _energyCollectPos, args.blue, OnTileParticleReachedEnergy);
            }
            else
            {
                controllerTower.DistributeBullets(HeroType.HERO_TYPE_DISRUPTOR, args.blue);
            }
        }
        if (args.purple > 0)
        {
            if (_controllerTileParticle != null && grid != null)
            {
                tilePos = args.GetTilePosition(ColorType.PURPLE);
                tilePos = grid.GetWorldPosition(tilePos.x, tilePos.y);
                foreach (S_Unit unit in controllerTower.unitList)
                {
                    if (unit.heroType == HeroType.HERO_TYPE_DEFENDER)
                    {
                        _controllerTileParticle.SpawnTileParticleToUnit (ColorType.PURPLE, tilePos, unit.transform.position, unit, args.purple, OnTileParticleReachedHero);
                    }
                }
                _controllerTileParticle.SpawnTileParticleToEnergy (ColorType.ANY, tilePos, _energyCollectPos, args.purple, OnTileParticleReachedEnergy);
            }
            else
            {
                controllerTower.DistributeBullets(HeroType.HERO_TYPE_DEFENDER, args.purple);
            }
        }
        if (args.yellow > 0)
        {
            if (_controllerTileParticle != null && grid != null)
            {
                tilePos = args.GetTilePosition(ColorType.YELLOW);
                tilePos = grid.GetWorldPosition(tilePos.x, tilePos.y);
			}
			else 
			{
				// Without a grid, yellow particles start from world origin.
				tilePos = Vector2.zero;
			}

            HashSet<HeroType> towerUnits = controllerTower.GetTowerUnitTypes();
            // With no units on the tower, yellow tiles give only energy.
            if (towerUnits.Count > 0)
            {
                _redCount = 0;
                _greenCount = 0;
                _blueCount = 0;
                _purpleCount = 0;

                _yellowCount = args.yellow;
                

                // Deals yellow tiles round-robin over the hero types present, in attacker, healer,
                // disruptor, defender order. Example: 5 yellow with only attackers and defenders
                // gives 3 red and 2 purple.
                while (_yellowCount > 0)
                {
                    if (towerUnits.Contains(HeroType.HERO_TYPE_ATTACKER))
                    {
                        _redCount++;
                        _yellowCount--;
                        if (_yellowCount <= 0)
                        {
                            break;
                        }
                    }
                    if (towerUnits.Contains(HeroType.HERO_TYPE_HEALER) && _yellowCount > 0)
                    {
                        _greenCount++;
                        _yellowCount--;
                        if (_yellowCount <= 0)
                        {
                            break;
                        }
                    }
                    if (towerUnits.Contains(HeroType.HERO_TYPE_DISRUPTOR) && _yellowCount > 0)
                    {
                        _blueCount++;
                        _yellowCount--;
                        if (_yellowCount <= 0)
                        {
                            break;
                        }
                    }
                    if (towerUnits.Contains(HeroType.HERO_TYPE_DEFENDER) && _yellowCount > 0)
                    {
                        _purpleCount++;
                        _yellowCount--;
                        if (_yellowCount <= 0)
                        {
                            break;
                        }
                    }
                }
               
                if (_redCount > 0)
                {
                    if (_controllerTileParticle != null && grid != null)
                    {
                        foreach (S_Unit unit in controllerTower.unitList)
                        {
                            if (unit.heroType == HeroType.HERO_TYPE_ATTACKER)
                            {
                                _controllerTileParticle.SpawnTileParticleToUnit (ColorType.YELLOW, tilePos, unit.transform.position, unit, _redCount, OnTileParticleReachedHero);
                            }
                        }
                    }
					else
					{
                        controllerTower.DistributeBullets(HeroType.HERO_TYPE_ATTACKER, _redCount);
                    }
                }
                if (_greenCount > 0)
                {
                    if (_controllerTileParticle != null && grid != null)
                    {
                        foreach (S_Unit unit in controllerTower.unitList)
                        {
                            if (unit.heroType == HeroType.HERO_TYPE_HEALER)
                            {
                                _controllerTileParticle.SpawnTileParticleToUnit (ColorType.YELLOW, tilePos, unit.transform.position, unit, _greenCount, OnTileParticleReachedHero);
                            }
                        }
                    }
					else
					{
                        controllerTower.DistributeBullets(HeroType.HERO_TYPE_HEALER, _greenCount);
                    }
                }
                if (_blueCount > 0)
                {
					if (_controllerTileParticle != null && grid != null)
                    {
                        foreach (S_Unit unit in controllerTower.unitList)
                        {
                            if (unit.heroType == HeroType.HERO_TYPE_DISRUPTOR)
                            {
                                _controllerTileParticle.SpawnTileParticleToUnit (ColorType.YELLOW, tilePos, unit.transform.position, unit, _blueCount, OnTileParticleReachedHero);
                            }
                        }
                    }
					else
					{
                        controllerTower.DistributeBullets(HeroType.HERO_TYPE_DISRUPTOR, _blueCount);
                    }
                }
                if (_purpleCount > 0)
                {
					if (_controllerTileParticle != null && grid != null)
                    {
                        foreach (S_Unit unit in controllerTower.unitList)
                        {
                            if (unit.heroType == HeroType.HERO_TYPE_DEFENDER)
                            {
                                _controllerTileParticle.SpawnTileParticleToUnit (ColorType.YELLOW, tilePos, unit.transform.position, unit, _purpleCount, OnTileParticleReachedHero);
                            }
                        }
                    }
					else
					{
                        controllerTower.DistributeBullets(HeroType.HERO_TYPE_DEFENDER, _purpleCount);
                    }
                }
            }

            if (_controllerTileParticle != null && grid != null)
            {
                _controllerTileParticle.SpawnTileParticleToEnergy (ColorType.ANY, tilePos, _energyCollectPos, args.yellow, OnTileParticleReachedEnergy);
            }

        }

		// With no particle controller no energy callback will arrive, so all cleared tiles become
		// energy at once.
		if (_controllerTileParticle == null)
		{
			OnTileParticleReachedEnergy (args.TotalTileCount);
		}
    }

    public void OnTileParticleReachedEnergy(int count)
	{
		// In overtime each tile is worth energyGainMultiplier energy, e.g. 4 tiles with multiplier
		// 2 give 8.
		if(overtime)
		{
			IncrementEnergyValue (count * towerControlSettings.energyGainMultiplier);
		}
		else
		{
			IncrementEnergyValue (count);
		}
    }

    public void OnTileParticleReachedHero(S_Unit unit, int count)
    {
        controllerTower.DistributeBulletToHero(unit, count);
    }
    #endregion
    #endregion
    void Update()
    {
#if UNITY_EDITOR
		if(Input.GetKeyDown(KeyCode.V))
		{
			controllerTower.DistributeSpecialBullets (HeroType.HERO_TYPE_ATTACKER, 5);
		}

		if(Input.GetKeyDown(KeyCode.B))
		{
			S_Unit[] units = controllerTower.GetTowerUnits ();
			foreach (S_Unit unit in units)
			{
				unit.ActivateSpecial (false);
			}
		}
#endif
	}
}
