/*
 * Loads a fixed set of game data assets from the Resources folder under "99_StaticDatas" into
 * static fields and answers lookups against them: heroes, consumables, chests, shop offers, areas,
 * load paths, colours, AI tiers, player experience and hints. InitializeStaticData fills every
 * field once; many getters call it on demand, but others read their field directly and need it to
 * have run first. Most lookups scan an asset's list in order and return the first entry whose id
 * matches, or null, 0, -1 or a default when none does. The translation getters first check that
 * the id is present in the loaded data, then build an I2 Localization term such as
 * "Hero/<id>/<key>" and resolve it with ScriptLocalization.Get. The fixed chest rarity cycle and
 * the experience table drive reward order and player level.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS1591

public class D_AllStaticDatas
{
	/// <summary>
	/// Set only as the last step of InitializeStaticData, so if a load or the dictionary build
	/// throws partway, the flag stays false and the next call starts the whole load again.
	/// </summary>
	private static bool _initialized = false;
    /// <summary>
    /// Built from _loadedCardData so GetHeroCardInfo and AllStaticHeroCount are keyed lookups; the
    /// raw list in _loadedCardData is still used by the translation, dimension and gain-rate
    /// methods.
    /// </summary>
    private static Dictionary<HeroId, HeroStaticCardInfo> _heroDataDict;
    private static LeaderboardRewardData _leaderboardRewardData;
    private static ShopGemData _shopGemData;
    private static ShopGoldData _shopGoldData;
    private static ShopChestData _shopChestData;
    private static ShopPromotionData _shopPromotionData;
    private static UnitLoadPathData _unitPrefabLoadPathData;
    private static ConsumablesStaticData _consumableStaticData;
    private static SO_ConsumableLoadPathData _consumablePrefabLoadPathData;
    private static AreaStaticInfoData _areaData;
    private static ChestStaticData _loadedChestData;
    private static ColorCodePairingData _colorCodePairingData;
    private static SO_CallingUnitLoadPathData _callingUnitLoadPathData;
    private static SO_AreaAssetsLoadPathData _areaAssetsLoadPathData;
    private static SO_TutorialDataLoadPathData _tutorialDataLoadPathData;
    private static SO_PlayerExpData _playerExpStaticData;
    private static SO_AIStaticData _aiStaticData;
    private static HeroStaticCardData _loadedCardData;
    private static SO_StarShinerPrefabData _starShinerPrefabData;
    private static MatchHintStaticData _matchmakingHintsData;

    /// <summary>
    /// Only exposed through ShopCardResetTime; nothing in this class changes it.
    /// </summary>
    private static int _shopResetTime = 60; //Time left until shop refresh (in secs.)
    public static int ShopCardResetTime
    {
        get
        {
            return _shopResetTime;
        }
    }
    /// <summary>
    /// Fixed order of chest rarities read by position through GetChestRarityOfCycle, for example
    /// index 2 gives RARE and index 5 gives EPIC; its length is reported by
    /// GetChestRarityOfCycleCount.
    /// </summary>
    private static ChestRarity[] _chestCycle = new ChestRarity[]
    {
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.EPIC,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.EPIC,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.EPIC,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.EPIC,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.EPIC, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.EPIC, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.EPIC, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.EPIC, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.RARE, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.EPIC, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.RARE, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.COMMON,
        ChestRarity.COMMON, ChestRarity.COMMON, ChestRarity.RARE
    };

    private static List<HeroId> _dimensionHeroes_One;
    private static List<HeroId> _dimensionHeroes_Two;
    private static List<HeroId> _dimensionHeroes_Three;

	/// <summary>
	/// Each asset is loaded with Resources.Load and cast with "as", so a missing asset or one of
	/// another type leaves its field null and only fails later when a getter reads it.
	/// </summary>
	public static void InitializeStaticData()
	{
        // Makes repeated calls cheap, which is what lets the getters below call this on every
        // access while the flag is false.
        if (_initialized)
        {
            return;
        }    

        _loadedCardData = UnityEngine.Resources.Load("99_StaticDatas/HeroStaticCardData") as HeroStaticCardData;

        _heroDataDict = new Dictionary<HeroId, HeroStaticCardInfo>();
        // Dictionary.Add throws on a repeated heroId, so the card data must list each hero at most
        // once; a null card asset also throws here before _initialized is set.
        foreach(HeroStaticCardInfo info in _loadedCardData.heroStaticCardInfo)
        {
            _heroDataDict.Add(info.heroId, info);
        }


        _leaderboardRewardData = UnityEngine.Resources.Load("99_StaticDatas/LeaderboardRewardStaticData") as LeaderboardRewardData;

        
        _shopGemData = UnityEngine.Resources.Load("99_StaticDatas/ShopGemsData") as ShopGemData;
        _shopGoldData = UnityEngine.Resources.Load("99_StaticDatas/ShopGoldData") as ShopGoldData;
        _shopChestData = UnityEngine.Resources.Load("99_StaticDatas/ShopChestData") as ShopChestData;
        _shopPromotionData = UnityEngine.Resources.Load("99_StaticDatas/ShopPromotionalData") as ShopPromotionData;


        _loadedChestData = UnityEngine.Resources.Load("99_StaticDatas/ChestStaticData") as ChestStaticData;

        _consumableStaticData = UnityEngine.Resources.Load("99_StaticDatas/ConsumablesStaticData") as ConsumablesStaticData;

        _areaData = UnityEngine.Resources.Load("99_StaticDatas/AreaStaticInfo") as AreaStaticInfoData;

        _unitPrefabLoadPathData = UnityEngine.Resources.Load("99_StaticDatas/UnitPrefabLoadPathData") as UnitLoadPathData;
        _consumablePrefabLoadPathData = UnityEngine.Resources.Load("99_StaticDatas/ConsumablePrefabLoadPathData") as SO_ConsumableLoadPathData;

        _colorCodePairingData = UnityEngine.Resources.Load("99_StaticDatas/ColorCodePairingData") as ColorCodePairingData;

        _callingUnitLoadPathData = UnityEngine.Resources.Load("99_StaticDatas/CallingUnitLoadPathData") as SO_CallingUnitLoadPathData;
        _tutorialDataLoadPathData = UnityEngine.Resources.Load("99_StaticDatas/TutorialDataLoadPathData") as SO_TutorialDataLoadPathData;
        _areaAssetsLoadPathData = UnityEngine.Resources.Load("99_StaticDatas/AreaAssetsLoadPathData") as SO_AreaAssetsLoadPathData;

        _playerExpStaticData = UnityEngine.Resources.Load("99_StaticDatas/PlayerExpStaticData") as SO_PlayerExpData;

        _aiStaticData = UnityEngine.Resources.Load("99_StaticDatas/AIStaticData") as SO_AIStaticData;

        _starShinerPrefabData = UnityEngine.Resources.Load("99_StaticDatas/StarShinerPrefabData") as SO_StarShinerPrefabData;

        _matchmakingHintsData = UnityEngine.Resources.Load("99_StaticDatas/MatchHintStaticData") as MatchHintStaticData;

        _initialized = true;
	}

	//Functions
	public static List<LeaderboardRewardInfo> GetAllLeaderboardRewardData()
    {
        // Does not trigger initialization and returns the asset's own list, so callers see and can
        // change the shared data.
        return _leaderboardRewardData.leaderboardRewards;
    }

    /// <summary>
    /// Compares reward ids with string equality and returns the first match; an unknown id logs a
    /// warning and gives null. Does not trigger initialization.
    /// </summary>
    public static LeaderboardRewardInfo GetLeaderboardRewardInfo(string _id)
    {
        for (int i = 0; i < _leaderboardRewardData.leaderboardRewards.Count; i++)
        {
            if (_leaderboardRewardData.leaderboardRewards[i].rewardId == _id)
            {
                return _leaderboardRewardData.leaderboardRewards[i];
            }
        }
        Debug.LogWarning("No id of this leaderboard reward found...");
        return null;
    }

    /// <summary>
    /// Returns null for a hero id that the card data does not contain.
    /// </summary>
    public static HeroStaticCardInfo GetHeroCardInfo(HeroId heroId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }
        if (_heroDataDict.ContainsKey(heroId))
        {
            return _heroDataDict[heroId];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Linear scan returning the first consumable of that type, or null when none matches.
    /// </summary>
    public static ConsumableStaticInfo GetConsumableStaticInfo(ConsumableType consumableId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }
        foreach (ConsumableStaticInfo consumable in _consumableStaticData.Consumables)
        {
            if (consumable.type == consumableId)
            {
                return consumable;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the loaded list directly and does not trigger initialization, so
    /// InitializeStaticData must already have run.
    /// </summary>
    public static List<ConsumableStaticInfo> GetAllConsumablesInfo()
    {
        return _consumableStaticData.Consumables;
    }

    /// <summary>
    /// Counts distinct hero ids, since the dictionary holds one entry per id.
    /// </summary>
    public static int AllStaticHeroCount()
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }
        return _heroDataDict.Count;
    }

    //Get all Hero cards info
    public static Dictionary<HeroId, HeroStaticCardInfo> GetAllHeroCardInfo()
	{
        if (!_initialized)
        {
            InitializeStaticData();
        }

        return _heroDataDict;
	}

    /// <summary>
    /// Returns the first matching entry's asset path, or null when the unit has no entry.
    /// </summary>
    public static string GetUnitPrefabLoadPath(HeroId unitId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var loadPath in _unitPrefabLoadPathData.unitLoadPaths)
        {
            if (unitId == loadPath.unitId)
            {
                return loadPath.assetLoadPath;
            }
        }

        return null;
    }

    /// <summary>
    /// The hero must appear in the card data, otherwise null is returned without asking the
    /// localization system; any whatData outside 0 to 3 falls back to the name key.
    /// </summary>
    public static string GetHeroDataTranslation(HeroId whichHeroId, int whatData = 0) // 0 - Name, 1 - Description, 2 - Atk Message, 3 - Def Message)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        string translationKey;
        switch (whatData)
        {
            case 0: //Name
                translationKey = "HeroName";
                break;
            case 1: //Desc
                translationKey = "HeroDesc";
                break;
            case 2: //Atk desc
                translationKey = "AtkDesc";
                break;
            case 3: //Def desc
                translationKey = "DefDesc";
                break;
            default:
                translationKey = "HeroName";
                break;
        }

        foreach (HeroStaticCardInfo hero in _loadedCardData.heroStaticCardInfo)
        {
            if (whichHeroId == hero.heroId)
            {
                // The enum is turned into its name by string concatenation, so whatData 2 for a
                // hero produces the term "Hero/<HeroId name>/AtkDesc".
                return ScriptLocalization.Get("Hero/" + whichHeroId + "/" + translationKey, false, 0);
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the card asset directly without initializing, so it needs InitializeStaticData to have
    /// run.
    /// </summary>
    public static int GetHeroMaxLevel()
    {
        return _loadedCardData.heroMaxLevel;
    }

    /// <summary>
    /// Searches the same load path list as GetConsumableCardPrefabLoadPath but returns the in-game
    /// object path of the first matching entry.
    /// </summary>
    public static string GetConsumableObjectPrefabLoadPath(ConsumableType consumableId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var loadPath in _consumablePrefabLoadPathData.consumableLoadPaths)
        {
            if (consumableId == loadPath.consumableId)
            {
                return loadPath.objectPrefabLoadPath;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as GetConsumableObjectPrefabLoadPath, returning the card prefab path instead;
    /// null when the consumable has no entry.
    /// </summary>
    public static string GetConsumableCardPrefabLoadPath(ConsumableType consumableId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var loadPath in _consumablePrefabLoadPathData.consumableLoadPaths)
        {
            if (consumableId == loadPath.consumableId)
            {
                return loadPath.cardPrefabLoadPath;
            }
        }

        return null;
    }

    /// <summary>
    /// A consumable type absent from the consumables asset returns null; whatData outside 0 to 5
    /// falls back to "Name".
    /// </summary>
    public static string GetConsumableDataTranslation(ConsumableType consumableId, int whatData = 0) // 0 - Name, 1 - Description, 2 - Activation, 3 - DmgPow, 4 - AoE, 5 - Cooldown
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        string translationKey;
        switch (whatData)
        {
            case 0: //Name
                translationKey = "Name";
                break;
            case 1: //Desc
                translationKey = "Desc";
                break;
            case 2: //Activation
                translationKey = "Activation";
                break;
            case 3: //DmgPower
                translationKey = "DmgPow";
                break;
            case 4: //AoE
                translationKey = "AoE";
                break;
            case 5: //Cooldown
                translationKey = "Cooldown";
                break;
            default:
                translationKey = "Name";
                break;
        }

        foreach (ConsumableStaticInfo cons in _consumableStaticData.Consumables)
        {
            if (cons.type == consumableId)
            {
                // For whatData 5 this requests "Consumables/<type name>/Cooldown".
                return ScriptLocalization.Get("Consumables/" + consumableId + "/" + translationKey, false, 0);
            }
        }

        return null;
    }

    /// <summary>
    /// The four shop getters return the loaded lists directly and do not initialize, so the shop
    /// assets must already be loaded.
    /// </summary>
    public static List<ShopGemInfo> GetAllShopGemData()
    {
        return _shopGemData.ShopGems;
    }
    public static List<ShopGoldInfo> GetAllShopGoldData()
    {
        return _shopGoldData.ShopGold;
    }
    public static List<ShopChestInfo> GetAllShopChestData()
    {
        return _shopChestData.ShopChest;
    }
    public static List<ShopPromotionInfo> GetAllShopPromotionData()
    {
        return _shopPromotionData.ShopPromotions;
    }

    /// <summary>
    /// Matches on both rarity and area; when no distribution has that pair the result is 0.
    /// </summary>
    public static double GetThisChestUnlockDura(ChestRarity chestRarity, AreaId chestArea)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var chest in _loadedChestData.chestDistributions)
        {
            if (chestRarity == chest.rarity && chestArea == chest.area)
            {
                return chest.unlockDuration;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same rarity and area match as GetThisChestUnlockDura, but returns the whole distribution
    /// entry, or null.
    /// </summary>
    public static ChestDistribution GetThisChestStaticData(ChestRarity chestRarity, AreaId areaId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var chest in _loadedChestData.chestDistributions)
        {
            if (chestRarity == chest.rarity && areaId == chest.area)
            {
                return chest;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the loaded asset itself without initializing.
    /// </summary>
    public static ChestStaticData GetAllChestStaticData()
    {
        return _loadedChestData;
    }

    /// <summary>
    /// Null when no distribution has this rarity and area pair.
    /// </summary>
    public static Sprite GetChestSprite(ChestRarity rarity, AreaId areaId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var chest in _loadedChestData.chestDistributions)
        {
            if (rarity == chest.rarity && areaId == chest.area)
            {
                return chest.chestSprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans every chance setting whose chestType matches, so a later setting of the same type is
    /// still searched if an earlier one lacks the rarity; -1 means no match. Does not initialize.
    /// </summary>
    public static int GetHeroChestRarityChance(ChestType type, HeroRarity rarity)
    {
        foreach (var typeRarityPack in _loadedChestData.chanceSettings)
        {
            if (type == typeRarityPack.chestType)
            {
                foreach (var heroPack in typeRarityPack.heroPack)
                {
                    if (rarity == heroPack.heroRarity)
                    {
                        return heroPack.value;
                    }
                }
            }
        }

        return -1;
    }
    /// <summary>
    /// Consumable counterpart of GetHeroChestRarityChance, with the same scan order and the same -1
    /// result on no match.
    /// </summary>
    public static int GetConsChestRarityChance(ChestType type, ConsumableRarity rarity)
    {
        foreach (var typeRarityPack in _loadedChestData.chanceSettings)
        {
            if (type == typeRarityPack.chestType)
            {
                foreach (var consPack in typeRarityPack.consumablePack)
                {
                    if (rarity == consPack.consRarity)
                    {
                        return consPack.value;
                    }
                }
            }
        }

        return -1;
    }

    // Warning : This is a QUITE INEFFICIENT "DATABASE" SYSTEM
    public static List<HeroStaticCardInfo> GetHeroesInfoByDimension(AreaId dimension, HeroRarity? rarity = null)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        List<HeroStaticCardInfo> heroes = new List<HeroStaticCardInfo>();

        foreach (var heroInfo in _loadedCardData.heroStaticCardInfo)
        {
            if (rarity == null)
            {
                if (heroInfo.belongToDimension <= dimension)
                {
                    heroes.Add(heroInfo);
                }
            }

            else if (heroInfo.belongToDimension <= dimension && heroInfo.rarity == rarity.Value)
            {
                heroes.Add(heroInfo);
            }
        }

        return heroes;
    }
    /// <summary>
    /// Same filtering as GetHeroesInfoByDimension over the consumables list, using each
    /// consumable's dimension and rarity; it does not initialize first.
    /// </summary>
    public static List<ConsumableStaticInfo> GetConsInfoByDimension(AreaId dimension, ConsumableRarity? rarity = null)
    {
        List<ConsumableStaticInfo> consumables = new List<ConsumableStaticInfo>();

        foreach (var consInfo in _consumableStaticData.Consumables)
        {
            if (rarity == null)
            {
                if (consInfo.dimension <= dimension)
                {
                    consumables.Add(consInfo);
                }
            }

            else if (consInfo.dimension <= dimension && consInfo.rarity == rarity.Value)
            {
                consumables.Add(consInfo);
            }
        }

        return consumables;
    }

    /// <summary>
    /// Builds "Chest/Data/&lt;extension&gt;/&lt;Name or AreaName&gt;"; any whichData other than 0
    /// uses "AreaName".
    /// </summary>
    public static string GetChestDataTranslation(AreaId whichDimension, ChestRarity whichRarity = ChestRarity.COMMON, int whichData = 1) // 0 - Name, 1 - AreaName
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        string dataType;
        switch (whichData)
        {
            case 0:
                dataType = "Name";
                break;
            case 1:
                dataType = "AreaName";
                break;
            default:
                dataType = "AreaName";
                break;
        }

        string extensionParam;
        // AREA_NOAREA yields no term; crow and free chests use only the area name, so the rarity
        // is ignored; every other area adds the rarity, e.g. "Chest/Data/<area>/RARE/AreaName".
        switch (whichDimension)
        {
            case AreaId.AREA_NOAREA:
                extensionParam = string.Empty;
                break;
            case AreaId.AREA_CROWCHEST:
            case AreaId.AREA_FREECHEST:
                extensionParam = whichDimension.ToString();
                break;
            default:
                extensionParam = whichDimension + "/" + whichRarity;
                break;
        }

        if (string.IsNullOrEmpty(extensionParam))
        {
            return null;
        }

        // A term is only requested when some chest distribution uses this area, otherwise the
        // result is null.
        foreach (var chestData in _loadedChestData.chestDistributions)
        {
            if (chestData.area == whichDimension)
            {
                return ScriptLocalization.Get("Chest/Data/" + extensionParam + "/" + dataType, false, 0);
            }
        }

        return null;
    }

    /// <summary>
    /// Index must be in 0 to GetChestRarityOfCycleCount() - 1, otherwise the array access throws.
    /// </summary>
    public static ChestRarity GetChestRarityOfCycle(int cycle)
    {
        return _chestCycle[cycle];
    }

    public static int GetChestRarityOfCycleCount()
    {
        return _chestCycle.Length;
    }

    /// <summary>
    /// Returns the first area with this id, or null; does not initialize.
    /// </summary>
    public static AreaStaticInfo GetAreaInfo(AreaId id)
    {
        foreach (var area in _areaData.areaStaticInfo)
        {
            if (id == area.areaId)
            {
                return area;
            }
        }

        return null;
    }

    public static AreaStaticInfo[] GetAllAreaInfo()
    {
        return _areaData.areaStaticInfo;
    }

    /// <summary>
    /// Walks areas in array order and stops at the first whose trophy requirement is above
    /// trophyCount, so the array must be sorted by requirement; with requirements 0, 400 and 800
    /// and 500 trophies, the first two are recorded and the loop breaks at the third, returning the
    /// second entry's areaId.
    /// </summary>
    public static AreaId GetPlayerCurrentDimension(int trophyCount)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        AreaId collectableDimension = AreaId.DIMENSION_0;

        int areaCount = _areaData.areaStaticInfo.Length;
        for (int j = 0; j < areaCount; j++)
        {
            if (trophyCount < _areaData.areaStaticInfo[j].throphyRequired)
            {
                break;
            }
            collectableDimension = _areaData.areaStaticInfo[j].areaId;
        }

        // Also covers the case where no area qualifies, since collectableDimension then keeps its
        // DIMENSION_0 start value.
        if (collectableDimension == AreaId.DIMENSION_0) //Make DIMENSION_0 1st area's functions like DIMENSION_1
        {
            collectableDimension = AreaId.DIMENSION_1;
        }

        return collectableDimension;
    }

    /// <summary>
    /// Any whichData other than 1 uses "TrueName"; for an area present in the area data the term is
    /// "Dimension/&lt;area name&gt;/&lt;key&gt;", otherwise null.
    /// </summary>
    public static string GetAreaDataTranslation(AreaId whichArea, int whichData)//0 - Name, 1 - Number
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        string translationKey;
        switch (whichData)
        {
            case 0:
                translationKey = "TrueName";
                break;
            case 1:
                translationKey = "Number";
                break;
            default:
                translationKey = "TrueName";
                break;
        }

        foreach (var area in _areaData.areaStaticInfo)
        {
            if (whichArea == area.areaId)
            {
                return ScriptLocalization.Get("Dimension/" + whichArea + "/" + translationKey, false, 0);
            }
        }

        return null;
    }

    /// <summary>
    /// Falls back to black when no pairing has this hero type; does not initialize.
    /// </summary>
    public static Color GetColorByHeroType(HeroType type)
    {
        foreach (var pairing in _colorCodePairingData.heroTypePairingData)
        {
            if (pairing.unitType == type)
            {
                return pairing.color;
            }
        }

        return Color.black;
    }

    /// <summary>
    /// Uses the same pairing list as GetColorByHeroType and returns null when the type has no
    /// pairing.
    /// </summary>
    public static Sprite GetPlatformGlowSpriteByHeroType(HeroType type)
    {
        foreach (var pairing in _colorCodePairingData.heroTypePairingData)
        {
            if (pairing.unitType == type)
            {
                return pairing.platformGlowSprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Same pairing lookup, returning that type's overtime ammo sprite or null.
    /// </summary>
    public static Sprite GetOvertimeDoubleSpecialAmmoSpriteByHeroType(HeroType type)
    {
        foreach (var pairing in _colorCodePairingData.heroTypePairingData)
        {
            if (pairing.unitType == type)
            {
                return pairing.overtimeDoubleSpecialAmmo;
            }
        }

        return null;
    }

    /// <summary>
    /// First matching entry's path, or null when the calling unit type is not listed.
    /// </summary>
    public static string GetCallingUnitPrefabLoadPath(CallingUnitType unitId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var loadPath in _callingUnitLoadPathData.loadPathData)
        {
            if (unitId == loadPath.unitType)
            {
                return loadPath.loadPath;
            }
        }

        return null;
    }

    /// <summary>
    /// The result is nullable because the entry type is a value type; null means no entry for this
    /// area.
    /// </summary>
    public static AreaAssetsLoadPath? GetAreaAssetsLoadPath(AreaId areaId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var loadPath in _areaAssetsLoadPathData.loadPathData)
        {
            if (areaId == loadPath.areaId)
            {
                return loadPath;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches the integer tutorial index against each entry and returns null when none has it.
    /// </summary>
    public static string GetTutorialDataLoadPath(int tutorialId)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var loadPath in _tutorialDataLoadPathData.loadPathData)
        {
            if (tutorialId == loadPath.tutorialIndex)
            {
                return loadPath.loadPath;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the AI asset directly, so InitializeStaticData must have run.
    /// </summary>
    public static int GetAiTrophyRandomRange()
    {
        return _aiStaticData.aiTrophyRandomRange;
    }

    /// <summary>
    /// Tiers must be sorted by minTrophyRange; index i-1 is chosen at the first tier i whose
    /// minimum is above playerTrophy, and the last tier when none is. With minimums 0, 300 and 600,
    /// 450 trophies picks tier 1 and 700 picks tier 2; tier 0's own minimum is never checked.
    /// </summary>
    public static SO_AISettings GetRandomAiProfile(int playerTrophy)
    {
        int tierCount = _aiStaticData.aiTiers.Length;
        for (int i = 1; i <= tierCount; i++)
        {
            if (i == tierCount)
            {
                // Random.Range with int bounds excludes the maximum, so every profile in the
                // chosen tier has an equal chance.
                return _aiStaticData.aiTiers[i - 1].aiSettings[UnityEngine.Random.Range(0, _aiStaticData.aiTiers[i - 1].aiSettings.Length)];
            }

            if (playerTrophy < _aiStaticData.aiTiers[i].minTrophyRange)
            {
                return _aiStaticData.aiTiers[i - 1].aiSettings[UnityEngine.Random.Range(0, _aiStaticData.aiTiers[i - 1].aiSettings.Length)];
            }

        }

        // Reached only when there are no tiers, since the loop otherwise returns on its last pass.
        return null;
    }

    public static HintData[] GetMatchMakeHints()
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }
        // Returns the hints array held by the loaded asset.
        return _matchmakingHintsData.hints;
    }

    /// <summary>
    /// The result is clamped so it never goes below 0.
    /// </summary>
    public static int UnitSpecialGainRate(HeroType _heroType, int _heroLevel) //Decrement 1 to it's goldGainRate for every 10 levels for this unit...
    {
        int _decrementRate = 0;
        int calculatedGainRate = 0;

        // For example, level 20 and level 25 both give a decrement of 2.
        _decrementRate = _heroLevel / 10;

        // Only the first entry for the hero type counts; a base rate of 5 at level 35 gives 5 - 3
        // = 2, and at level 60 gives -1, returned as 0.
        for (int i = 0; i < _loadedCardData.heroSpecialGainInfo.Length; i++)
        {
            if (_heroType == _loadedCardData.heroSpecialGainInfo[i].heroType)
            {
                calculatedGainRate = _loadedCardData.heroSpecialGainInfo[i].specialGainRate - _decrementRate;

                if (calculatedGainRate > 0)
                {
                    return calculatedGainRate;
                }
                else
                {
                    return 0;
                }

            }
        }

        // An unknown hero type logs a warning and also returns 0, the same value as a fully
        // decremented rate.
        Debug.LogWarning("No hero type of this type found...");

        return 0;
    }

    /// <summary>
    /// The level is used directly as an array index, so it must not be negative; with a table of 10
    /// entries levels 0 to 8 return their stored value and levels 9 and above return 9999999, so
    /// the last entry is never read here.
    /// </summary>
    public static int LevelExpNeeded(int level)
    {
        if (level < _playerExpStaticData.expGrowthInfo.Length - 1)
        {
            return _playerExpStaticData.expGrowthInfo[level].expNeeded;
        }

        return 9999999;
    }

    /// <summary>
    /// Adds expNeeded entry by entry and stops after the first entry whose level reaches the
    /// target; with levels 1, 2, 3 needing 0, 100, 250, level 2 returns 100, and a level beyond the
    /// table returns the sum of every entry.
    /// </summary>
    public static int AccumulativeLevelExp(int level)
    {
        int exp = 0;

        foreach (var expInfo in _playerExpStaticData.expGrowthInfo)
        {
            exp += expInfo.expNeeded;
            
            if (expInfo.level >= level)
            {
                return exp;
            }
        }

        return exp;
    }

    /// <summary>
    /// Needs at least two entries, because zero or negative experience returns the level stored at
    /// index 1.
    /// </summary>
    public static int ExpToLevel(int _experience)
    {
        if (_experience <= 0)
        {
            return _playerExpStaticData.expGrowthInfo[1].level; //Always start with 0 exp -> Level 1
        }
        
        int totalExp = 0;
        // Returns the level of the first entry whose running total reaches the experience; with
        // totals 0, 100, 350 for levels 1, 2, 3, 100 exp gives level 2, 101 gives level 3, and
        // more than 350 falls through to -1.
        foreach (var expInfo in _playerExpStaticData.expGrowthInfo)
        {
            totalExp += expInfo.expNeeded;
            if (_experience <= totalExp)
            {
                return expInfo.level;
            }
        }

        return -1;
    }

    /// <summary>
    /// Matches the name with case-sensitive string equality and returns the first pairing's prefab,
    /// or null.
    /// </summary>
    public static GameObject GetStarShinerPrefab(string shinerName)
    {
        if (!_initialized)
        {
            InitializeStaticData();
        }

        foreach (var starPairing in _starShinerPrefabData.data)
        {
            if (shinerName == starPairing.shinedObjectName)
            {
                return starPairing.starShinerPrefab;
            }
        }

        return null;
    }
}

/// <summary>
/// Holds one reward id and one instance id, both set only through the constructor.
/// </summary>
public class LeaderboardRewardInfos
{
    public string rewardId;
    public string rewardInstanceId;

    public LeaderboardRewardInfos(string _id, string instId)
    {
        rewardId = _id;
        rewardInstanceId = instId;
    }
}
