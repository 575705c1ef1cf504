/*
 * Keeps the player's in-memory profile in playerData and moves it between PlayerPrefs, the server
 * reached through C_PlayFabManager, and the game's menus. InitPlayer must run first to create
 * playerData. LoadPlayerDataLocally then fills it from PlayerPrefs, and for any JSON section not
 * yet stored it writes the defaults out instead. Gameplay code changes playerData through the
 * hero, deck, chest and consumable helpers, and the Save methods persist chosen parts of it. In
 * test mode they write PlayerPrefs; otherwise they send a key/value upload, and a failed upload
 * shows a disconnect popup that returns to the launcher scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One instance is meant to live for the whole session; other code reaches it through Instance, and
/// the coroutine-based saves run on it.
/// </summary>
public class C_PlayerManager : MonoBehaviour
{
   /// <summary>
   /// The in-memory profile that the methods below read and change, and that the save methods
   /// serialize. It is null until InitPlayer runs.
   /// </summary>
   public D_PlayerData playerData;
    public SO_PlayerData customData;
    
    /// <summary>
    /// Set by the first InitPlayer call; later calls keep the playerData that call created.
    /// </summary>
    private bool _isInitialized;
    
    /// <summary>
    /// Handles of the pending debounced uploads started by SaveShopHeroCard and SaveHeroCard. Each
    /// is kept so that a newer request can stop the older timer before starting its own.
    /// </summary>
    Coroutine buyShopCardRoutine;
    Coroutine upgradeHeroRoutine;

    
    #region Singleton
        private static C_PlayerManager _instance;
        /// <summary>
        /// Null until a manager's Awake has run.
        /// </summary>
        public static C_PlayerManager Instance { get { return  _instance; } }
        /// <summary>
        /// When no instance is recorded yet, any manager already in the scene is marked persistent,
        /// and then this one becomes the instance. A manager that finds a different instance
        /// already recorded destroys its own GameObject, so Instance keeps pointing at the first
        /// survivor.
        /// </summary>
        void Awake() {
            if (_instance == null) {
                //If I am the first s instance, make me the Singleton
                _instance = FindObjectOfType<C_PlayerManager>();
                if (_instance) {
                    //cs was already in scene
                    DontDestroyOnLoad(_instance);
                }
                _instance = this;
            }
         
            //If a s already exists and it's not me
            if (_instance != this) {
                //then destroy myself
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }


    #endregion #

    #region Getter Logic

    /// <summary>
    /// Derived on every read from the in-memory experience, not from the PlayerExp PlayerPrefs
    /// value, so it includes unsaved gains.
    /// </summary>
    public int PlayerLevel => D_AllStaticDatas.ExpToLevel(playerData.PlayerExperience);

    /// <summary>
    /// The area is chosen from the in-memory trophy count each time it is read.
    /// </summary>
    public AreaId Dimension => D_AllStaticDatas.GetPlayerCurrentDimension(playerData.PlayerTrophies);

    /// <summary>
    /// Stored directly in PlayerPrefs; GetInt returns 0 for a key that was never set.
    /// </summary>
    public int CurrentLoginSession
    {
        get => PlayerPrefs.GetInt("CurrentLoginSession");
        set => PlayerPrefs.SetInt("CurrentLoginSession", value);
    }

    #endregion #

    #region  Player Informations  #

        /// <summary>
        /// Each property below wraps one PlayerPrefs key. Reads return Unity's defaults, an empty
        /// string or 0, for a missing key. Writes change PlayerPrefs at once but reach disk only
        /// when Unity flushes PlayerPrefs.
        /// </summary>
        public string PlayerHeroData
        {
            get { return PlayerPrefs.GetString("PlayerHeroes"); }
            set { PlayerPrefs.SetString("PlayerHeroes", value); }
        }

        public string PlayerCurrentDeck
        {
            get { return PlayerPrefs.GetString("PlayerCurrentDeck"); }
            set { PlayerPrefs.SetString("PlayerCurrentDeck", value); }
        }

        public string PlayerChestList
        {
            get { return PlayerPrefs.GetString("PlayerChestList"); }
            set { PlayerPrefs.SetString("PlayerChestList", value); }
        }
        
        
        public int PlayerGold {
            get { return PlayerPrefs.GetInt("PlayerGold"); }
            set { PlayerPrefs.SetInt("PlayerGold", value); }
        }

        public int PlayerGem {
            get { return PlayerPrefs.GetInt("PlayerGem"); }
            set { PlayerPrefs.SetInt("PlayerGem", value); }
        }
        
        public string PlayerCrownChest {
            get { return PlayerPrefs.GetString("PlayerCrownChest"); }
            set { PlayerPrefs.SetString("PlayerCrownChest", value); }
        }
        
        public string PlayerShopHeroes {
            get { return PlayerPrefs.GetString("PlayerShopHeroes"); }
            set { PlayerPrefs.SetString("PlayerShopHeroes", value); }
        }

        public int PlayerExp {
            get { return PlayerPrefs.GetInt("PlayerExp"); }
            set { PlayerPrefs.SetInt("PlayerExp", value); }
        }

        /// <summary>
        /// The property name differs from its key PlayerSavedConsume. LoadPlayerDataLocally tests
        /// HasKey with that key string, so both must stay in step.
        /// </summary>
        public string PlayerSavedConsumable
        {
            get { return PlayerPrefs.GetString("PlayerSavedConsume"); }
            set { PlayerPrefs.SetString("PlayerSavedConsume", value); }
        }

        public int PlayerSavedTrophy {
            get { return PlayerPrefs.GetInt("PlayerSavedTrophy"); }
            set { PlayerPrefs.SetInt("PlayerSavedTrophy", value); }
        }

        public int PlayerHighestTrophy {
            get { return PlayerPrefs.GetInt("PlayerHighestTrophy"); }
            set { PlayerPrefs.SetInt("PlayerHighestTrophy", value); }
        }

        public int PlayerTutorialProgress {
            get { return PlayerPrefs.GetInt("PlayerTutorialProgress"); }
            set { PlayerPrefs.SetInt("PlayerTutorialProgress", value); }
        }
        
        /// <summary>
        /// Holds playerData.GameFinished as an int. SavePlayerPenalty writes a literal 1 here in
        /// test mode.
        /// </summary>
        public int PP_IsGameEnded {
            get { return PlayerPrefs.GetInt("IsGameEnded"); }
            set { PlayerPrefs.SetInt("IsGameEnded", value); }
        }

        public string PP_PlayerAdditionalInfo
        {
            get { return PlayerPrefs.GetString("PlayerAdditionalInfo"); }
            set { PlayerPrefs.SetString("PlayerAdditionalInfo", value); }
        }
        
    #endregion #

    /// <summary>
    /// Creates playerData once, either with defaults or from the given container, and then loads
    /// the static tables. Inside this method the parameter customData hides the SO_PlayerData field
    /// of the same name. A second call does nothing, even when it passes a different container.
    /// </summary>
    public void InitPlayer(PlayerDataContainer customData = null)
    {
        if (!_isInitialized)
        {
            if (customData == null)
            {
                playerData = new D_PlayerData();
            }
            else
            {
                playerData = new D_PlayerData(customData);
            }

            // Static data must be loaded before the level and hero lookups used later, such as
            // ExpToLevel and GetHeroCardInfo.
            D_AllStaticDatas.InitializeStaticData();
        }

        _isInitialized = true;
    }


    /// <summary>
    /// Expects InitPlayer to have run, because it writes into playerData. The JSON sections
    /// (heroes, deck, chests, crown chest, shop heroes) are read from PlayerPrefs when stored;
    /// otherwise the current defaults in playerData are written out. Number fields are copied only
    /// when their key exists, so a missing key leaves the value from InitPlayer in place.
    /// </summary>
    public void LoadPlayerDataLocally()
    {
        if (PlayerHeroData != null && PlayerHeroData != string.Empty && PlayerPrefs.HasKey("PlayerHeroes"))
        {
            playerData.PlayerHeroes = JsonUtility.FromJson<PD_AllHeroCollections>(PlayerHeroData);
        }
        else
        {
            // Writing the defaults here makes the key exist, so the next load takes the read
            // branch.
            PlayerHeroData = JsonUtility.ToJson(playerData.PlayerHeroes);
        }

        if (PlayerCurrentDeck != null && PlayerCurrentDeck != string.Empty && PlayerPrefs.HasKey("PlayerCurrentDeck"))
        {
            playerData.CurrentDeck = JsonUtility.FromJson<PD_CurrentDeck>(PlayerCurrentDeck);

            // The deck cost is not stored in the JSON, so it is recomputed from the loaded hero
            // list.
            playerData.CurrentDeckCost = CurrentDeckCost(playerData.CurrentDeck.currentDeckHeroes);
        }
        else
        {
            PlayerCurrentDeck = JsonUtility.ToJson(playerData.CurrentDeck);
        }

        // Unlike the hero and deck checks, this one does not test HasKey. A missing key reads as
        // an empty string and takes the else branch.
        if (PlayerChestList != null && PlayerChestList != String.Empty)
        {
            playerData.ChestOwned = JsonUtility.FromJson<PD_ChestOwned>(PlayerChestList);
        }
        else
        {
            PlayerChestList = JsonUtility.ToJson(playerData.ChestOwned);
        }
    
        if (PlayerPrefs.HasKey("PlayerCrownChest"))
        {
            playerData.CrownChestData = JsonUtility.FromJson<PD_CrownChest>(PlayerCrownChest);
        }
        else
        {
            PlayerCrownChest = JsonUtility.ToJson(playerData.CrownChestData);
        }
        
        if (PlayerPrefs.HasKey("PlayerShopHeroes"))
        {
            playerData.ShopHeroesData = JsonUtility.FromJson<PD_ShopHeroesInfo>(PlayerShopHeroes);
        }
        else
        {
            PlayerShopHeroes = JsonUtility.ToJson(playerData.ShopHeroesData);
        }
        
        if (PlayerPrefs.HasKey("PlayerExp"))
        {
            playerData.PlayerExperience = PlayerExp;
            playerData.PlayerLevelOnLogin = D_AllStaticDatas.ExpToLevel(playerData.PlayerExperience);
        }

        if (PlayerPrefs.HasKey("PlayerGold"))
        {
            playerData.PlayerGold = PlayerGold;
        }
        if (PlayerPrefs.HasKey("PlayerHighestTrophy"))
        {
            playerData.PlayerHighestTrophy = PlayerHighestTrophy;
        }
        if (PlayerPrefs.HasKey("PlayerSavedTrophy"))
        {
            playerData.PlayerTrophies = PlayerSavedTrophy;
        }

        if (PlayerPrefs.HasKey("PlayerGem"))
        {
            playerData.PlayerGems = PlayerGem;
        }

        if (PlayerPrefs.HasKey("PlayerSavedConsume"))
        {
            playerData.PlayerConsumables = JsonUtility.FromJson<PD_Consumables>(PlayerSavedConsumable);
        }

        // In test mode the consumable index and the hero stats are built here. This must follow
        // the consumable and hero loading above, so that both wrap the loaded objects rather than
        // the defaults.
        if (C_PlayFabManager.Instance.testMode)
        {
            InitConsumables();
            InitAllHeroesStats();
        }
        
        if (PlayerPrefs.HasKey("PlayerTutorialProgress"))
        {
            playerData.TutorialProgress = PlayerTutorialProgress;
        }
        if (PlayerPrefs.HasKey("IsGameEnded"))
        {
            playerData.GameFinished = PP_IsGameEnded;
        }

        if (PlayerPrefs.HasKey("PlayerAdditionalInfo"))
        {
            playerData.PlayerAddInfo = JsonUtility.FromJson<PD_AdditionalInfo>(PP_PlayerAdditionalInfo);
        }
    }

    // ------ Shop content ------ //

    public void SetNewShopHeroesData(PD_ShopHeroesInfo newInfo)
    {
        // Replaces the shop offer in memory and saves only that section, with no loading popup.
        Debug.Log("Shop heroes data refreshed");
        playerData.ShopHeroesData = newInfo;

        SavePlayerShopHero(false);
    }


    // ------ Hero Stata ------ //

    #region  USING OLD ALL HERO AS NOT NULL VALIDATION  #

    public void InitAllHeroesStats()
    {
        // Recomputes the derived stats of every owned hero from its level and its static card
        // info.
        foreach (var savedData in playerData.PlayerHeroes.allHeroCollections)
        {
            HeroStaticCardInfo staticData = D_AllStaticDatas.GetHeroCardInfo(savedData.heroId);
            GetHeroStats(savedData, staticData);
        }
    }

    #endregion #

    /// <summary>
    /// A hero the player does not own makes G_FormulaOne.GetThisHeroData return null, and then
    /// nothing is recomputed.
    /// </summary>
    public void RefreshThisHeroStats(HeroId heroId)
    {
        HeroStaticCardInfo staticData = D_AllStaticDatas.GetHeroCardInfo(heroId);
        var savedData = G_FormulaOne.GetThisHeroData(heroId);
        if (savedData != null)
        {
            GetHeroStats(savedData, staticData);
        }
    }

    /// <summary>
    /// Overload for callers that already hold the hero record; that record is updated in place.
    /// </summary>
    public void RefreshThisHeroStats(PD_HeroData thisHero)
    {
        HeroStaticCardInfo staticData = D_AllStaticDatas.GetHeroCardInfo(thisHero.heroId);
        GetHeroStats(thisHero, staticData);
    }

    
    #region  USING OLD ALL HERO AS NOT NULL VALIDATION  #
    

    /// <summary>
    /// Writes six derived values into savedData.heroStats, computed from the hero's current level
    /// and its static rarity and base stats. The record is changed in place, so every holder of the
    /// same object sees the new values. Run it again whenever heroLevel changes.
    /// </summary>
    private void GetHeroStats(PD_HeroData savedData, HeroStaticCardInfo staticData)
    {
        savedData.heroStats.totalCard = G_FormulaOne.CardRequiredToUpgrade(staticData.rarity, savedData.heroLevel);
        savedData.heroStats.dmg = G_FormulaOne.HeroDamage(savedData.heroLevel, staticData.baseStats.damage);
        savedData.heroStats.speed = G_FormulaOne.HeroSpeed(savedData.heroLevel, staticData.baseStats.speed);
        savedData.heroStats.hp = G_FormulaOne.HeroHp(savedData.heroLevel, staticData.baseStats.health);
        savedData.heroStats.expGain = G_FormulaOne.ExpGainFromCard(staticData.rarity, savedData.heroLevel);
        savedData.heroStats.upgradeGold = G_FormulaOne.GoldRequiredToUpgrade(staticData.rarity, savedData.heroLevel);
    }


    #endregion #

    #region Save Game Progress

    #endregion #

    

    /// <summary>
    /// Adds cards to the first entry for the hero. When the hero is not owned yet, it appends a new
    /// PD_HeroData built from heroId, 1 and amountToAdd. It changes memory only and computes no
    /// stats for a new hero; a save such as SaveHeroCard or SaveChestRewards persists the result.
    /// </summary>
    public void AddCardToCollection(HeroId heroId, int amountToAdd)
    {
        bool newHero = true;
        foreach (var item in playerData.PlayerHeroes.allHeroCollections)
        {
            if (item.heroId == heroId)
            {
                item.heroCardCount = item.heroCardCount + amountToAdd;

                newHero = false;
                break;
            }
        }

        if (newHero)
        {
            Debug.Log("New hero...");
            playerData.PlayerHeroes.allHeroCollections.Add(new PD_HeroData(heroId, 1, amountToAdd));
        }
    }

    /// <summary>
    /// Copies the list, replaces the first slot holding removeHeroId, and assigns the copy back
    /// through ref. The caller's variable therefore gets a new list, while other references to the
    /// old list keep the old order. When removeHeroId is absent, the copy matches the original.
    /// Example: [A,B,C] with add D and remove B gives [A,D,C].
    /// </summary>
    public void ReplaceCardToDeck(HeroId addHeroId, HeroId removeHeroId, ref List<HeroId> currentDeckList)
    {
        List<HeroId> tempList = new List<HeroId>(currentDeckList);
        for (int i = 0; i < currentDeckList.Count; i++)
        {
            if (currentDeckList[i] == removeHeroId)
            {
                tempList[i] = addHeroId;
                break;
            }
        }

        currentDeckList = tempList;
    }

    /// <summary>
    /// Averages energy cost over the deck and rounds to one decimal. A hero without static info
    /// adds 0 but still counts in the divisor: costs 3 and 4 plus one unknown hero give 7 / 3 =
    /// 2.33, rounded to 2.3. An empty list divides 0 by 0 and yields NaN.
    /// </summary>
    public double CurrentDeckCost(List<HeroId> currentDeck)
    {
        double cost = 0;

        foreach (HeroId h in currentDeck)
        {
            if (D_AllStaticDatas.GetHeroCardInfo(h) != null)
            {
                cost = cost + D_AllStaticDatas.GetHeroCardInfo(h).energyCost;
            }
        }

        cost = cost / currentDeck.Count;

        // Math.Round with no mode rounds a midpoint to the even digit, so an average of 2.25
        // becomes 2.2 and 2.75 becomes 2.8.
        cost = System.Math.Round(cost, 1);

        return cost;

    }

    #region Chest Logic

    // Check if there is any chest on the slot
    public bool IsChestUnlocking(ChestSlotId chestSlot)
    {
        // A slot counts as unlocking when its chest has a timestamp that parses as a date, which
        // StartUnlockingChest writes. An empty slot, or a chest whose timestamp does not parse,
        // gives false.
        DateTime dateTime;
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == chestSlot)
            {
                if (DateTime.TryParse(chest.timeStamp, out dateTime))
                {
                    return true;
                }
               
            }
        }

        return false;
    }

    // Check every free chests unlock time and get the one that unlocks first
    public ChestSlotId GetEarliestFreeChest()
    {
        // Returns the first free slot when no free chest is owned. The loop keeps the chest whose
        // timestamp is nearest to now in either direction, because the difference is taken as an
        // absolute value. A timeDifferences of 0 means nothing has been chosen yet. Example:
        // chests at +600 s and -120 s give 600 and 120, so the second chest's slot wins.
        ChestSlotId slotId = ChestSlotId.CHEST_SLOT_FREECHEST;

        DateTime timeNow = ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8();
        double timeDifferences = 0;
        
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == ChestSlotId.CHEST_SLOT_FREECHEST || chest.slotId == ChestSlotId.CHEST_SLOT_FREECHEST2)
            {
                // Free chest timestamps must parse here, because Convert.ToDateTime throws on a
                // malformed string, unlike the TryParse used elsewhere.
                double secondLeftForThisFreeChest = Math.Abs(Convert.ToDateTime(chest.timeStamp).Subtract(timeNow).TotalSeconds);
                if (timeDifferences <= 0 || secondLeftForThisFreeChest < timeDifferences)
                {
                    timeDifferences = secondLeftForThisFreeChest;
                    slotId = chest.slotId;
                }

            }
        }

        return slotId;
    }
    
    // Check how many free chest that has already unlocked
    public int NumOfFreeChestUnlock()
    {
        // Counts free chests whose timestamp is at or before the server time. When
        // ServerTimeGetter.singleton is null, nothing is counted and 0 is returned.
        int count = 0;
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == ChestSlotId.CHEST_SLOT_FREECHEST || chest.slotId == ChestSlotId.CHEST_SLOT_FREECHEST2)
            {
                if (ServerTimeGetter.singleton != null)
                {
                    if (Convert.ToDateTime(chest.timeStamp)
                        .Subtract(ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8()).TotalSeconds <= 0)
                    {
                        count = count + 1;
                    }
                }
               
            }
        }

        return count;
    }




    /// <summary>
    /// A remaining time of zero or less means the chest is unlocked. It is meant to take the value
    /// returned by GetTimerDiff.
    /// </summary>
    public bool IsChestLocked(double _timeDiff)
    {
        if (_timeDiff <= 0)
        {
            return false;    // Chest CAN be opened! Chest is UNLOCKED!
        }
        else
        {
            return true;   // Chest can NOT be opened! Chest is LOCKED!
        }
    }




    /// <summary>
    /// Fixed remaining time, in seconds, that GetTimerDiff reports while TutorialProgress is below
    /// 2, so tutorial chests always read as locked.
    /// </summary>
    double tutorialChestTimer = 2000;
    // Get popup info
    public double GetTimerDiff(DateTime timeNow, ChestSlotId slotId)
    {
        // Seconds from timeNow to the chest's saved time; a positive value means it is still
        // locked. An empty slot yields the default DateTime, far in the past, so the difference is
        // hugely negative and the chest reads as unlocked.
        double diff = ThisChestSavedTime(slotId).Subtract(timeNow).TotalSeconds;

        // During the tutorial the real difference is ignored and 2000 is returned instead.
        if (playerData.TutorialProgress < 2)
        {
            return (double)tutorialChestTimer;
        }
        				
        return diff;			
    }

    /// <summary>
    /// Sets CanCollectCrown once the crown chest's time has passed, and never clears it. A chest
    /// must sit in the crown slot, since GetThisChestInfo returns null for an empty slot and its
    /// timeStamp is read. While TutorialProgress is below 2, GetTimerDiff returns 2000, so the flag
    /// is not set.
    /// </summary>
    public void RecheckCrownAvailable()
    {
        DateTime certainTime =
            Convert.ToDateTime(Instance.GetThisChestInfo(ChestSlotId.CHEST_SLOT_CROWNCHEST).timeStamp);
        if (Instance.GetTimerDiff(ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8(), ChestSlotId.CHEST_SLOT_CROWNCHEST)
            <= 0)
        {
            Instance.playerData.CanCollectCrown = true;
        }	
    }

    // Check the time this chest is saved on database. If no chest is there, it will return default date.
    public DateTime ThisChestSavedTime(ChestSlotId slotId)
    {
        // A failed parse also leaves the default value, so both an empty slot and an unreadable
        // timestamp return that default date.
        DateTime datetime;
        datetime = new DateTime();
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == slotId)
            {
                if (DateTime.TryParse(chest.timeStamp, out datetime))
                {
                    return datetime;
                }
               
            }
        }
        return datetime;
    }




    // Check a specified slot is empty
    public bool IsSlotEmpty(ChestSlotId slotId)
    {
        // A slot is empty only when no owned chest carries its id, whatever that chest's timestamp
        // says.
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == slotId)
            {
                return false;
            }
        }

        return true;
    }


    // Check if the crown chest is available (Crown counter is maxed out)
    public bool IsCrownChestAvailable()
    {
        // Reaching or passing the maximum both count as available, for example 10 of 10 or 11 of
        // 10.
        if (playerData.CrownChestCounter >= playerData.CrownChestMax)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // Add a specified reward chest on a vacant slot
    public bool GrantEarnedChest(AreaId areaId, ChestRarity chestRarity)
    {
        // Copies the list of all slot ids, removes the occupied ones, and puts the chest in the
        // first remaining slot in AllChestSlots order. Example: slots [S1,S2,S3,S4] with S1 and S3
        // occupied place the chest in S2. When MaxChestSlots chests are already owned, it returns
        // false and changes nothing.
        List<ChestSlotId> tempSlot = new List<ChestSlotId>(playerData.AllChestSlots);

        if (playerData.ChestOwned.allOwnedChest.Count < playerData.MaxChestSlots)
        {
            foreach (var chest in playerData.ChestOwned.allOwnedChest)
            {
                tempSlot.Remove(chest.slotId);
            }

            playerData.ChestOwned.allOwnedChest.Add(new PD_OwnedChestInfo(chestRarity, areaId, tempSlot[0]));
            return true;
        }
        else
        {
            return false;
        }
    }


    // Set a specified chest to be unlocking
    public void StartUnlockingChest(ChestSlotId slotId, DateTime unlockTime)
    {
        // Stores the unlock time as a string in the current culture's format, which the TryParse
        // and Convert.ToDateTime readers parse with the same culture. Only the first chest in the
        // slot is updated.
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == slotId)
            {
                chest.timeStamp = unlockTime.ToString();
                break;
            }
        }
    }


    // Check a specified chest's status
    public PD_OwnedChestInfo GetThisChestInfo(ChestSlotId slotId)
    {
        // Returns the live object, not a copy, so a caller that edits it changes playerData
        // directly. Returns null for an empty slot.
        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == slotId)
            {
                return chest;
            }
        }
        return null;
    }


    // Opening a specified chest slot
    public void OpenChest(ChestSlotId slotId)
    {
        // tempChestSlot is the same list object as playerData's, so Remove edits that list
        // directly. Free and crown slots keep their chest record and its timestamp. The break
        // right after Remove is needed, because changing a List while a foreach walks it throws on
        // the next step.
        List<PD_OwnedChestInfo> tempChestSlot = playerData.ChestOwned.allOwnedChest;

        foreach (var chest in playerData.ChestOwned.allOwnedChest)
        {
            if (chest.slotId == slotId)
            {

                if (slotId== ChestSlotId.CHEST_SLOT_FREECHEST || slotId == ChestSlotId.CHEST_SLOT_CROWNCHEST || slotId == ChestSlotId.CHEST_SLOT_FREECHEST2)
                {
                    playerData.ChestOwned.allOwnedChest = tempChestSlot;
                    break;
                }
                tempChestSlot.Remove(chest);
                playerData.ChestOwned.allOwnedChest = tempChestSlot;
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same capacity test as GrantEarnedChest, so callers can ask before granting.
    /// </summary>
    public bool GotChestSlot()
    {
        if (playerData.ChestOwned.allOwnedChest.Count < playerData.MaxChestSlots)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    #endregion #

    public void InitPlayerExp()
    {

    }

    #region Consumables 

    /// <summary>
    /// Maps each consumable type to a ConsumablesInfo object inside
    /// playerData.PlayerConsumables.consumablesList. The entries are the same objects, so changing
    /// an amount here also changes the list that SaveConsumablesLocally serializes.
    /// </summary>
    private Dictionary<ConsumableType, ConsumablesInfo> _consumableDictionary = new Dictionary<ConsumableType, ConsumablesInfo>();

    /// <summary>
    /// Rebuilds the index from the current list. Existing keys are overwritten rather than added,
    /// because Dictionary.Add throws on a duplicate key. The index is not cleared, so types missing
    /// from the new list keep their old entries.
    /// </summary>
    public void InitConsumables()
    {
        foreach (var consumable in Instance.playerData.PlayerConsumables.consumablesList)
        {
            if (_consumableDictionary.ContainsKey(consumable.consumableType))
            {
                _consumableDictionary[consumable.consumableType] = consumable; // a re-login loads new objects
                continue;
            }

            _consumableDictionary.Add(consumable.consumableType, consumable);
        }
    }

    /// <summary>
    /// For a type not yet indexed, appends a new ConsumablesInfo to both the list and the index.
    /// Dictionary.Add throws ArgumentException if the type is already indexed, so use
    /// AddPlayerConsumables for known types.
    /// </summary>
    public void AddNewConsumables(ConsumableType type, int amount, bool localSave)
    {
        ConsumablesInfo info = new ConsumablesInfo(type, amount,true);
        Instance.playerData.PlayerConsumables.consumablesList.Add(info);
        _consumableDictionary.Add(type, info);
        if (localSave)
        {
            SaveConsumablesLocally();
        }
    }

    /// <summary>
    /// Subtracts from a known type without comparing the result to zero. An unknown type changes
    /// and saves nothing, yet the profile UI is still refreshed.
    /// </summary>
    public void DeductPlayerConsumables(ConsumableType type, int amount, bool localSave)
    {
        if (_consumableDictionary.ContainsKey(type))
        {
            _consumableDictionary[type].consumableAmount -= amount;
            
            if (localSave)
            {
                SaveConsumablesLocally();
            }
        }
        
        RefreshConsUI();
    }

    /// <summary>
    /// A type not yet in the index is first fetched from playerData through GetInfo and indexed.
    /// The entry is then unlocked and increased. Example: an amount of 2 plus 3 gives 5 and sets
    /// consumableUnlock to true.
    /// </summary>
    public void AddPlayerConsumables(ConsumableType type, int amount, bool localSave)
    {
        if (!_consumableDictionary.ContainsKey(type))
        {
            ConsumablesInfo info = Instance.playerData.PlayerConsumables.GetInfo(type);
            _consumableDictionary.Add(type, info);
        }

        if (!_consumableDictionary[type].consumableUnlock)
        {
            _consumableDictionary[type].consumableUnlock = true;
        }
        _consumableDictionary[type].consumableAmount += amount;
        if (localSave)
        {
            SaveConsumablesLocally();
        }
        RefreshConsUI();
    }

    /// <summary>
    /// refreshConsAmount is a static delegate on ProfilePanel. It is null while nothing has
    /// subscribed, hence the check.
    /// </summary>
    private void RefreshConsUI()
    {
        if (ProfilePanel.refreshConsAmount != null)
        {
            ProfilePanel.refreshConsAmount();
        }
    }

    /// <summary>
    /// Reads only the index, so it returns -1 for a type that InitConsumables or an add method has
    /// not indexed, even if playerData holds that type.
    /// </summary>
    public int GetConsumablesAmount(ConsumableType type)
    {
        if (_consumableDictionary.ContainsKey(type))
        {
            return _consumableDictionary[type].consumableAmount;
        }
        return -1; // Just error code, not display on shop UI.
    }

    /// <summary>
    /// Selects which consumable is current; only the type is stored, and no amount changes.
    /// </summary>
    public void AddCurrentConsumables(ConsumableType type, bool localSave)
    {
        Instance.playerData.PlayerConsumables.currentConsumable = type;
        if (localSave)
        {
            SaveConsumablesLocally();
        }
        RefreshConsUI();
    }

    public ConsumableType GetCurrentConsumables ()
    {
        return  Instance.playerData.PlayerConsumables.currentConsumable;
    }

    /// <summary>
    /// Counts unlocked types among the indexed entries only.
    /// </summary>
    public int GetUnlockedConsumables()
    {
        int unlocked = 0;
        foreach (var cons in _consumableDictionary)
        {
            if (cons.Value.consumableUnlock)
            {
                unlocked++;
            }
        }

        return unlocked;
    }

    /// <summary>
    /// Writes only to PlayerPrefs, whether or not test mode is on. SaveConsumableAmount and
    /// SaveChestRewards upload the same data to the server.
    /// </summary>
    public void SaveConsumablesLocally()
    {
        Instance.PlayerSavedConsumable = JsonUtility.ToJson(Instance.playerData.PlayerConsumables);
    }
    #endregion #
    // ---- Updates ---- //


    public void SaveConsumableAmount(bool showLoading = false)
    {
        // Every server-backed save below follows one pattern. In test mode it writes the
        // PlayerPrefs keys directly. Otherwise it may show the loading popup, sends a dictionary
        // of JSON or number strings through C_PlayFabManager.UpdatePlayerData, hides the popup in
        // both callbacks, and calls DisconnectedLogic on failure.
        if (C_PlayFabManager.Instance.testMode)
        {
            PlayerSavedConsumable = JsonUtility.ToJson(playerData.PlayerConsumables);
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }
		
            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                {"PlayerSavedConsume", JsonUtility.ToJson(playerData.PlayerConsumables)}
            };
		
            C_PlayFabManager.Instance.UpdatePlayerData(containers, () => {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                
            }, () => {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                DisconnectedLogic();
            });
        }
    }


	public void SaveUnlockChest(bool showLoading)
	{
        // Test mode writes only the chest list, while the upload also sends the crown chest data.
        if (C_PlayFabManager.Instance.testMode)
        {
            Instance.PlayerChestList = JsonUtility.ToJson(Instance.playerData.ChestOwned);
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                { "PlayerChestList", JsonUtility.ToJson(Instance.playerData.ChestOwned) },
                { "PlayerCrownChest", JsonUtility.ToJson(Instance.playerData.CrownChestData) }
            };


            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }

                DisconnectedLogic();
            });
        }
    }

    public void SaveChestRewards(bool showLoading, Action successCallback, Action failCallback)
    {
        // successCallback runs right after the local writes in test mode, or after a successful
        // upload. On failure, failCallback runs before DisconnectedLogic.
        if (C_PlayFabManager.Instance.testMode)
        {
            Instance.PlayerChestList = JsonUtility.ToJson(Instance.playerData.ChestOwned);
            Instance.PlayerHeroData = JsonUtility.ToJson(Instance.playerData.PlayerHeroes); 
            Instance.PlayerCrownChest = JsonUtility.ToJson(Instance.playerData.CrownChestData);
            Instance.PlayerGem = Instance.playerData.PlayerGems;
            Instance.PlayerGold = Instance.playerData.PlayerGold;
            SaveConsumablesLocally();

            if (successCallback != null)
            {
                successCallback();
            }
        }
        else
        {

            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            // The server keys do not always match the PlayerPrefs keys: hero cards are uploaded as
            // PlayerAllHeroCards, while PlayerPrefs uses PlayerHeroes.
            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                { "PlayerChestList", JsonUtility.ToJson(Instance.playerData.ChestOwned) },
                { "PlayerAllHeroCards", JsonUtility.ToJson(Instance.playerData.PlayerHeroes) },
                { "PlayerCrownChest", JsonUtility.ToJson(Instance.playerData.CrownChestData) },
                { "PlayerGem", Instance.playerData.PlayerGems.ToString() },
                { "PlayerGold", Instance.playerData.PlayerGold.ToString() },
                { "PlayerSavedConsume", JsonUtility.ToJson(Instance.playerData.PlayerConsumables) }
            };

            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                if (successCallback != null)
                {
                    successCallback();
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                if (failCallback != null)
                {
                    failCallback();
                }
                DisconnectedLogic();
            });
        }
    }


	#region Trophy System 

    // Save trophy with additional information within.
	public void SaveTrophyProgress()
	{
		// There is no test-mode branch and no loading popup here: current and highest trophies
		// always go to the server script UpdateTrophy, packed under these two member names.
		var callBackModel = new
		{
			newTrophyProgress = playerData.PlayerTrophies,
			newHighestProgress = playerData.PlayerHighestTrophy
		};
		
		C_PlayFabManager.Instance.ExecuteServerScript("UpdateTrophy", callBackModel, () => {
			Debug.Log("Success updating trophy through cloud script..");
		}, () =>
		{
			DisconnectedLogic();
		});
	}


     #endregion #

    public void SaveCurrentDeck(bool showLoading)
	{
        // Only the deck JSON is saved, because CurrentDeckCost is recomputed when the deck is
        // loaded.
        if (C_PlayFabManager.Instance.testMode)
        {
            Instance.PlayerCurrentDeck = JsonUtility.ToJson(playerData.CurrentDeck);
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                {"PlayerCurrentDeck", JsonUtility.ToJson(playerData.CurrentDeck)}
            };


            C_PlayFabManager.Instance.UpdatePlayerData(containers, () => {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () => {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                DisconnectedLogic();
            });
        }
	}

    /// <summary>
    /// spamSaveTime is a debounce delay in seconds. Example: three upgrades 1 s apart with
    /// spamSaveTime 3 cancel the first two timers, so one upload runs 3 s after the last. That
    /// upload carries all three changes, because the data is serialized only when the timer fires.
    /// Test mode ignores the delay.
    /// </summary>
    public void SaveHeroCard(bool showLoading = false, int spamSaveTime = 0)
    {
        if (C_PlayFabManager.Instance.testMode)
        {
            Instance.PlayerHeroData = JsonUtility.ToJson(Instance.playerData.PlayerHeroes);
            Instance.PlayerGold = Instance.playerData.PlayerGold;
            Instance.PlayerExp = Instance.playerData.PlayerExperience;
        }
        else
        {
            if (spamSaveTime > 0)
            {
                if (upgradeHeroRoutine != null)
                {
                    StopCoroutine(upgradeHeroRoutine);
                }

                upgradeHeroRoutine = StartCoroutine(StartSpamTimer(spamSaveTime, () =>
                {
                    // Calls back in with 0 so that the next pass skips the timer and uploads.
                    SaveHeroCard(showLoading, spamSaveTime: 0);
                }));
                return;
            }

            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                {"PlayerAllHeroCards", JsonUtility.ToJson(Instance.playerData.PlayerHeroes)},
                {"PlayerGold", Instance.playerData.PlayerGold.ToString()},
                {"PlayerExp", Instance.playerData.PlayerExperience.ToString()}
            };

            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }

                DisconnectedLogic();
            });
        }
    }

	/// <summary>
	/// Outside test mode, the trophy script and the data upload are started together and neither
	/// waits for the other; a failure in either calls DisconnectedLogic. Test mode writes the
	/// trophies to PlayerSavedTrophy instead.
	/// </summary>
	public void SaveWinResult(bool showLoading)
	{
        if (C_PlayFabManager.Instance.testMode)
        {
            PlayerCrownChest = JsonUtility.ToJson(playerData.CrownChestData);
            PlayerChestList = JsonUtility.ToJson(playerData.ChestOwned);
            PP_PlayerAdditionalInfo = JsonUtility.ToJson(playerData.PlayerAddInfo);
            PlayerGold = playerData.PlayerGold;
            PlayerSavedTrophy = playerData.PlayerTrophies;
            PP_IsGameEnded = playerData.GameFinished;
        }
        else
        {
            SaveTrophyProgress();

            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            // The server keys PlayersAdditionalInfo and IsGameFinished differ from the PlayerPrefs
            // keys PlayerAdditionalInfo and IsGameEnded.
            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                {"PlayerCrownChest", JsonUtility.ToJson(Instance.playerData.CrownChestData)},
                {"PlayerChestList", JsonUtility.ToJson(Instance.playerData.ChestOwned)},
                {"PlayersAdditionalInfo", JsonUtility.ToJson(playerData.PlayerAddInfo)},
                {"PlayerGold", Instance.playerData.PlayerGold.ToString()},
                {"IsGameFinished", Instance.playerData.GameFinished.ToString()},
            };


            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }

                DisconnectedLogic();
            });
        }
	}



	/// <summary>
	/// Uses the same debounce as SaveHeroCard but with its own coroutine handle, so a pending hero
	/// save and a pending shop save do not cancel each other.
	/// </summary>
	public void SaveShopHeroCard(bool showLoading = false, int spamTime = 0)
	{
        if (C_PlayFabManager.Instance.testMode)
        {          
            Instance.PlayerShopHeroes = JsonUtility.ToJson(Instance.playerData.ShopHeroesData);
            Instance.PlayerHeroData = JsonUtility.ToJson(Instance.playerData.PlayerHeroes);
            PlayerGold = playerData.PlayerGold;
        }
        else
        {
            if (spamTime > 0)
            {
                if (buyShopCardRoutine != null)
                {
                    StopCoroutine(buyShopCardRoutine);
                }

                buyShopCardRoutine = StartCoroutine(StartSpamTimer(spamTime, () =>
                {
                    SaveShopHeroCard(showLoading, spamTime: 0);
                }));
                return;
            }
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                {"PlayerShopHeroes", JsonUtility.ToJson(Instance.playerData.ShopHeroesData)},
                {"PlayerAllHeroCards", JsonUtility.ToJson(Instance.playerData.PlayerHeroes)},
                {"PlayerGold", playerData.PlayerGold.ToString()},
            };

            Debug.Log("Update player data...");

            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                DisconnectedLogic();
            });
        }
	}


	// Save how far tutorial progress is.
	public void SaveTutorialProgress(bool showLoading)
	{
        // Unlike the other saves, this one calls C_GameManager.Instance directly rather than
        // through SetActiveUpdateLoading. C_GameManager.Instance must therefore exist when
        // showLoading is true.
        if (C_PlayFabManager.Instance.testMode)
        {
            Debug.Log("SPDL");
            Instance.PlayerTutorialProgress = playerData.TutorialProgress;
        }
        else
        {
            if (showLoading)
            {
                C_GameManager.Instance.SetActiveLoadingPopUp(true);
            }

            C_PlayFabManager.Instance.
                UpdatePlayerData(new Dictionary<string, string>
                    {
                        {"PlayerTutorialProgress", playerData.TutorialProgress.ToString()},
                    },
                    () =>
                    {
                       if (showLoading)
                       {
                           C_GameManager.Instance.SetActiveLoadingPopUp(false);
                       }
                    },
                    () =>
                    {
                        if (showLoading)
                        {
                            C_GameManager.Instance.SetActiveLoadingPopUp(false);
                        }
                        DisconnectedLogic();
                    });
        }
    }

	// Save current amount of gem and gold
	public void SaveGoldAndGem(bool showLoading, Action successCallback = null, Action failCallback = null)
	{
        // On failure, DisconnectedLogic runs before failCallback, the reverse of the order in
        // SaveChestRewards.
        if (C_PlayFabManager.Instance.testMode)
        {
            Instance.PlayerGem = Instance.playerData.PlayerGems;
            Instance.PlayerGold = Instance.playerData.PlayerGold;
            if (successCallback != null)
            {
                successCallback();
            }
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                {"PlayerGold", Instance.playerData.PlayerGold.ToString()},
                {"PlayerGem", Instance.playerData.PlayerGems.ToString()},
            };


            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                if (successCallback != null)
                {
                    successCallback();
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }

                DisconnectedLogic();

                if (failCallback != null)
                {
                    failCallback();
                }
            });
        }
	}

	// Save current game is ongoing
	public void SaveGameProgress(bool showLoading)
	{
		Debug.Log("Saving this game progress..");

        // Saves only the GameFinished flag: under IsGameEnded locally and under IsGameFinished on
        // the server.
        if (C_PlayFabManager.Instance.testMode)
        {
            Instance.PP_IsGameEnded = Instance.playerData.GameFinished;
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            C_PlayFabManager.Instance.UpdatePlayerData(new Dictionary<string, string>
            {
                {"IsGameFinished", Instance.playerData.GameFinished.ToString()},
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                DisconnectedLogic();
            });
        }
    }


    /// <summary>
    /// Test mode writes 1 to IsGameEnded instead of copying GameFinished, plus the current
    /// trophies. The server path sends GameFinished and the trophies to the UpdatePlayerPenalty
    /// script.
    /// </summary>
    public void SavePlayerPenalty(bool showLoading)
    {
        if (C_PlayFabManager.Instance.testMode)
        {
            PP_IsGameEnded = 1;
            PlayerSavedTrophy = playerData.PlayerTrophies;
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            var penaltyPlayer = new
            {
                gameFinished = Instance.playerData.GameFinished,
                playerTrophies = Instance.playerData.PlayerTrophies
            };
            C_PlayFabManager.Instance.ExecuteServerScript("UpdatePlayerPenalty", penaltyPlayer, () =>
            {
                Debug.Log("Success save player penalty...");
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
                DisconnectedLogic();
            });
        }

    }


    // Save shop heroes info for refresh purpose
    public void SavePlayerShopHero(bool showLoading)
    {
        // Saves only the shop offer, unlike SaveShopHeroCard, which also sends hero cards and
        // gold.
        if (C_PlayFabManager.Instance.testMode)
        {
            PlayerShopHeroes = JsonUtility.ToJson(playerData.ShopHeroesData);
        }
        else
        {
            if (showLoading)
            {
                SetActiveUpdateLoading(true);
            }

            Dictionary<string, string> containers = new Dictionary<string, string>
            {
                { "PlayerShopHeroes", JsonUtility.ToJson(playerData.ShopHeroesData) }
            };

            C_PlayFabManager.Instance.UpdatePlayerData(containers, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }
            }, () =>
            {
                if (showLoading)
                {
                    SetActiveUpdateLoading(false);
                }

                DisconnectedLogic();
            });
        }
    }

    /// <summary>
    /// The null check lets saves run when no C_GameManager instance exists.
    /// </summary>
    public void SetActiveUpdateLoading(bool isActive)
    {
        if (C_GameManager.Instance != null)
        {
            C_GameManager.Instance.SetActiveLoadingPopUp(isActive);
        }
    }

    /// <summary>
    /// Shows the disconnect popup. Its confirm action starts the switch to scene 00_Launcher as a
    /// coroutine on this manager, which survives scene loads.
    /// </summary>
    private void DisconnectedLogic()
    {
        Debug.Log("Disconnected....");
        C_GameManager.Instance.ShowPopupMessage("You've been disconnected!", () =>
        {
            StartCoroutine(C_GameManager.Instance.SwitchScene("00_Launcher"));
        });
    }

    /// <summary>
    /// Returns the static name of the hero with the highest timesPlayed, or None when nothing is
    /// recorded. The &gt;= test lets a later entry win a tie: [(A,3),(B,5),(C,5)] gives C. Because
    /// count starts at 0, an entry with zero plays can still be chosen.
    /// </summary>
    public string GetCurrentFavHero()
    {
        string favHero = "None";
        HeroId heroId = HeroId.SQUARREL;
        int count = 0;

        if (playerData.PlayerAddInfo.heroPlayedCount.Count <= 0)
           return favHero;
        
        foreach (var herocount in playerData.PlayerAddInfo.heroPlayedCount)
        {
            if (herocount.timesPlayed >= count)
            {
                heroId = herocount.heroId;
                count = herocount.timesPlayed;
            }
        }

        favHero = D_AllStaticDatas.GetHeroCardInfo(heroId).name;
        return favHero;
    }

    /// <summary>
    /// Adds to the first matching record, or appends a new record that starts at amountToAdd. It
    /// changes memory only; SaveWinResult uploads PlayerAddInfo.
    /// </summary>
    public void UpdateHeroPlayedCount(HeroId thisHero, int amountToAdd)
    {
        foreach (var heroCount in playerData.PlayerAddInfo.heroPlayedCount)
        {
            if (heroCount.heroId == thisHero)
            {
                heroCount.timesPlayed = heroCount.timesPlayed + amountToAdd;
                return;
            }
        }

        playerData.PlayerAddInfo.heroPlayedCount.Add(new HeroPlayedCount(thisHero, amountToAdd));
    }

    /// <summary>
    /// Waits timeLeft seconds of scaled game time, since WaitForSeconds follows Time.timeScale, and
    /// then runs the callback. Stopping the coroutine before then drops the callback. A time of
    /// zero or less ends at once without calling it.
    /// </summary>
    IEnumerator StartSpamTimer(int timeLeft, Action updateCallback)
    {
        if(timeLeft > 0) {
            yield return new WaitForSeconds(timeLeft);
            updateCallback();
        }
    }
}
