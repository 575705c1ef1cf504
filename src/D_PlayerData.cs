/*
 * Holds one player's profile in memory: currencies, trophies, crown-chest progress, owned heroes,
 * deck, chests, consumables, shop offers and counters, built from the serializable record classes
 * further down. D_PlayerData is created either with starter values or from a PlayerDataContainer,
 * and is then read and changed through its properties. The gold and gem setters clamp to
 * 0..9999999 and record the net change. The trophy setter clamps at zero and tracks the highest
 * value, and the crown counter setter obeys a collect flag and a cap. Hero and consumable lookups
 * scan their lists in order, and the consumable lookup appends an entry when none matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class D_PlayerData {
	/// <summary>
	/// Net change applied by the latest PlayerGold or PlayerGems set, after clamping; read back
	/// through LastGoldIncrement and LastGemIncrement.
	/// </summary>
	private int _lastGoldIncrement, _lastGemIncrement;
	private string _playerName = string.Empty;
	private int _playerGold = 0;
	private int _playerGems = 0;
	private int _playerTrophies;
	private int _highestTrophy;
	private int _playerExperience;
	private int _playerLevelOnLogin = 1;
	private int _tutorialProgress = 0;
	private int _gameFinished;
	/// <summary>
	/// Cap that the CrownChestCounter setter clamps to, exposed as CrownChestMax.
	/// </summary>
	private int _maxCrownChestCounter = 10;
	private int _maxCurrentDeckCards = 6;
	private int _maxChestSlots = 7;
	private double _currentDeckCost;

	private PD_CrownChest _crownChestData;
	private PD_AllHeroCollections _playerAllHeroes;
	private PD_CurrentDeck _currentDeck;
	private PD_ChestOwned _chestOwned;
	private PD_ShopHeroesInfo _shopHeroes;
	private PD_Consumables _consumables;
	private PD_AdditionalInfo _additionalInfo;
	private ShopPromotionsInfo _shopPromoInfo;
	private List<LeaderboardRewardInfos> _leaderboardRewardInfos;

	/// <summary>
	/// Four heroes with 100 cards each, used as the shop stock by the constructor that takes a
	/// PlayerDataContainer; the list is assigned rather than copied, so edits through
	/// ShopHeroesData.heroesForSale change this field's list.
	/// </summary>
	private List<ShopHeroData> _defaultHeroToBuy = new List<ShopHeroData>()
	{ 
			new ShopHeroData(HeroId.COMBATWOMBAT, 100),
			new ShopHeroData(HeroId.PLATYPUSREX, 100),
			new ShopHeroData(HeroId.HAPPYHORSIE, 100),
			new ShopHeroData(HeroId.SQUARREL, 100)
	};

	private List<ChestSlotId> _allChestSlots = new List<ChestSlotId>(){ ChestSlotId.CHEST_SLOT_NORMAL1, 
																		ChestSlotId.CHEST_SLOT_NORMAL2, 
																		ChestSlotId.CHEST_SLOT_NORMAL3, 
																		ChestSlotId.CHEST_SLOT_NORMAL4
																    };

	/// <summary>
	/// Six deck slots with only the third holding a hero; both constructors assign this list to the
	/// deck by reference, so the deck and this field share one list.
	/// </summary>
	private List<HeroId> _defaultCurrentDeck = new List<HeroId>(){ 
		HeroId.HERO_ID_NOHERO, 
		HeroId.HERO_ID_NOHERO, 
		HeroId.SQUARREL,
		HeroId.HERO_ID_NOHERO,
		HeroId.HERO_ID_NOHERO, 
		HeroId.HERO_ID_NOHERO
	};

	/// <summary>
	/// Only the default constructor uses this: the owned-chest list is set to this instance, so the
	/// starter chests are added into it.
	/// </summary>
	private List<PD_OwnedChestInfo> _testOwnedChest = new List<PD_OwnedChestInfo>();
	/// <summary>
	/// Heroes the default constructor grants, each at level 1 with 0 cards.
	/// </summary>
	private HeroId[] newGameHeroIdArray = {HeroId.SQUARREL};
	public bool CanUnlockChest = true;

	/// <summary>
	/// Builds a starter profile. Trophies are written to the field, not through PlayerTrophies, so
	/// PlayerHighestTrophy stays 0 and C_PlayerManager is not updated here.
	/// </summary>
	public D_PlayerData() {
		_playerGold = 0;
		_playerGems = 5000;
		_playerExperience = 0;
		_playerTrophies = 3000;
		_currentDeckCost = 0;
		_playerName = "Brightfox";
		_gameFinished = 1;
		_leaderboardRewardInfos = new List<LeaderboardRewardInfos>();

		_playerAllHeroes = new PD_AllHeroCollections();
		_currentDeck = new PD_CurrentDeck();
		_chestOwned = new PD_ChestOwned();
		_chestOwned.allOwnedChest = _testOwnedChest;

		_crownChestData = new PD_CrownChest();
		_crownChestData.canCollectCrown = true;
		_crownChestData.canStartTimer = true;
		_crownChestData.crownCounter = 0;

		_shopHeroes = new PD_ShopHeroesInfo();

		//free chests
		_chestOwned.allOwnedChest.Add(new PD_OwnedChestInfo(
			ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8().AddSeconds( ( D_AllStaticDatas.GetThisChestUnlockDura( ChestRarity.COMMON, 
			AreaId.AREA_FREECHEST) ) + 1).ToString(),
			ChestRarity.COMMON, 
			AreaId.AREA_FREECHEST, 
			ChestSlotId.CHEST_SLOT_FREECHEST)
		);

		// A second common free chest in its own slot; like the first, its timestamp is the time
		// from ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8 plus the free-chest unlock
		// duration plus one second, turned into a string. The crown chest added next uses that
		// time with no offset.
		_chestOwned.allOwnedChest.Add(new PD_OwnedChestInfo(
			ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8().AddSeconds( ( D_AllStaticDatas.GetThisChestUnlockDura( ChestRarity.COMMON,
			AreaId.AREA_FREECHEST ) ) + 1).ToString(),
			ChestRarity.COMMON,
			AreaId.AREA_FREECHEST,
			ChestSlotId.CHEST_SLOT_FREECHEST2 )
		);

		//crown chest
		_chestOwned.allOwnedChest.Add(new PD_OwnedChestInfo(
			ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8().ToString(),
			ChestRarity.COMMON,
			AreaId.AREA_CROWCHEST,
			ChestSlotId.CHEST_SLOT_CROWNCHEST)
		);

		// Assigns the shared default list, so changes to the deck also change _defaultCurrentDeck.
		_currentDeck.currentDeckHeroes = _defaultCurrentDeck;

		// Twelve consumable entries, each with amount 0 and passed false as the unlock flag.
		_consumables = new PD_Consumables();
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.CALLING_CARD, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.ENERGY_BAR, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.FLASH_BANG, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.HONEYCOMB_BARRIER, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.JOLLY_BOMB, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.MAGIC_CUBE, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.OOGLITAR, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.OOGLY_STATUE, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.REPLICATOR_3000, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.SKUNK, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.THE_CLAW, 0, false));
		_consumables.consumablesList.Add(new ConsumablesInfo(ConsumableType.UNDYING_HERO, 0, false));

		for(int i=0, length = newGameHeroIdArray.Length; i < length; i++) {
			_playerAllHeroes.allHeroCollections.Add(new PD_HeroData(
				newGameHeroIdArray[i],
				1, 0
			));
		}

		_additionalInfo = new PD_AdditionalInfo();
		_shopPromoInfo = new ShopPromotionsInfo();

		// Has to run after the hero loop, because it adds a zero play count for each hero already
		// in the collection; with one starter hero that gives one entry.
		for (int i=0; i < _playerAllHeroes.allHeroCollections.Count; i++) {
			_additionalInfo.heroPlayedCount.Add(new HeroPlayedCount(
				_playerAllHeroes.allHeroCollections[i].heroId,
				0
			));
		}

		// Replaces the empty PD_ShopHeroesInfo created earlier. The dimension is derived from the
		// 3000 trophies set above, so the trophy assignment must come before this line.
		_shopHeroes = G_FormulaOne.GetNewShopHeroSets(D_AllStaticDatas.GetPlayerCurrentDimension(_playerTrophies));
	}

	/// <summary>
	/// Builds a profile from a PlayerDataContainer. Each collection it reads, and the array inside
	/// it, must be non-null, or a NullReferenceException is thrown. _additionalInfo and
	/// _leaderboardRewardInfos stay null here, so TotalWinCount needs PlayerAddInfo set first, and
	/// ShopPromoInfo creates its value on first read.
	/// </summary>
	public D_PlayerData(PlayerDataContainer customPlayerData) {
		PlayerDataContainer _pDataContainer = new PlayerDataContainer() {
			playerGold = customPlayerData.playerGold,
			playerGems = customPlayerData.playerGems,
			playerExperience = customPlayerData.playerExperience,
			playerTrophies = customPlayerData.playerTrophies,
			playerName = customPlayerData.playerName,
			playerDeck = customPlayerData.playerDeck,
			heroCollection = customPlayerData.heroCollection,
			chestCollection = customPlayerData.chestCollection,
			crownChest = customPlayerData.crownChest,
			consumableCollection = customPlayerData.consumableCollection
		};

		_playerGold = _pDataContainer.playerGold;
		_playerGems = _pDataContainer.playerGems;
		_playerExperience = _pDataContainer.playerExperience;
		_playerTrophies = _pDataContainer.playerTrophies;
		_currentDeckCost = 0;
		_playerName = _pDataContainer.playerName;

		_playerAllHeroes = new PD_AllHeroCollections();
		// The copy container above carries gold, gems, experience, trophies, name, deck and the
		// hero, chest, crown and consumable collections read below from the one passed in.
		int lHeroCount = _pDataContainer.heroCollection.heroCollections.Length;
		// Hero, chest and consumable entries are added as the same object references the container
		// holds, not copies.
		for (int i = 0; i < lHeroCount; i++) {
			_playerAllHeroes.allHeroCollections.Add(_pDataContainer.heroCollection.heroCollections[i]);
		}

		_currentDeck = new PD_CurrentDeck();
		lHeroCount = _pDataContainer.playerDeck.heroes.Length;
		for (int i = 0; i < lHeroCount; i++) {
			_currentDeck.currentDeckHeroes.Add(_pDataContainer.playerDeck.heroes[i]);
		}

		_chestOwned = new PD_ChestOwned();
		lHeroCount = _pDataContainer.chestCollection.chestCollections.Length;
		for (int i = 0; i < lHeroCount; i++) {
			_chestOwned.allOwnedChest.Add(_pDataContainer.chestCollection.chestCollections[i]);
		}

		_crownChestData = new PD_CrownChest();
		_crownChestData.canCollectCrown = true;
		// Only the counter comes from the container; collecting is enabled whatever the saved
		// state was.
		_crownChestData.crownCounter = _pDataContainer.crownChest.crownCounter;

		// The free chest and crown chest added below go after the loaded chests. Their timestamps
		// use DateTime.Now, the local clock, and the free chest gets the unlock duration plus one
		// second added.
		_shopHeroes = new PD_ShopHeroesInfo();

		//free chest
		_chestOwned.allOwnedChest.Add(new PD_OwnedChestInfo(
				DateTime.Now.AddSeconds( ( D_AllStaticDatas.GetThisChestUnlockDura( ChestRarity.COMMON, AreaId.AREA_FREECHEST) ) + 1).ToString(),
				ChestRarity.COMMON, 
				AreaId.AREA_FREECHEST, 
				ChestSlotId.CHEST_SLOT_FREECHEST)
		);

		//crown chest
		_chestOwned.allOwnedChest.Add(new PD_OwnedChestInfo(
				DateTime.Now.ToString(),
				ChestRarity.COMMON,
				AreaId.AREA_CROWCHEST,
				ChestSlotId.CHEST_SLOT_CROWNCHEST)
		);

		// DateTime.ToString formats with the current culture, so the stored string follows the
		// device's date format.
		_shopHeroes.timestamp = DateTime.Now.ToString();
		// Shared by reference with _defaultHeroToBuy.
		_shopHeroes.heroesForSale = _defaultHeroToBuy;

		_currentDeck.currentDeckHeroes = _defaultCurrentDeck;

		_consumables = new PD_Consumables();
		lHeroCount = _pDataContainer.consumableCollection.consumablesCollections.Length;
		for (int i = 0; i < lHeroCount; i++) {
			_consumables.consumablesList.Add(_pDataContainer.consumableCollection.consumablesCollections[i]);
		}
	}

	//Property
	public string PlayerName { 
		get { return _playerName; }
		set { _playerName = value; }
	}

	public int PlayerHighestTrophy {
		get { return _highestTrophy; }
		set { _highestTrophy = value; }
	}

	public int PlayerLevelOnLogin {
		get { return _playerLevelOnLogin; }
		set { _playerLevelOnLogin = value; }
	}

	/// <summary>
	/// Stores the value, then clamps it into 0..9999999 and records the change actually applied.
	/// Example: with gold at 100, setting -50 first gives an increment of -150, then the clamp
	/// stores 0 and records -100.
	/// </summary>
	public int PlayerGold { 
		get { return _playerGold; }
		set { 
			int lastGold = _playerGold;
			_lastGoldIncrement = (value - _playerGold);
			_playerGold = value;
			if(_playerGold < 0) {
				_playerGold = 0;
				_lastGoldIncrement = -lastGold;
			} else if(_playerGold > 9999999) {
				_playerGold = 9999999;
				_lastGoldIncrement = 9999999 - lastGold;
			}
		}
	}

	/// <summary>
	/// Clamps the same way as PlayerGold. Example: with gems at 9999990, setting 10000005 stores
	/// 9999999 and records LastGemIncrement as 9.
	/// </summary>
	public int PlayerGems { 
		get { return _playerGems; }
		set { 
			int lastGem = _playerGems;
			_lastGemIncrement = (value - _playerGems);
			_playerGems = value;
			if(_playerGems < 0) {
				_playerGems = 0;
				_lastGemIncrement = -lastGem;
			} else if(_playerGems > 9999999) {
				_playerGems = 9999999;
				_lastGemIncrement = 9999999 - lastGem;
			}
		}
	}

	public int LastGoldIncrement { get { return _lastGoldIncrement; } }
	public int LastGemIncrement { get { return _lastGemIncrement; } }
	
	/// <summary>
	/// Writes are ignored while canCollectCrown is false. Values at or above the cap of 10 are
	/// stored as 10; there is no lower clamp, so a negative value is kept.
	/// </summary>
	public int CrownChestCounter { 
		get { return _crownChestData.crownCounter; }
		set {
			if(_crownChestData.canCollectCrown == false)
				return;
			
			_crownChestData.crownCounter = value;
			if(_crownChestData.crownCounter >= _maxCrownChestCounter) {
				_crownChestData.crownCounter = _maxCrownChestCounter;
			}
		}
	}

	public int GameFinished { 
		get { return _gameFinished; }
		set { _gameFinished = value; }
	}

	public bool CanCollectCrown { 
		get { return _crownChestData.canCollectCrown; }
		set { _crownChestData.canCollectCrown = value; }
	}

	public int CrownChestMax { get { return _maxCrownChestCounter; } }

	/// <summary>
	/// Negative values become 0. When the result is greater than or equal to the highest trophy,
	/// the highest is updated, and C_PlayerManager.Instance.PlayerHighestTrophy is set too if that
	/// instance exists. Example: with a highest of 3200, setting 3100 leaves it unchanged, while
	/// setting 3300 makes both 3300.
	/// </summary>
	public int PlayerTrophies { 
		get { return _playerTrophies; }
		set
		{ 
			_playerTrophies = value; 
			if(_playerTrophies < 0)
			{
				_playerTrophies = 0;
			}
			
			if(_playerTrophies >= _highestTrophy) {
				_highestTrophy = _playerTrophies;

				if(C_PlayerManager.Instance != null)
				{
					C_PlayerManager.Instance.PlayerHighestTrophy = _playerTrophies;
				}
			}
		}
	}

	public int PlayerExperience { 
		get { return _playerExperience; }
		set { _playerExperience = value; }
	}

	public int MaxCurrentDeckCards { get { return _maxCurrentDeckCards; } }
	public int MaxChestSlots { get { return _maxChestSlots; } }
	public double CurrentDeckCost { 
		get { return _currentDeckCost; }
		set { _currentDeckCost = value; }
	}

	public int TutorialProgress { 
		get { return _tutorialProgress; }
		set { _tutorialProgress = value; }
	}

	/// <summary>
	/// Goes straight through _additionalInfo, so it throws while that is null.
	/// </summary>
	public int TotalWinCount {
		get { return _additionalInfo.totalWins; }
		set { _additionalInfo.totalWins = value; }
	}

	public List<LeaderboardRewardInfos> AllLeaderboardRewards {
		get {return _leaderboardRewardInfos;}
		set {_leaderboardRewardInfos = value;}
	}
	
	public List<ChestSlotId> AllChestSlots { get { return _allChestSlots; } }
	public PD_AllHeroCollections PlayerHeroes { 
		get { return _playerAllHeroes; }
		set { _playerAllHeroes = value; }
	}

	public PD_CurrentDeck CurrentDeck {
		get { return _currentDeck; }
		set { _currentDeck = value; }
	}

	public PD_ChestOwned ChestOwned {
		get { return _chestOwned; }
		set { _chestOwned = value; }
	}

	public PD_CrownChest CrownChestData {
		get { return _crownChestData; }
		set { _crownChestData = value; }
	}

	public PD_ShopHeroesInfo ShopHeroesData {
		get { return _shopHeroes; }
		set { _shopHeroes = value; }
	}

	/// <summary>
	/// Creates an empty ShopPromotionsInfo on first read, so this getter does not return null.
	/// </summary>
	public ShopPromotionsInfo ShopPromoInfo {
		get {
			if(_shopPromoInfo == null) {
				_shopPromoInfo = new ShopPromotionsInfo();
			}
			return _shopPromoInfo; 
		}
		set { _shopPromoInfo = value; }
	}
		
	public PD_Consumables PlayerConsumables {
		get { return _consumables; }
		set { _consumables = value; }
	}

	public PD_AdditionalInfo PlayerAddInfo {
		get { return _additionalInfo; }
		set { _additionalInfo = value; }
	}

	/// <summary>
	/// Has the same effect as assigning ShopHeroesData.
	/// </summary>
	public void SetShopHeroesInfo(PD_ShopHeroesInfo shopHeroesInfo) {
		_shopHeroes = shopHeroesInfo;
	}

	/// <summary>
	/// Returns the first hero whose heroId matches, or null when the player does not own it, so
	/// callers must check for null.
	/// </summary>
	public PD_HeroData GetHeroDataByHeroId(HeroId heroId) {
		for(int i=0, length = _playerAllHeroes.allHeroCollections.Count; i < length; i++) {
			if(heroId == _playerAllHeroes.allHeroCollections[i].heroId) {
				return _playerAllHeroes.allHeroCollections[i];
			}
		}
		return null;
	}
}

/*
 * Player Serialization Class
 */
[System.Serializable]
public class PD_CrownChest {
	/// <summary>
	/// Kept within D_PlayerData's cap by the CrownChestCounter setter.
	/// </summary>
	public int crownCounter;
	public bool canCollectCrown;
	public bool canStartTimer;
}

[System.Serializable]
public class PD_ChestOwned {
	/// <summary>
	/// Starts empty; the default D_PlayerData constructor replaces it with its own list.
	/// </summary>
	public List<PD_OwnedChestInfo> allOwnedChest = new List<PD_OwnedChestInfo>();
}

[System.Serializable]
public class PD_OwnedChestInfo {
	/// <summary>
	/// Kept as a string; D_PlayerData fills it from DateTime.ToString, and the shorter constructors
	/// here leave it null.
	/// </summary>
	public string timeStamp;
	public ChestRarity chestRarity;
	public AreaId areaId;
	public ChestSlotId slotId;

	public PD_OwnedChestInfo() {
	}

	public PD_OwnedChestInfo(string timeStamp, ChestRarity chestRarity, AreaId areaId, ChestSlotId slotId) {
		this.timeStamp = timeStamp;
		this.chestRarity = chestRarity;
		this.areaId = areaId;
		this.slotId = slotId;
	}

	/// <summary>
	/// Leaves timeStamp null.
	/// </summary>
	public PD_OwnedChestInfo(ChestRarity chestRarity, AreaId areaId, ChestSlotId slotId) {
		this.chestRarity = chestRarity;
		this.areaId = areaId;
		this.slotId = slotId;
	}

	/// <summary>
	/// Leaves timeStamp null and slotId at its enum default.
	/// </summary>
	public PD_OwnedChestInfo(ChestRarity chestRarity, AreaId areaId) {
		this.chestRarity = chestRarity;
		this.areaId = areaId;
	}
}

[System.Serializable]
public class PD_AllHeroCollections {
	public List<PD_HeroData> allHeroCollections = new List<PD_HeroData>();
}

[System.Serializable]
public class PD_HeroData {
	/// <summary>
	/// A value type stored as a field, so all of its fields start at zero.
	/// </summary>
	public struct HeroStats {
		public int totalCard;
		public int upgradeGold;
		public double hp;
		public double speed;
		public double dmg;
		public int expGain;
	}

	public HeroId heroId;
	public int heroLevel;
	public int heroCardCount;
	public HeroStats heroStats;
	public bool isLocked;

	public PD_HeroData() {}
	public PD_HeroData(HeroId _heroId, int _heroLevel, int _heroCards) {
		heroId = _heroId;
		heroLevel = _heroLevel;
		heroCardCount = _heroCards;
	}

	/// <summary>
	/// True when the card count reaches heroStats.totalCard and the level is below GetHeroMaxLevel.
	/// Because totalCard defaults to 0, a hero whose stats were never filled passes the card check
	/// with any count. Example: level 3 with 12 cards, totalCard 10 and a max level of 13 gives
	/// true.
	/// </summary>
	public bool CanBeUpgraded {
		get { return heroCardCount >= heroStats.totalCard && heroLevel < D_AllStaticDatas.GetHeroMaxLevel(); }
	}

}

[System.Serializable]
public class PD_CurrentDeck {
	public List<HeroId> currentDeckHeroes = new List<HeroId>();
}

[System.Serializable]
public class PD_Consumables {
	public List<ConsumablesInfo> consumablesList = new List<ConsumablesInfo>();
	/// <summary>
	/// NO_CONSUMABLE marks that none is selected.
	/// </summary>
	public ConsumableType currentConsumable = ConsumableType.NO_CONSUMABLE;

	/// <summary>
	/// Returns the first entry of that type. If none exists, it appends a new locked entry with
	/// amount 0 and returns it, so a second call returns that same instance and the list grows by
	/// at most one per type.
	/// </summary>
	public ConsumablesInfo GetInfo(ConsumableType consumableId) {
		foreach(ConsumablesInfo con in consumablesList) {
			if(con.consumableType == consumableId) {
				return con;
			}
		}

		//if the consumable is not in the list yet
		ConsumablesInfo newConsumables = new ConsumablesInfo(consumableId, 0, false);
		consumablesList.Add(newConsumables);
		return newConsumables;
	}
}

[System.Serializable]
public class ConsumablesInfo {
	public ConsumableType consumableType;
	public int consumableAmount;
	public bool consumableUnlock;

	/// <summary>
	/// The unlock flag defaults to true when left out, while D_PlayerData and GetInfo pass false.
	/// </summary>
	public ConsumablesInfo(ConsumableType type, int amount, bool unlocked = true) {
		consumableType = type;
		consumableAmount = amount;
		consumableUnlock = unlocked;
	}
}

[System.Serializable]
public class PD_ShopHeroesInfo {
	/// <summary>
	/// Set from DateTime.ToString in the PlayerDataContainer constructor.
	/// </summary>
	public string timestamp;
	public List<ShopHeroData> heroesForSale;
}

[System.Serializable]
public class ShopHeroData {
	public HeroId heroId;
	public int cardRemaining;

	public ShopHeroData(HeroId _heroId, int _cardsAvailable) {
		heroId = _heroId;
		cardRemaining = _cardsAvailable;
	}
}

[System.Serializable]
public class ShopPromotionsInfo {
	public string timestamp;
    public List<string> shopPromoItemId = new List<string>();
}

[System.Serializable]
public class PD_AdditionalInfo {
	public int currentChestCycle;
	public int totalWins, matchPlayed;
	/// <summary>
	/// One entry per hero, seeded with 0 by the default D_PlayerData constructor.
	/// </summary>
	public List<HeroPlayedCount> heroPlayedCount = new List<HeroPlayedCount>();
}

[System.Serializable]
public class HeroPlayedCount {
	public HeroId heroId;
	public int timesPlayed;

	/// <summary>
	/// Stores the hero and its starting count as given.
	/// </summary>
	public HeroPlayedCount(HeroId hero, int playCounter) {
		heroId = hero;
		timesPlayed = playCounter;
	}
}

[System.Serializable]
public class PlayerAdsInfo {
	public string timestamp;
	public int chestQuota;
	public int gemQuota;
}
