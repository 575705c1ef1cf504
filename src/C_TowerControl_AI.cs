/*
 * Drives an AI opponent from settings and game-time ticks. InitializeAIControl builds one AICard
 * per deck entry and the energy state. StartTowerControl then runs StartAI, which starts the draw
 * and special-check coroutines, copies the timeframe tables and subscribes OnGameTimeTick. On each
 * tick, timeframe indices advance as the time left falls, and when a scheduled time is reached the
 * AI plays a card, distributes bullets or gains energy. The hand count changes through
 * AddCardToHand and PlayCard, and OnHandStateChanged restarts drawing when there is room. Setting
 * stopAi ends the loops and makes ticks return early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_TowerControl_AI : C_TowerControl {
    /// <summary>
    /// Makes the first OnGameTimeTick seed all schedules from the current time left.
    /// </summary>
    private bool firstTick = true;

	#region Energy and Cards
		public event System.EventHandler<EnergyState> OnEnergyValueChanged;
		/// <summary>
		/// Set while a draw coroutine runs, so OnHandStateChanged does not start a second one.
		/// </summary>
		private bool _drawingCard;

		private int _cardsInDeck;
		private int _cardsInHand;

		[SerializeField]
		private EnergyState _energyState;
		[SerializeField]
		private AICard[] _cards;
	#endregion

	#region GainEnergy
        /// <summary>
        /// Starts at -1, so the first tick compares the time left against entry 0's timeframe.
        /// </summary>
        private int _energyGainTimeframeIndex;
		private TimeframeMMInt[] energyGainTimeframeMMInt;
	#endregion

	#region PlayCard
        private int _playcardTimeframeIndex;
		private TimeframeFloat[] playcardTimeframeInt;
	#endregion

	#region DistibuteBullet
        private int _distributeBulletMinCountPerTick;
		private int _distributeBulletMaxCountPerTick;
        private int _distributeBulletTimeframeIndex;
		private TimeframeFloat[] distributeBulletTimeframeInt;
	#endregion

	#region AI Settings so and battle settings so
        private SO_AISettings _aiSettings;
		[SerializeField]
		private PlayerBattleSettings _playerBattleSettings;

		/// <summary>
		/// InitializeAIControl keeps a value set here and only falls back to its argument when none
		/// was set. The deck, however, always comes from the argument.
		/// </summary>
		public SO_AISettings AiSettings {
			set { _aiSettings = value; }
		}
	#endregion

	#region Coroutine stopper
		public bool stopAi = false;
	#endregion

	#region Initialize
		public override void StartTowerControl() {
			StartCoroutine(StartAI());
		}

		/// <summary>
		/// Must run before StartTowerControl, because StartAI reads both settings objects.
		/// </summary>
		public IEnumerator InitializeAIControl(PlayerBattleSettings playerSettings, SO_AISettings aiSettings) {
			if(_aiSettings == null) {
				_aiSettings = aiSettings;
			}
			_playerBattleSettings = playerSettings;

			_cardsInDeck = aiSettings.aiDeck.cards.Length;
			_cards = new AICard[_cardsInDeck];
			for(int i = 0; i < _cardsInDeck; i++) {
				// Generate new card based on the hero card info
				AICard newCard = new AICard();
				// Each card's stats come from its level and the static hero data for its hero id.
				newCard.heroCard = G_FormulaOne.GenerateHeroCard(aiSettings.aiDeck.cards[i].level, D_AllStaticDatas.GetHeroCardInfo(aiSettings.aiDeck.cards[i].heroId));
				newCard.inHand = false;

				// Add to the card list
				_cards[i] = newCard;
			}

			_energyState = new EnergyState(_playerBattleSettings.minEnergy, _playerBattleSettings.maxEnergy);
			// The energy state starts at the configured initial value, inside the configured min
			// and max.
			_energyState.Value = _playerBattleSettings.initialEnergy;
			yield return null;
		}

        /// <summary>
        /// Every schedule index is reset to -1 here, and the first game tick then fills in the next
        /// times.
        /// </summary>
        public IEnumerator StartAI() {
			// Start draw card coroutine
			StartCoroutine(DrawCardRoutine(_playerBattleSettings.initialDrawWaitTime));

			// Energy Gain settings
			_energyGainTimeframeIndex = -1;
			_energyGainWaitTime = _aiSettings.energyGainWaitTime;
			energyGainTimeframeMMInt = _aiSettings.energyGainCountPerTick;

			_playcardTimeframeIndex = -1;
			playcardTimeframeInt = _aiSettings.playCardWaitTime;

			// Distribute Bullet settings
			_distributeBulletTimeframeIndex = -1;
			_distributeBulletMinCountPerTick = _aiSettings.distributeBulletMinCountPerTick;
            _distributeBulletMaxCountPerTick = _aiSettings.distributeBulletMaxCountPerTick;
			distributeBulletTimeframeInt = _aiSettings.distributeBulletWaitTime;

			// Start check special ready loop
			StartCoroutine(CheckSpecialReady(_aiSettings.checkSpecialReadyWaitTime, _aiSettings.specialReadyDelayMin, _aiSettings.specialReadyDelayMax));

            // From here on the battle's clock, not a coroutine, paces card plays, bullets and
            // energy.
            controllerTower.controllerBattle.OnGameTimeTick += OnGameTimeTick;
			
			yield break;
        }
	#endregion

	#region Available Card Pool
		/// <summary>
		/// Drawing stops once 4 cards are in hand.
		/// </summary>
		private int MAX_CARDS_IN_HAND = 4;
		public bool HandsFull {
			get { return _cardsInHand >= MAX_CARDS_IN_HAND; }
		}

		/// <summary>
		/// Each call counts one card in and may restart drawing through OnHandStateChanged.
		/// </summary>
		public void AddCardToHand(AICard card) {
			card.inHand = true;
			_cardsInHand ++;
			OnHandStateChanged();
		}

		public void PlayCard(AICard card) {
			card.inHand = false;
			_cardsInHand --;
			OnHandStateChanged();
		}
	#endregion

	#region Coroutine Manager
        public IEnumerator DoUnitSpecial(float waitTime, S_Unit unit) {
			yield return new WaitForSeconds(waitTime);
			// The wait may outlast the unit. Unity's null check also catches a destroyed unit.
			if(unit != null && unit.gameObject != null) {
				unit.ActivateSpecial(true);
			}
		}

		public IEnumerator DistributeSpecialBulletRoutine(float waitTime, int countPerTick) {
			while(true) {
				yield return new WaitForSeconds(waitTime);
				if(controllerTower.HasUnit) {
					// The integer Random.Range excludes its max, so this picks 0 to 3 and casts it
					// to a HeroType.
					int randomNum = Random.Range(0, 4); // From 0 to 3
					controllerTower.DistributeSpecialBullets((HeroType)randomNum, countPerTick);
				}
			}
		}

		/// <summary>
		/// On each pass, every unit that reports its special as ready gets a special after its own
		/// random delay.
		/// </summary>
		public IEnumerator CheckSpecialReady(float waitTime, float specialDelayMin, float specialDelayMax) {
			while(true) {
				yield return new WaitForSeconds(waitTime);
				if(stopAi) {
					yield break;
				}

				foreach(S_Unit unit in controllerTower.unitList) {
					if(unit.SpecialReady) StartCoroutine(DoUnitSpecial(Random.Range(specialDelayMin, specialDelayMax), unit));
				}
			}
		}

		public IEnumerator PlayCardRoutine(float waitTime) {
			HeroCard chosenCard = null;
			int chosenPlatform = -1;
			while(true) {
				yield return new WaitForSeconds(waitTime);

				if(stopAi) yield break;

				if(!controllerTower.PlatformsFull && _cardsInHand > 0) {
					chosenCard = GetBestCardInHand();
					if(chosenCard != null) {
						chosenPlatform = GetBestPlatform();
						if(chosenPlatform != -1) {
							controllerTower.PlaceHero(chosenCard, chosenPlatform, false, true, null, false, true);
							OnTowerPlayedHero(this, new PlayHeroInfo(chosenCard, chosenPlatform));
						}
					}
				}
			}
		}

		public IEnumerator DistributeBulletRoutine(float waitTime, int countPerTick) {
			while(true) {
				yield return new WaitForSeconds(waitTime);

				if(stopAi) yield break;

				if(controllerTower.HasUnit) {
					int randomNum = Random.Range(0, 4); // From 0 to 3
					controllerTower.DistributeBullets((HeroType)randomNum, countPerTick);
				}
			}
		}

		public void DistributeBullet(int count) {
			if(controllerTower.HasUnit) {
				int randomNum = Random.Range(0, 4); // From 0 to 3
				controllerTower.DistributeBullets((HeroType)randomNum, count);
			}
		}

		/// <summary>
		/// The hero is placed first, then its cost is paid through OnTowerPlayedHero, and then the
		/// matching AICard leaves the hand. That last step may start a refill draw.
		/// </summary>
		public void PlayCard() {
			HeroCard chosenCard = null;
			int chosenPlatform = -1;
			if(!controllerTower.PlatformsFull && _cardsInHand > 0) {
				chosenCard = GetBestCardInHand();
				if(chosenCard != null) {
					chosenPlatform = GetBestPlatform();
					if(chosenPlatform != -1) {
						controllerTower.PlaceHero(chosenCard, chosenPlatform, false, true, null, false, true);
						OnTowerPlayedHero(this, new PlayHeroInfo(chosenCard, chosenPlatform));
						// The match is by reference to the same HeroCard returned by
						// GetBestCardInHand.
						PlayCard(System.Array.Find(_cards, c => c.heroCard == chosenCard));
					}
				}
			}
		}

		public IEnumerator EnergyGainRoutine(float waitTime, int countPerTick) {
			while(true) {
				yield return new WaitForSeconds(waitTime);

				if(stopAi) yield break;

				if(!_energyState.EnergyFull) {
					if(overtime) {
						// In overtime each gain is multiplied, for example 2 × 3 = 6.
						IncrementEnergyValue(countPerTick * towerControlSettings.energyGainMultiplier);
					} else {
						IncrementEnergyValue(countPerTick);
					}
				}
			}
		}

		/// <summary>
		/// Draws one random card that is not yet in hand each wait. It ends when the hand is full
		/// or when every deck card is already in hand.
		/// </summary>
		public IEnumerator DrawCardRoutine(float drawWaitTime) {
			_drawingCard = true;
			while(true) {
				yield return new WaitForSeconds(drawWaitTime);

				if(stopAi) yield break;

				if(!HandsFull) {
					int randomNum = Random.Range(0, _cardsInDeck);
					int initialNum =  randomNum;
					// The scan wraps around the deck. With 5 cards starting at 3, it checks 3, 4,
					// 0, 1, 2, and returning to 3 means no card is left to draw.
					while(_cards[randomNum].inHand) {
						randomNum++;
						if(randomNum >= _cardsInDeck) randomNum = 0;
						if(randomNum == initialNum) {
							_drawingCard = false;
							yield break;
						}
					}
					// AddCardToHand calls OnHandStateChanged, but _drawingCard is still true, so
					// no second routine starts.
					AddCardToHand(_cards[randomNum]);
				} else {
					break;
				}
			}
			_drawingCard = false;
		}
	#endregion
	
	#region Resource Manipulation
		/// <summary>
		/// The name notwithstanding, this starts at a random card and returns the first one in hand
		/// that the current energy covers, wrapping once. It returns null if none fits.
		/// </summary>
		public HeroCard GetBestCardInHand() {
			int randomNum = Random.Range(0, _cardsInDeck);
			int initialNum =  randomNum;
			while(!_cards[randomNum].inHand || _energyState.Value < _cards[randomNum].heroCard.energyCost) {
				randomNum++;
				if(randomNum >= _cardsInDeck) randomNum = 0;
				if(randomNum == initialNum) return null;
			}
			return _cards[randomNum].heroCard;
		}

		public int GetBestPlatform() {
			// Platform 2 is preferred whenever it is free. Otherwise the search wraps from a
			// random start.
			if(controllerTower.CheckPlatformAvailable(2)) return 2;

			int maxPlatformNum = controllerTower.battlePlatforms.Length;
			int randomNum = Random.Range(0, maxPlatformNum);
			int initialNum =  randomNum;
			while(!controllerTower.CheckPlatformAvailable(randomNum)) {
				randomNum++;
				if(randomNum >= maxPlatformNum) randomNum = 0;
				if(randomNum == initialNum) {
					Debug.Log("AI: NO AVAILABLE PLATFORM TO PLACE UNIT");
					return -1;
				}
			}
			return randomNum;
		}

		/// <summary>
		/// Listeners receive the state object itself after each change.
		/// </summary>
		public void SetEnergyValue(int value) {
			_energyState.Value = value;
			if(OnEnergyValueChanged != null) {
				OnEnergyValueChanged(this, _energyState);
			}
		}

		public void IncrementEnergyValue(int value) {
			_energyState.Value += value;
			if(OnEnergyValueChanged != null) {
				OnEnergyValueChanged(this, _energyState);
			}
		}
	#endregion

	#region Event Handlers
		public void OnHandStateChanged() {
			// A refill draw starts only if none is running and the hand has room.
			if(!_drawingCard && !HandsFull) {
				StartCoroutine(DrawCardRoutine(_playerBattleSettings.refillDrawWaitTime));
			}
		}

		public void OnTowerPlayedHero(object sender, PlayHeroInfo info) {
			// Deducts the played hero's cost, for example 10 energy minus cost 4 leaves 6.
			IncrementEnergyValue(info.energyCost * -1);
		}

	#endregion

	#region EventListeners

        /// <summary>
        /// The time left decreases over the battle, and each schedule stores the time-left value at
        /// which it fires next.
        /// </summary>
        public void OnGameTimeTick(object sender, GameTimeInfo info) {
			if(stopAi) return;
			float timeLeft = info.timeLeft;
			if(firstTick) {
				OnFirstGameTick(timeLeft);
				firstTick = false;
			}

			// Playcard check
			if(_playcardTimeframeIndex < playcardTimeframeInt.Length - 1 && timeLeft <= playcardTimeframeInt[_playcardTimeframeIndex + 1].timeframe) {
				_playcardTimeframeIndex ++;
			}
			// Fires on the tick that reaches the scheduled value. For example, with timeLeft 60 and
			// a wait of 5, it fires at 55, then 50.
			if(_playcardNextTime >= timeLeft) {
				PlayCard();
				_playcardNextTime -= playcardTimeframeInt[_playcardTimeframeIndex].value;
			}

			// Distribute Bullet

			if(_distributeBulletTimeframeIndex < distributeBulletTimeframeInt.Length - 1 && timeLeft <= distributeBulletTimeframeInt[_distributeBulletTimeframeIndex + 1].timeframe) {
				_distributeBulletTimeframeIndex ++;
			}
			if(_distributeBulletNextTime >= timeLeft) {
				// Adding 1 makes the max count inclusive, so min 1 and max 3 gives 1, 2 or 3.
				DistributeBullet(Random.Range(_distributeBulletMinCountPerTick, _distributeBulletMaxCountPerTick+1));
				_distributeBulletNextTime -= distributeBulletTimeframeInt[_distributeBulletTimeframeIndex].value;
			}

			// Energy Gain
			if(_energyGainTimeframeIndex < energyGainTimeframeMMInt.Length - 1 && timeLeft <= energyGainTimeframeMMInt[_energyGainTimeframeIndex + 1].timeframe) {
				_energyGainTimeframeIndex ++;
			}
			// Same check as the play-card one. A tick with full energy still advances the schedule.
			if(_energyGainNextTime >= timeLeft) {
				if(!_energyState.EnergyFull) {
					// The gain is drawn from the current timeframe's min and max, both inclusive.
					int randomValue = Random.Range(energyGainTimeframeMMInt[_energyGainTimeframeIndex].minValue, energyGainTimeframeMMInt[_energyGainTimeframeIndex].maxValue + 1);
					if(overtime) {
						IncrementEnergyValue(randomValue * towerControlSettings.energyGainMultiplier);
					} else {
						IncrementEnergyValue(randomValue);
					}
				}
				// Energy uses the fixed wait from settings rather than a per-timeframe value.
				_energyGainNextTime -= _energyGainWaitTime;
			}
		}

		/// <summary>
		/// These starting values are replaced before use. StartAI overwrites the wait time, and the
		/// first tick sets every next time.
		/// </summary>
		private float _energyGainNextTime = -0.25f;
		private float _energyGainWaitTime = -0.25f;

		private float _playcardNextTime = -1f;

		private float _distributeBulletNextTime = -0.25f;

		/// <summary>
		/// Used for one time initialization of all sequential functions. Should only run ONCE.
		/// </summary>
		/// <param name="time">Current time</param>
		public void OnFirstGameTick(float time) {
			// Play Card
			_playcardNextTime = time - playcardTimeframeInt[0].value;

			// Distribute Bullet Countdown
			_distributeBulletNextTime = time - distributeBulletTimeframeInt[0].value;

			// Energy Gain Countdown
			_energyGainNextTime = time - _energyGainWaitTime;
		}
	#endregion
}
