/*
 * Builds randomized chest contents from the static chest data. Start caches the distributions and
 * the chest asset, which chestCheck and the generators read. GenerateChest first fixes candidate
 * heroes for the current dimension (one epic, up to two rares, three commons), applies guaranteed
 * counts from G_FormulaOne, spends the remaining quota on weighted rarity rolls and adds the
 * totals to a new Chest. GenerateConsumables follows the same scheme for consumables, and gold and
 * gems are set last. GenerateChestOld and GenerateConsumablesOld instead tally rarities first and
 * then search the full card list for matching cards.
 */
using I2.Loc;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChestSystem : MonoBehaviour {
    private ChestStaticData chestStaticData;
    private ChestDistribution[] ChestData;

    /// <summary>
    /// Public for other components to read: ChestCardPanel takes the hero card count from itemCount
    /// and the hero and gold amounts from reward.
    /// </summary>
    public int itemCount;
    public Chest reward;

	/// <summary>
	/// Sum of the raw rarity weights for the chest type being generated. Each generator zeroes it
	/// before summing, so its value is only meaningful inside one call.
	/// </summary>
	float _totalWeightage;



    public int generateChest(int areaID, int rarity)
    {
        areaID = Random.Range(0, areaID);
        rarity = Random.Range(0, rarity);
       return generateChest(areaID, rarity);
    }

    /// <summary>
    /// Returns the first distribution whose area and rarity both match, or null when none does.
    /// ChestData is filled in Start, so this must not be called earlier.
    /// </summary>
    public ChestDistribution chestCheck(AreaId areaID, ChestRarity rarity)
    {
         
        for (int i = 0; i < ChestData.Length; i++)
        {
            if(ChestData[i].area == areaID && ChestData[i].rarity == rarity )
            {
                return ChestData[i];
            } 
        }

        return null;
    }

    /// <summary>
    /// Works in two phases. First it builds a count per hero rarity from guaranteed packs plus
    /// weighted rolls. Then it picks one concrete hero per counted card by searching the
    /// dimension's full hero list for that rarity.
    /// </summary>
    public Chest GenerateChestOld(ChestDistribution distribution)
    {
        int level = C_PlayerManager.Instance.PlayerLevel;

        float roll;
        Chest thisChest = new Chest();
        thisChest.chestInfo = distribution;

		_totalWeightage = 0f;

		// The guaranteed packs are subtracted from the total quota, so only the remainder is
		// rolled; packs of the same rarity add up in the dictionary.
		int cardcount = G_FormulaOne.GetTotalHeroCardReward (distribution.chestType, level);
		HeroRaritySet guranteedHeroSets = G_FormulaOne.GetGuaranteedHeroCards (distribution.chestType, level);

		Dictionary<HeroRarity, int> heroChestResources = new Dictionary<HeroRarity, int> ();

		foreach (var heroPack in guranteedHeroSets.packs) {
			if (!heroChestResources.ContainsKey (heroPack.heroRarity)) {
				heroChestResources.Add (heroPack.heroRarity, heroPack.value);
			} else {
				heroChestResources [heroPack.heroRarity] += heroPack.value;
			}
			cardcount -= heroPack.value;
		}

		// Slot 0 is a fixed zero and slots 1 to 3 take the chest type's hero weights, so at most
		// three hero packs fit. The weights are then rewritten as cumulative fractions (traced in
		// GenerateChest).
		float[] _weightagesHero = new float[4];
		foreach (var pack in chestStaticData.chanceSettings) {
			if (pack.chestType == distribution.chestType) {
				_weightagesHero [0] = 0;
				for (int i = 0; i < pack.heroPack.Length; i++) {
					_weightagesHero [i + 1] = pack.heroPack [i].value;
				}
				for (int i = 0; i < _weightagesHero.Length; i++) {
					_totalWeightage += _weightagesHero [i];
				}
				for (int i = 0; i < pack.heroPack.Length; i++) {
					_weightagesHero [i + 1] = pack.heroPack [i].value / _totalWeightage;
					_weightagesHero [i + 1] += _weightagesHero [i];
				}
				// Rolls happen only inside the block for the matching chest type, so if no chance
				// setting matches, no extra cards are added. A roll that falls exactly on a
				// boundary matches no interval; nothing is counted and the loop rolls again.
				while (cardcount > 0) {
					roll = Random.Range (0f, 1f);
					for (int i = 0; i < _weightagesHero.Length - 1; i++) {
						if (roll > _weightagesHero [i] && roll < _weightagesHero [i + 1]) {
							HeroRarity rolledRarity = (HeroRarity)i;
							if (heroChestResources.ContainsKey (rolledRarity)) {
								heroChestResources [rolledRarity]++;
							} else {
								heroChestResources.Add (rolledRarity, 1);
							}
							cardcount--;
							break;
						}
					}
				}
			}
		}

		List<HeroStaticCardInfo> heroStaticCards = D_AllStaticDatas.GetHeroesInfoByDimension (C_PlayerManager.Instance.Dimension, null);

		foreach (var heroRarity in heroChestResources.Keys) {
			int heroRarityCount = heroChestResources [heroRarity];

			// Each card starts from a random index and steps forward, wrapping around, until it
			// hits a hero of the wanted rarity. A full circle with no match ends that search
			// without counting a card.
			while (heroRarityCount > 0) {
				int randomValue = Random.Range (0, _weightagesHero.Length);
				int initRandomValue = randomValue;
				if (heroStaticCards [randomValue].rarity == heroRarity) {
					thisChest.AddHeroToList (heroStaticCards [randomValue].heroId, 1);
					heroRarityCount--;
				} else {
					while (true) {
						randomValue += 1;
						if (randomValue == heroStaticCards.Count) {
							randomValue = 0;
						}
						if (heroStaticCards [randomValue].rarity == heroRarity) {
							thisChest.AddHeroToList (heroStaticCards [randomValue].heroId, 1);
							heroRarityCount--;
							break;
						}
						if (randomValue == initRandomValue) {
							break;
						}
					}
				}
			}
		}

		GenerateConsumables (distribution, thisChest);

        thisChest.goldamount = Random.Range(G_FormulaOne.GetChestGoldRewardCount(distribution.chestType, 0, level), (G_FormulaOne.GetChestGoldRewardCount(distribution.chestType, 1, level) + 1));

        return thisChest;
    }

	/// <summary>
	/// Same two-phase scheme as GenerateChestOld, applied to consumable rarities and the
	/// dimension's consumable cards; it resets _totalWeightage itself.
	/// </summary>
	private void GenerateConsumablesOld (ChestDistribution distribution, Chest thisChest){
		int level = C_PlayerManager.Instance.PlayerLevel;
		float roll = 0f;

		_totalWeightage = 0f;

		int consQuantity = G_FormulaOne.GetTotalConsCardReward (distribution.chestType, level);

		ConsumableRaritySet guranteedConsSets = G_FormulaOne.GetGuaranteedConsCards (distribution.chestType, level);
		Dictionary<ConsumableRarity, int> consChestResources = new Dictionary<ConsumableRarity, int> ();

		foreach (var consPack in guranteedConsSets.packs) {
			if (!consChestResources.ContainsKey (consPack.consRarity)) {
				consChestResources.Add (consPack.consRarity, consPack.value);
			} else {
				consChestResources [consPack.consRarity] += consPack.value;
			}
			consQuantity -= consPack.value;
		}

		float[] _weightagesCons = new float[4];
		foreach (var pack in chestStaticData.chanceSettings) {
			if (pack.chestType == distribution.chestType) {
				_weightagesCons [0] = 0;
				for (int i = 0; i < pack.consumablePack.Length; i++) {
					_weightagesCons [i + 1] = pack.consumablePack [i].value;
				}
				for (int i = 0; i < _weightagesCons.Length; i++) {
					_totalWeightage += _weightagesCons [i];
				}
				for (int i = 0; i < pack.consumablePack.Length; i++) {
					_weightagesCons [i + 1] = pack.consumablePack [i].value / _totalWeightage;
					_weightagesCons [i + 1] += _weightagesCons [i];
				}
				while (consQuantity > 0) {
					roll = Random.Range (0f, 1f);
					for (int i = 0; i < _weightagesCons.Length - 1; i++) {
						if (roll > _weightagesCons [i] && roll < _weightagesCons [i + 1]) {
							ConsumableRarity rolledRarity = (ConsumableRarity)i;
							if (consChestResources.ContainsKey (rolledRarity)) {
								consChestResources [rolledRarity]++;
							} else {
								consChestResources.Add (rolledRarity, 1);
							}
							consQuantity--;
							break;
						}
					}
				}
			}
		}

		List<ConsumableStaticInfo> consStaticCards = D_AllStaticDatas.GetConsInfoByDimension (C_PlayerManager.Instance.Dimension, null);

		foreach (var consRarity in consChestResources.Keys) {
			int consCount = consChestResources [consRarity];

			while (consCount > 0) {
				int randomValue = Random.Range (0, _weightagesCons.Length);
				int initRandomValue = randomValue;
				if (consStaticCards [randomValue].rarity == consRarity) {
					thisChest.AddConsToList (consStaticCards [randomValue].type, 1);
					consCount--;
				} else {
					while (true) {
						randomValue += 1;
						if (randomValue == consStaticCards.Count) {
							randomValue = 0;
						}
						if (consStaticCards [randomValue].rarity == consRarity) {
							thisChest.AddConsToList (consStaticCards [randomValue].type, 1);
							consCount--;
							break;
						}
						if (randomValue == initRandomValue) {
							break;
						}
					}
				}
			}
		}
	}

    public Chest GenerateChest(ChestDistribution distribution)
    {
        int level = C_PlayerManager.Instance.PlayerLevel;

        float roll;		//For random card rarity generation
        Chest thisChest = new Chest();
        thisChest.chestInfo = distribution;

        _totalWeightage = 0f;

        // Get total number of hero cards
        int heroCardQuota = G_FormulaOne.GetTotalHeroCardReward(distribution.chestType, level);

        //----------Generate guarateed hero cards based on chest types----------
        HeroRaritySet guranteedHeroSets = G_FormulaOne.GetGuaranteedHeroCards(distribution.chestType, level);

		// Each list holds the current dimension's heroes of one rarity. The epic and rare lists
		// must be non-empty, and the common list needs at least three entries because three
		// distinct commons are drawn below.
		var dimensionSpecificHeroEpicStaticCard =  D_AllStaticDatas.GetHeroesInfoByDimension (C_PlayerManager.Instance.Dimension, HeroRarity.EPIC);
		var dimensionSpecificHeroRareStaticCard =  D_AllStaticDatas.GetHeroesInfoByDimension (C_PlayerManager.Instance.Dimension, HeroRarity.RARE);
		var dimensionSpecificHeroCommonStaticCard =  D_AllStaticDatas.GetHeroesInfoByDimension (C_PlayerManager.Instance.Dimension, HeroRarity.COMMON);

		int epicCardCount = 0;
		int rareCardCount1 = 0;
		int rareCardCount2 = 0;
		int commonCardCount1 = 0;
		int commonCardCount2 = 0;
		int commonCardCount3 = 0;



		HeroId epicHeroId = dimensionSpecificHeroEpicStaticCard[Random.Range(0,dimensionSpecificHeroEpicStaticCard.Count)].heroId;
		HeroId rareHeroId1 = dimensionSpecificHeroRareStaticCard[Random.Range(0, dimensionSpecificHeroRareStaticCard.Count)].heroId;
		HeroId rareHeroId2;
		if (dimensionSpecificHeroRareStaticCard.Count <= 1) {
			rareHeroId2 = rareHeroId1;
		} else {
			// Removing the first rare hero before the second draw makes the two rare heroes
			// distinct. The loop breaks right after Remove, so changing the list during foreach
			// does not throw.
			foreach(var rareCard in dimensionSpecificHeroRareStaticCard){
				if(rareCard.heroId == rareHeroId1){
					dimensionSpecificHeroRareStaticCard.Remove (rareCard);
					break;
				}
			}
			rareHeroId2 = dimensionSpecificHeroRareStaticCard[Random.Range(0, dimensionSpecificHeroRareStaticCard.Count)].heroId;
		}
		HeroId commonHeroId1 = dimensionSpecificHeroCommonStaticCard[Random.Range(0, dimensionSpecificHeroCommonStaticCard.Count)].heroId;
		// Each chosen common is removed before the next draw, so the three common heroes differ.
		foreach(var commonCard1 in dimensionSpecificHeroCommonStaticCard){
			if(commonCard1.heroId == commonHeroId1){
				dimensionSpecificHeroCommonStaticCard.Remove (commonCard1);
				break;
			}
		}
		HeroId commonHeroId2 = dimensionSpecificHeroCommonStaticCard[Random.Range(0, dimensionSpecificHeroCommonStaticCard.Count)].heroId;
		foreach(var commonCard2 in dimensionSpecificHeroCommonStaticCard){
			if(commonCard2.heroId == commonHeroId2){
				dimensionSpecificHeroCommonStaticCard.Remove (commonCard2);
				break;
			}
		}
		HeroId commonHeroId3 = dimensionSpecificHeroCommonStaticCard[Random.Range(0, dimensionSpecificHeroCommonStaticCard.Count)].heroId;

		// Guaranteed epic and rare packs set the starting counts of the epic hero and the first
		// rare hero, and are taken off the quota; packs of other rarities are not applied in this
		// method.
		foreach (var heroPack in guranteedHeroSets.packs)
		{
			if (heroPack.heroRarity == HeroRarity.EPIC) {
				epicCardCount = heroPack.value;
				heroCardQuota -= epicCardCount;
			} else if (heroPack.heroRarity == HeroRarity.RARE) {
				rareCardCount1 = heroPack.value;
				heroCardQuota -= rareCardCount1;
			}
		}

		// Cumulative layout, traced: hero weights 60, 30, 10 fill slots 1 to 3 behind a zero, the
		// total is 100, and the slots become 0, 0.6, 0.9, 1.0. A roll of 0.75 lies between 0.6 and
		// 0.9, so i is 1 and (HeroRarity)1 gains a card.
		float[] _weightagesHero = new float[4];
        //Populate the rest of hero cards generated based on chest type drop rate
        foreach (var pack in chestStaticData.chanceSettings)
        {
            if (pack.chestType == distribution.chestType)
            {
                _weightagesHero[0] = 0;
                for (int i = 0; i < pack.heroPack.Length; i++)
                {
                    _weightagesHero[i + 1] = pack.heroPack[i].value;
                }
                for (int i = 0; i < _weightagesHero.Length; i++)
                {
                    _totalWeightage += _weightagesHero[i];
                }
                for (int i = 0; i < pack.heroPack.Length; i++)
                {
                    _weightagesHero[i + 1] = pack.heroPack[i].value / _totalWeightage;
                    _weightagesHero[i + 1] += _weightagesHero[i];
                }
                // When the guarantees already use up the quota, heroCardQuota is zero or less and
                // no rolls are made.
                while (heroCardQuota > 0)
                {
                    roll = Random.Range(0f, 1f);
                    for (int i = 0; i < _weightagesHero.Length - 1; i++)
                    {
                        if (roll > _weightagesHero[i] && roll < _weightagesHero[i + 1])
                        {
                            // The interval index is cast directly to HeroRarity, so the configured
                            // hero weights must be listed in the enum's order.
                            HeroRarity heroRarity = (HeroRarity)i;
							switch (heroRarity) {
							case HeroRarity.EPIC:
								epicCardCount += 1;
								break;
							case HeroRarity.RARE:
								// Integer Random.Range excludes its maximum, so this yields 0 or 1
								// and splits rolled rares evenly between the two rare slots. The
								// common split below yields 0 to 2, so neither default branch is
								// reached.
								switch (Random.Range(0, 2)) {
								case 0: //Rare card 1's chance
									rareCardCount1++;
									break;
								case 1: //Rare card 2's chance
									rareCardCount2++;
									break;
								default:
									break;
								}
								break;
							case HeroRarity.COMMON:
								switch (Random.Range(0, 3)) {
								case 0:
									commonCardCount1++;
									break;
								case 1:
									commonCardCount2++;
									break;
								case 2:
									commonCardCount3++;
									break;
								default:
									break;
								}
								break;
							default:
								break;
							}
                            heroCardQuota--;
                            break;
                        }
                    }
                }
            }
        }

		// Only heroes with a positive count are added, so the chest lists no zero entries.
		if (epicCardCount > 0) {
			thisChest.AddHeroToList (epicHeroId, epicCardCount);
		}
		// If only one rare hero existed, both slots hold the same id, and the counts are summed
		// into a single call.
		if (rareHeroId1 == rareHeroId2) {
			if (rareCardCount1 + rareCardCount2 > 0) {
				thisChest.AddHeroToList (rareHeroId1, rareCardCount1 + rareCardCount2);
			}
		} else {
			if (rareCardCount1 > 0) {
				thisChest.AddHeroToList (rareHeroId1, rareCardCount1);
			}
			if (rareCardCount2 > 0) {
				thisChest.AddHeroToList (rareHeroId2, rareCardCount2);
			}
		}
		if (commonCardCount1 > 0) {
			thisChest.AddHeroToList (commonHeroId1, commonCardCount1);
		}
		if (commonCardCount2 > 0) {
			thisChest.AddHeroToList (commonHeroId2, commonCardCount2);
		}
		if (commonCardCount3 > 0) {
			thisChest.AddHeroToList (commonHeroId3, commonCardCount3);
		}

        //Generate the guaranteed cons cards + other cons cards
        GenerateConsumables(distribution, thisChest);

        // Gold is drawn between the formula's bound 0 and bound 1; the +1 makes the upper bound
        // reachable because integer Random.Range excludes its maximum. Example: bounds 50 and 80
        // give a value from 50 to 80 inclusive.
        thisChest.goldamount = Random.Range(G_FormulaOne.GetChestGoldRewardCount(distribution.chestType, 0, level), (G_FormulaOne.GetChestGoldRewardCount(distribution.chestType, 1, level) + 1));
        // A negative gem formula result is clamped to zero.
        thisChest.gemAmount = System.Math.Max(0, G_FormulaOne.GetChestGemRewardCount(distribution.chestType));

        return thisChest;

    }

    /// <summary>
    /// Same structure as the hero part of GenerateChest, over consumable types: candidates per
    /// rarity for the current dimension, guaranteed epic and rare counts, weighted rolls for the
    /// rest, and results merged through AddConsToList. It zeroes _totalWeightage itself, so the
    /// total from the hero pass is not carried over.
    /// </summary>
    private void GenerateConsumables(ChestDistribution distribution, Chest thisChest)
    {
        int level = C_PlayerManager.Instance.PlayerLevel;
        float roll;

        _totalWeightage = 0f;

        // Get cons count
        int consQuantity = G_FormulaOne.GetTotalConsCardReward(distribution.chestType, level);

        ConsumableRaritySet guranteedConsSets = G_FormulaOne.GetGuaranteedConsCards(distribution.chestType, level);

		var dimensionSpecificConsEpicStaticCard = D_AllStaticDatas.GetConsInfoByDimension (C_PlayerManager.Instance.Dimension, ConsumableRarity.EPIC);
		var dimensionSpecificConsRareStaticCard = D_AllStaticDatas.GetConsInfoByDimension (C_PlayerManager.Instance.Dimension, ConsumableRarity.RARE);
		var dimensionSpecificConsCommonStaticCard = D_AllStaticDatas.GetConsInfoByDimension (C_PlayerManager.Instance.Dimension, ConsumableRarity.COMMON);
		// Like the hero lists, the epic and rare consumable lists must be non-empty and the common
		// list needs at least three entries.
		ConsumableType epicCons = dimensionSpecificConsEpicStaticCard [Random.Range (0, dimensionSpecificConsEpicStaticCard.Count)].type;
		ConsumableType rareCard1 = dimensionSpecificConsRareStaticCard [Random.Range (0, dimensionSpecificConsRareStaticCard.Count)].type;
		ConsumableType rareCard2;
		if (dimensionSpecificConsRareStaticCard.Count <= 1) {
			rareCard2 = rareCard1;
		} else {
			foreach(var consCard1 in dimensionSpecificConsRareStaticCard){
				if(consCard1.type == rareCard1){
					dimensionSpecificConsRareStaticCard.Remove (consCard1);
					break;
				}
			}
			rareCard2 = dimensionSpecificConsRareStaticCard[Random.Range(0, dimensionSpecificConsRareStaticCard.Count)].type;
		}
		ConsumableType commonCard1 = dimensionSpecificConsCommonStaticCard [Random.Range (0, dimensionSpecificConsCommonStaticCard.Count)].type;


		// Removing each chosen common before the next draw keeps the three common consumable types
		// distinct.
		foreach(var consCard2 in dimensionSpecificConsCommonStaticCard){
			if(consCard2.type == commonCard1){
				dimensionSpecificConsCommonStaticCard.Remove (consCard2);
				break;
			}
		}

		ConsumableType commonCard2 = dimensionSpecificConsCommonStaticCard [Random.Range (0, dimensionSpecificConsCommonStaticCard.Count)].type;
		foreach(var consCard3 in dimensionSpecificConsCommonStaticCard){
			if(consCard3.type == commonCard2){
				dimensionSpecificConsCommonStaticCard.Remove (consCard3);
				break;
			}
		}
		ConsumableType commonCard3 = dimensionSpecificConsCommonStaticCard [Random.Range (0, dimensionSpecificConsCommonStaticCard.Count)].type;



	int epicCardCount = 0;
	int rareCardCount1 = 0;
	int rareCardCount2 = 0;
		int commonCardCount1 = 0;
		int commonCardCount2 = 0;
		int commonCardCount3 = 0;
		foreach (var consPack in guranteedConsSets.packs)
		{
			if (consPack.consRarity == ConsumableRarity.EPIC) {
				epicCardCount = consPack.value;
				consQuantity -= epicCardCount;
			} else if (consPack.consRarity == ConsumableRarity.RARE) {
				rareCardCount1 = consPack.value;
				consQuantity -= rareCardCount1;
			}
		}

		// Slot 0 stays zero and at most three consumable weights fit after it. The matched
		// interval index is cast to ConsumableRarity, so the weights must follow that enum's
		// order.
		float[] _weightagesCons = new float[4];


        //Populate the rest of configured cons cards
        foreach (var pack in chestStaticData.chanceSettings)
        {
            if (pack.chestType == distribution.chestType)
            {

                _weightagesCons[0] = 0;
                for (int i = 0; i < pack.consumablePack.Length; i++)
                {
                    _weightagesCons[i + 1] = pack.consumablePack[i].value;
                }
                for (int i = 0; i < _weightagesCons.Length; i++)
                {
                    _totalWeightage += _weightagesCons[i];
                }
                for (int i = 0; i < pack.consumablePack.Length; i++)
                {
                    _weightagesCons[i + 1] = pack.consumablePack[i].value / _totalWeightage;
                    _weightagesCons[i + 1] += _weightagesCons[i];
                }
                while (consQuantity > 0)
                {
                    roll = Random.Range(0f, 1f);
                    for (int i = 0; i < _weightagesCons.Length - 1; i++)
                    {
                        if (roll > _weightagesCons[i] && roll < _weightagesCons[i + 1])
                        {
							ConsumableRarity consRarity = (ConsumableRarity)i;

							switch(consRarity){
								case ConsumableRarity.EPIC:
									epicCardCount ++;
									break;
							case ConsumableRarity.RARE:
								switch (Random.Range(0, 2)) {
								case 0: //Rare card 1's chance
									rareCardCount1++;
									break;
								case 1: //Rare card 2's chance
									rareCardCount2++;
									break;
								default:
									break;
								}
								break;
							case ConsumableRarity.COMMON:
								switch (Random.Range(0, 3)) {
								case 0:
									commonCardCount1++;
									break;
								case 1:
									commonCardCount2++;
									break;
								case 2:
									commonCardCount3++;
									break;
								default:
									break;
								}
								break;
								default:
									break;
							}
							consQuantity--;
							break;
                        }
                    }
                }
            }
        }
		if (epicCardCount > 0) {
			thisChest.AddConsToList (epicCons, epicCardCount);
		}
		// Merges the two rare counts when both slots hold the same type.
		if (rareCard1 == rareCard2) {
			if (rareCardCount1 + rareCardCount2 > 0) {
				thisChest.AddConsToList (rareCard1, rareCardCount1+rareCardCount2);
			}
		} else {
			if (rareCardCount1 > 0) {
				thisChest.AddConsToList (rareCard1, rareCardCount1);
			}
			if (rareCardCount2 > 0) {
				thisChest.AddConsToList (rareCard2, rareCardCount2);
			}
		}
		if (commonCardCount1 > 0) {
			thisChest.AddConsToList (commonCard1, commonCardCount1);
		}
		if (commonCardCount2 > 0) {
			thisChest.AddConsToList (commonCard2, commonCardCount2);
		}
		if (commonCardCount3 > 0) {
			thisChest.AddConsToList (commonCard3, commonCardCount3);
		}
    }

    // Use this for initialization
    void Start()
    {
        // ChestData is the distribution array of the same static asset stored in chestStaticData.
        ChestData = D_AllStaticDatas.GetAllChestStaticData().chestDistributions;
        chestStaticData = D_AllStaticDatas.GetAllChestStaticData();
    }




}
