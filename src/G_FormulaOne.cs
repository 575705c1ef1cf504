/*
 * A static collection of game balance formulas. Hero stats grow geometrically with level. Chest
 * rewards and guaranteed rarities come from per-chest-type level brackets or exact tables, and
 * upgrade costs and experience gains are powers of the hero level. Player level, battery health,
 * energy and trophy changes are derived from level or rating, and the daily shop offer is
 * generated and priced here. Most methods read only their arguments and the private constants and
 * return -1 or null for unhandled inputs. GetThisHeroData and UpgradeHeroCard read and change the
 * player data held by C_PlayerManager.Instance, UpgradeHeroCard finds its target through
 * GetHeroIndexInList, and GetNewShopHeroSets stamps its result with GetTodayInString.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A Game Formula collection class for Android Tap Robo (Formula 1)
/// </summary>
public class G_FormulaOne{
	
	/// <summary>
	/// Per-level growth factors for damage, health and speed. Each stat is multiplied by its factor
	/// once for every level above 1, so 1.1 means ten percent compound growth per level.
	/// </summary>
	private static double _damageFormulaConst = 1.1;
	private static double _hpFormulaConst = 1.1;
	private static double _speedFormulaConst = 1.1;
    /// <summary>
    /// Exponent and experience offset read only by PlayerExpToLevel, which takes the (1 / 3.455)th
    /// root of the experience above 15.
    /// </summary>
    private static float _expFormulaConst = 3.455f;
    private static int _expAddtionFormula = 15;

    /*--- hero card generate function ---*/
    public static HeroCard GenerateHeroCard(int herolevel,HeroStaticCardInfo cardInfo)
    {
        // Builds a new card from the static template. Identity, energy cost and type are copied,
        // and the three stats are scaled to the requested level by the formulas below.
        HeroCard temp = new HeroCard();
        temp.heroId = cardInfo.heroId;
        temp.level = herolevel;
        temp.stats.maxHealth = HeroHp(herolevel,cardInfo.baseStats.health);
        // Health is set from the already computed maxHealth, so a generated card always starts at
        // full health; this line must stay after the maxHealth assignment.
        temp.stats.health = temp.stats.maxHealth;
        temp.stats.damage = HeroDamage(herolevel,cardInfo.baseStats.damage);
        temp.stats.speed  = HeroSpeed(herolevel,cardInfo.baseStats.speed);
        temp.energyCost = cardInfo.energyCost;
        temp.type = cardInfo.heroType;
        return temp;
    }

	/// <summary>
	/// Damage is base * 1.1^(level - 1), unrounded. For example, base 50 at level 3 gives 50 * 1.21
	/// = 60.5, and level 1 returns the base unchanged. Level 0 or below gives a negative exponent
	/// and so a value under the base.
	/// </summary>
	public static double HeroDamage(int heroLevel,double baseDamage)
	{
		double _damageFormula = 0;
		_damageFormula = Math.Pow(_damageFormulaConst,heroLevel - 1) * baseDamage;
		return _damageFormula;
	}

	/// <summary>
	/// Same geometric formula as HeroDamage with its own constant. For example, base health 200 at
	/// level 4 gives 200 * 1.331 = 266.2.
	/// </summary>
	public static double HeroHp(int heroLevel,double baseHealth)
	{
		double _hpFormula = 0;
		_hpFormula = Math.Pow(_hpFormulaConst,heroLevel - 1) * baseHealth;
		return _hpFormula;
	}

	/// <summary>
	/// Same geometric formula for speed. Base 10 at level 2 gives 11.
	/// </summary>
	public static double HeroSpeed(int heroLevel, double baseSpeed)
	{	
		double _speedFormula = 0;
		_speedFormula = Math.Pow(_speedFormulaConst,heroLevel - 1) * baseSpeed;
		return _speedFormula;
	}
	
	/*--- chest content count function ---*/
	public static int GetChestGemRewardCount(ChestType chestType){
		// Only FREE and CELL assign a result, so every other chest type returns -1.
		int result = -1;
		// The integer overload of Random.Range excludes its upper bound, so the roll is uniform
		// over 1..100. The cumulative thresholds 35, 65, 85 and 95 then give chances of 35, 30,
		// 20, 10 and 5 percent.
		int _rand = UnityEngine.Random.Range(1, 101);
		switch(chestType){
		// FREE yields 0 to 4 gems. A roll of 70 passes 65 but not 85, so it gives 2.
		case ChestType.FREE:
			if(_rand <= 35){
				result = 0;
			}else if( _rand <= 65){
				result = 1;
			}else if(_rand <= 85){
				result = 2;
			}else if(_rand <= 95){
				result = 3;
			}else{
				result = 4;
			}
			break;
		// CELL uses the same chances shifted up by two, giving 2 to 6 gems. A roll of 70 gives 4.
		case ChestType.CELL:
			if(_rand <= 35){
				result = 2;
			}else if (_rand <= 65){
				result = 3;
			}else if (_rand <= 85){
				result = 4;
			}else if (_rand <= 95){
				result = 5;
			}else{
				result = 6;
			}
			break;
		default:
			break;
		}
		return result;
	}
	
	/// <summary>
	/// The base gold per chest type is scaled by a power of 1.1 tied to the level. Formula 0 uses
	/// the even exponent 2(level - 1) and formula 1 the next odd one, so the two formula types
	/// interleave along one geometric series. Any unlisted chest type or formula type yields -1.
	/// </summary>
	public static int GetChestGoldRewardCount ( ChestType chestType, int formulaType, int level ){
		int baseCount = -1;
		switch (chestType){
		case ChestType.COMMON:
			baseCount = 10;
			break;
		case ChestType.RARE:
			baseCount = 30;
			break;
		case ChestType.EPIC:
			baseCount = 180;
			break;
		case ChestType.FREE:
			baseCount = 18;
			break;
		case ChestType.CELL:
			baseCount = 60;
			break;
		default:
			return -1;
		}
		switch(formulaType){
		case 0:
			// COMMON at level 2 gives 10 * 1.1^2 = 12.1, which rounds to 12, and level 1 returns
			// the base of 10. The float product is widened to double and rounded with Math.Round
			// before the cast.
			return (int)Math.Round((baseCount * Mathf.Pow(1.1f, (level - 1)*2)),0);
		case 1:
			// One extra factor of 1.1 over formula 0. COMMON at level 2 gives 10 * 1.331 = 13.31,
			// which rounds to 13.
			return (int)Math.Round((baseCount * Mathf.Pow(1.1f,((level - 1)*2) + 1)),0);
		default:
			return -1;
		}
	}

    public static int GetTotalHeroCardReward(ChestType chestType, int level)
    {
        // Arithmetic series: startCount at level 1 plus linearDiff for each further level. FREE
        // matches COMMON, and the other types scale both terms by 3 (RARE), 6 (CELL) and 18
        // (EPIC).
        int startCount = -1;
        int linearDiff = -1;
        switch (chestType)
        {
            case ChestType.COMMON:
                startCount = 6;
                linearDiff = 1;
                break;
            case ChestType.RARE:
                startCount = 18;
                linearDiff = 3;
                break;
            case ChestType.EPIC:
                startCount = 108;
                linearDiff = 18;
                break;
            case ChestType.FREE:
                startCount = 6;
                linearDiff = 1;
                break;
            case ChestType.CELL:
                startCount = 36;
                linearDiff = 6;
                break;
            default:
                return -1;
        }

        // RARE at level 5 gives 18 + 4 * 3 = 30. A level of 0 or below pulls the result under
        // startCount, so COMMON at level 0 gives 5.
        return startCount + ((level - 1) * linearDiff);
    }

	///input chest type and the level of the chest
	///return how many consumables that possibly drooped
	public static int GetTotalConsCardReward( ChestType chestType, int level ){
		// Each level bracket picks a startCount and a per-level increment. The result is
		// startCount + (level - 1) * increment, so brackets whose increment is 0 return startCount
		// flat for every level they cover.
		int startCount = -1;
		int newMilestoneCount = -1;
		switch(chestType){
		// COMMON grows by one per level up to level 8 (2 + 7 = 9). From level 9 the counts are
		// flat: 10, then 11 from level 12, 12 from 17, 13 from 22, and 14 from level 27 onward.
		case ChestType.COMMON:
			if(level < 9){
				startCount = 2;
				newMilestoneCount = 1;
			}else if (level < 12){
				startCount = 10;
				newMilestoneCount = 0;
			}else if (level < 17){
				startCount = 11;
				newMilestoneCount = 0;
			}else if (level < 22){
				startCount = 12;
				newMilestoneCount = 0;
			}else if (level < 27){
				startCount = 13;
				newMilestoneCount = 0;
			}else{
				startCount = 14;
				newMilestoneCount = 0;
			}
			break;
		// RARE keeps an increment of 1 below level 10. Level 4 gives 6 + 3 = 9 and level 9 gives
		// 13 + 8 = 21. From level 10 the counts are flat, from 14 up to 20 at level 29 and above.
		case ChestType.RARE:
			if(level < 3){
				startCount = 3;
				newMilestoneCount = 1;
			}else if (level < 5){
				startCount = 6;
				newMilestoneCount = 1;
			}else if (level < 8){
				startCount = 10;
				newMilestoneCount = 1;
			}else if (level < 10){
				startCount = 13;
				newMilestoneCount = 1;
			}else if (level < 11){
				startCount = 14;
				newMilestoneCount = 0;
			}else if (level < 16){
				startCount = 15;
				newMilestoneCount = 0;
			}else if (level < 18){
				startCount = 16;
				newMilestoneCount = 0;
			}else if (level < 22){
				startCount = 17;
				newMilestoneCount = 0;
			}else if (level < 26){
				startCount = 18;
				newMilestoneCount = 0;
			}else if (level < 29){
				startCount = 19;
				newMilestoneCount = 0;
			}else{
				startCount = 20;
				newMilestoneCount = 0;
			}
			break;
		// EPIC mixes growing and flat brackets. Level 9 gives 8 + 8 * 4 = 40, level 10 gives 41 +
		// 9 = 50, level 13 gives 44, and level 17 gives 45 + 16 = 61.
		case ChestType.EPIC:
			if(level < 10){
				startCount = 8;
				newMilestoneCount = 4;
			}else if (level < 13){
				startCount = 41;
				newMilestoneCount = 1;
			}else if (level < 15){
				startCount = 44;
				newMilestoneCount = 0;
			}else if (level < 18){
				startCount = 45;
				newMilestoneCount = 1;
			}else if (level < 20){
				startCount = 48;
				newMilestoneCount = 0;
			}else if (level < 23){
				startCount = 49;
				newMilestoneCount = 0;
			}else if (level < 25){
				startCount = 52;
				newMilestoneCount = 0;
			}else if (level < 29){
				startCount = 53;
				newMilestoneCount = 1;
			}else{
				startCount = 56;
				newMilestoneCount = 1;
			}
			break;
		// FREE: level 3 gives 2 + 2 = 4, level 4 gives 6 + 3 = 9, and from level 9 the counts are
		// flat.
		case ChestType.FREE:
			if(level < 4){
				startCount = 2;
				newMilestoneCount = 1;
			}else if (level < 9){
				startCount = 6;
				newMilestoneCount = 1;
			}else if (level < 12){
				startCount = 11;
				newMilestoneCount = 0;
			}else if (level < 16){
				startCount = 12;
				newMilestoneCount = 0;
			}else if (level < 21){
				startCount = 13;
				newMilestoneCount = 0;
			}else if (level < 25){
				startCount = 14;
				newMilestoneCount = 0;
			}else if (level < 30){
				startCount = 15;
				newMilestoneCount = 0;
			}else{
				startCount = 16;
				newMilestoneCount = 0;
			}
			break;
		// Level 1 is matched exactly before the range checks and returns 4. Level 2 gives 7 + 2 =
		// 9, level 9 gives 16 + 16 = 32, and level 10 gives a flat 23.
		case ChestType.CELL:
			if(level == 1){
				startCount = 4;
				newMilestoneCount = 0;
			}else if(level < 6){ 
				startCount = 7;
				newMilestoneCount = 2;
			}else if (level < 10){ 
				startCount = 16;
				newMilestoneCount = 2;
			}else if (level < 12){
				startCount = 23;
				newMilestoneCount = 0;
			}else if (level < 14){
				startCount = 24;
				newMilestoneCount = 0;
			}else if (level < 16){
				startCount = 25;
				newMilestoneCount = 0;
			}else if (level < 19){
				startCount = 26;
				newMilestoneCount = 0;
			}else if (level < 21){
				startCount = 27;
				newMilestoneCount = 0;
			}else if (level < 23){
				startCount = 28;
				newMilestoneCount = 0;
			}else if (level < 25){
				startCount = 29;
				newMilestoneCount = 0;
			}else if (level < 28){
				startCount = 30;
				newMilestoneCount = 0;
			}else if (level < 30){
				startCount = 31;
				newMilestoneCount = 0;
			}else{
				startCount = 32;
				newMilestoneCount = 0;
			}
			break;
		default:
			return -1;
		}
		// Levels have no upper bound: anything past the last threshold falls into the final
		// branch. A level of 0 or below can push the count below startCount wherever the increment
		// is positive.
		return startCount + ((level - 1) * newMilestoneCount);
	}
	
	public static HeroRaritySet GetGuaranteedHeroCards( ChestType chestType, int level ){
		// Each pack pairs a rarity with a guaranteed card count. Packs built with only value = 0
		// carry the rarity enum's default value, so a zero count is what marks "no guarantee".
		HeroRaritySet result = new HeroRaritySet();
		switch(chestType){
		// COMMON guarantees nothing below level 10, then one more RARE card every five levels.
		// Level 12 gives 1 and level 30 or above gives 5.
		case ChestType.COMMON:
			if(level <10){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{value = 0}
				};
			}else if (level <15){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 1}
				};
			}else if (level <20){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 2}
				};
			}else if (level <25){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 3}
				};
			}else if (level <30){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 4}
				};
			}else{
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 5}
				};
			}
			break;
		// RARE chests start guaranteeing at level 3 and add one RARE card every four levels,
		// capping at 7 from level 27.
		case ChestType.RARE:
			if(level < 3){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{value = 0}
				};
			}else if (level < 7){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 1}
				};
			}else if (level < 11){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 2}
				};
			}else if (level < 15){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 3}
				};
			}else if (level < 19){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 4}
				};
			}else if (level < 23){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 5}
				};
			}else if (level < 27){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 6}
				};
			}else{
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 7}
				};
			}
			break;
		case ChestType.EPIC:
			// EPIC is an exact table for levels 1 to 30, each with a RARE pack and an EPIC pack.
			// Level 10 gives 54 RARE and 9 EPIC cards. Unlike the other chest types, which fall
			// back to their last bracket, any level outside 1..30 returns null rather than a set.
			switch(level){
			case 1:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 22},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 3}
				};
				break;
			case 2:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 25},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 4}
				};
				break;
			case 3:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 29},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 5} 
				};
				break;
			case 4:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 32},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 5} 
				};
				break;
			case 5:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 36},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 6} 
				};
				break;
			case 6:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 40},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 6} 
				};
				break;
			case 7:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 43},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 7} 
				};
				break;
			case 8:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 47},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 7} 
				};
				break;
			case 9:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 50},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 8} 
				};
				break;
			case 10:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 54},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 9} 
				};
				break;
			case 11:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 58},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 9} 
				};
				break;
			case 12:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 61},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 10} 
				};
				break;
			case 13:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 65},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 10} 
				};
				break;
			case 14:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 68},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 11} 
				};
				break;
			case 15:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 72},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 12} 
				};
				break;
			case 16:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 76},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 12} 
				};
				break;
			case 17:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 79},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 13} 
				};
				break;
			case 18:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 83},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 13} 
				};
				break;
			case 19:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 86},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 14} 
				};
				break;
			case 20:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 90},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 14} 
				};
				break;
			case 21:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 94},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 15} 
				};
				break;
			case 22:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 97},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 16} 
				};
				break;
			case 23:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 101},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 16} 
				};
				break;
			case 24:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 104},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 17} 
				};
				break;
			case 25:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 108},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 17} 
				};
				break;
			case 26:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 112},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 18} 
				};
				break;
			case 27:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 115},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 18} 
				};
				break;
			case 28:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 119},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 19} 
				};
				break;
			case 29:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 122},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 20} 
				};
				break;
			case 30:
				result.packs = new HeroRarityIntPack[]{ 
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 126},
					new HeroRarityIntPack{heroRarity = HeroRarity.EPIC, value = 20} 
				};
				break;
			default:
				return null;
			}
			break;
		case ChestType.FREE:
			// FREE uses the same thresholds and counts as COMMON.
			if(level < 10){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{value = 0}
				};
			}else if (level < 15){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 1}
				};
			}else if (level < 20){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 2}
				};
			}else if (level < 25){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 3}
				};
			}else if (level < 30){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 4}
				};
			}else{
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 5}
				};
			}
			break;
		case ChestType.CELL:
			// CELL always guarantees at least 5 RARE cards, even at level 1 or below, and mostly
			// adds two per two levels. Level 4 gives 7 and level 11 gives 14.
			if (level < 3){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 5}
				};
			}else if(level < 5){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 7}
				};
			}else if (level < 7){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 9}
				};
			}else if(level < 9){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 11}
				};
			}else if(level < 11){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 13}
				};
			}else if(level < 13){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 14}
				};
			}else if(level < 15){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 16}
				};
			}else if(level < 17){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 18}
				};
			}else if(level < 19){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 20}
				};
			}else if(level < 21){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 22}
				};
			}else if(level < 23){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 23}
				};
			}else if(level < 25){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 25}
				};
			}else if(level < 27){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 27}
				};
			}else if(level < 29){
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 29}
				};
			}else{
				result.packs = new HeroRarityIntPack[]{
					new HeroRarityIntPack{heroRarity = HeroRarity.RARE, value = 31}
				};
			}
			break;
		default:
			// Unlisted chest types still get a non-null set holding a single zero-count pack.
			result.packs = new HeroRarityIntPack[]{ 
				new HeroRarityIntPack{value = 0}
			};
			break;
		}
		return result;
	}
	
	public static ConsumableRaritySet GetGuaranteedConsCards ( ChestType chestType, int level ){
		// Mirrors GetGuaranteedHeroCards with consumable rarities. Each branch returns directly,
		// so no case falls through to another type.
		switch(chestType){
		case ChestType.COMMON:
			// COMMON: no guarantee below level 10, then one more RARE consumable every five levels
			// up to 5 at level 30.
			if(level < 10){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{value = 0}
					}
				};
			}else if (level < 15){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 1}
					}
				};
			}else if (level < 20){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 2}
					}
				};
			}else if (level < 25){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 3}
					}
				};
			}else if (level < 30){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 4}
					}
				};
			}else{
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 5}
					}
				};
			}
		case ChestType.RARE:
			// RARE steps up irregularly: 0 below level 3, 1 for levels 3 to 6, 2 for 7 to 10, 3
			// for 11 to 22, and 4 from level 23.
			if(level < 3){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{value = 0}
					}
				};
			}else if (level < 7){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 1}
					}
				};
			}else if (level < 11){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 2}
					}
				};
			}else if (level < 23){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 3}
					}
				};
			}else{
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 4}
					}
				};
			}
		case ChestType.EPIC:
			// EPIC is an exact table for levels 1 to 30, with stacked case labels sharing one
			// result. Levels 10, 11 and 12 all give 21 RARE and 5 EPIC. Any other level returns
			// null.
			switch(level){
			case 1:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 4},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 1}
					}
				};
			case 2:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 6},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 2}
					}
				};
			case 3:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 8},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 2}
					}
				};
			case 4:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 10},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 3}
					}
				};
			case 5:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 12},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 3}
					}
				};
			case 6:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 14},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC,	 value = 4}
					}
				};
			case 7:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 16},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 4}
					}
				};
			case 8:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 18},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 5}
					}
				};
			case 9:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 20},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 5}
					}
				};
			case 10:
			case 11:
			case 12:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 21},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 5}
					}
				};
			case 13:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 22},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 5}
					}
				};
			case 14:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 22},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 6}
					}
				};
			case 15:
			case 16:
			case 17:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 23},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 6}
					}
				};
			case 18:
			case 19:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 24},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 6}
					}
				};
			case 20:
			case 21:
			case 22:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 25},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 6}
					}
				};
			case 23:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 26},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 6}
					}
				};
			case 24:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 26},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 7}
					}
				};
			case 25:
			case 26:
			case 27:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 27},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 7}
					}
				};
			case 28:
			case 29:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 28},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 7}
					}
				};
			case 30:
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 29},
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.EPIC, value = 7}
					}
				};
			default:
				return null;
			}
		case ChestType.FREE:
			// FREE matches COMMON bracket for bracket.
			if(level < 10){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{value = 0}
					}
				};
			}else if (level < 15){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 1}
					}
				};
			}else if (level < 20){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 2}
					}
				};
			}else if (level < 25){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 3}
					}
				};
			}else if (level < 30){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 4}
					}
				};
			}else{
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 5}
					}
				};
			}
		case ChestType.CELL:
			// CELL guarantees at least one RARE consumable at any level, rising to 9 from level
			// 23.
			if (level < 3){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 1}
					}
				};
			}else if(level < 5){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 3}
					}
				};
			}else if (level < 7){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 4}
					}
				};
			}else if(level < 9){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 5}
					}
				};
			}else if(level < 15){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 7}
					}
				};
			}else if(level < 23){
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 8}
					}
				};
			}else{
				return new ConsumableRaritySet {
					packs = new ConsumableRarityIntPack[]{
						new ConsumableRarityIntPack{consRarity = ConsumableRarity.RARE, value = 9}
					}
				};
			}
		default:
			// Unlisted chest types get a non-null set with a single zero-count pack.
			return new ConsumableRaritySet {
				packs = new ConsumableRarityIntPack[]{
					new ConsumableRarityIntPack{value = 0}
				}
			};
		}
	}
	
	//input the hero rarity, and the HeroLevel, to determine how much card required to upgrade
	//used for HeroCollectionView
	public static int CardRequiredToUpgrade(HeroRarity heroRarity, int heroLevel){
		// All three rarities currently use exponent 2, so the cost is (heroLevel + 1)^2: level 1
		// needs 4 cards and level 3 needs 16. A rarity outside the switch leaves the exponent at
		// 0, and the power is then 1.
		int result = 0;
		float formulaConst = 0;
		switch(heroRarity){
		case HeroRarity.COMMON:
			formulaConst = 2;
			break;
		case HeroRarity.RARE:
			formulaConst = 2;
			break;
		case HeroRarity.EPIC:
			formulaConst = 2;
			break;
		}
		// Convert.ToInt32 on a double rounds to the nearest integer, with ties to even, instead of
		// truncating.
		result = Convert.ToInt32(Math.Pow(heroLevel + 1, formulaConst));
		return result;	
	}

	//input the hero rarity, and the HeroLevel, to determine how much gold required to upgrade
	//used for HeroCollectionView
	public static int GoldRequiredToUpgrade(HeroRarity heroRarity, int heroLevel){
		// The exponent rises with rarity. At level 1 the cost is 2^3 = 8 for COMMON, 2^3.1 ≈ 8.57
		// → 9 for RARE and 2^3.2 ≈ 9.19 → 9 for EPIC. At level 9 COMMON costs 1000.
		int result = 0;
		float formulaConst = 0;
		switch(heroRarity){
		case HeroRarity.COMMON:
			formulaConst = 3f;
			break;
		case HeroRarity.RARE:
			formulaConst = 3.1f;
			break;
		case HeroRarity.EPIC:
			formulaConst = 3.2f;
			break;
		}
		// The float exponent is widened to double for Math.Pow. Convert.ToInt32 throws
		// OverflowException if the power exceeds the int range.
		result = Convert.ToInt32(Math.Pow(heroLevel + 1, formulaConst));
		return result;
	}

    //input the hero rarity, and the HeroLevel, to determine how much exp will be gained when card is spent
    //used for HeroCollectionView
    public static int ExpGainFromCard(HeroRarity heroRarity, int heroLevel)
    {
        // Experience is (heroLevel + 1)^exponent rounded, plus a flat bonus per rarity. At level 1
        // this gives COMMON 2^2.3 ≈ 4.92 → 5 + 5 = 10, RARE 2^2.6 ≈ 6.06 → 6 + 10 = 16, and EPIC
        // 2^2.9 ≈ 7.46 → 7 + 15 = 22. An unlisted rarity gives 1.
        int result = 0;
        float formulaConst = 0;
        int formulaAddition = 0;
        switch (heroRarity)
        {
            case HeroRarity.COMMON:
                formulaConst = 2.3f;
                formulaAddition = 5;
                break;
            case HeroRarity.RARE:
                formulaConst = 2.6f;
                formulaAddition = 10;
                break;
            case HeroRarity.EPIC:
                formulaConst = 2.9f;
                formulaAddition = 15;
                break;
        }
        result = Convert.ToInt32(Math.Pow(heroLevel + 1, formulaConst)) + formulaAddition;
        return result;
    }

    public static PD_HeroData GetThisHeroData(HeroId heroId)
    {
        // Scans the player's hero collection in the shared player data and returns the first entry
        // with a matching id. That is the collection's own object, so changes to it change the
        // player data. The freshly created instance is only a placeholder that a match replaces.
        PD_HeroData result = new PD_HeroData();

        foreach (PD_HeroData herodata in C_PlayerManager.Instance.playerData.PlayerHeroes.allHeroCollections)
        {
            if (herodata.heroId == heroId)
            {
                result = herodata;
                return result;
            }
        }

        // No hero with that id in the collection.
        return null;
    }

    //search for a specific hero Id in a list of hero card, then return the list index of that card
    //[this function should be called by function which is called from a screen on focus. otherwise no new playerdata will be found]
    public static int GetHeroIndexInList (HeroId heroId, List<PD_HeroData> myHeroList)
	{
		// Linear scan returning the first matching index; later duplicates are never reached. A
		// null list throws.
		for (int i = 0; i < myHeroList.Count; i++) 
		{
			if (heroId == myHeroList [i].heroId) 
			{
				return i;
			}
		}

        //if somehow the card is not found on the list
        Debug.LogWarning("Hero Card not found in Player heroList");
        // -1 is the not-found sentinel that UpgradeHeroCard checks before indexing.
        return -1;
	}

	//change the hero level according to
	//cardDeduction (+1)
	//gold (-something)
	//experience (+something)
	//input: (herocollectionview)
	//heroId,
	//herolist,
	//cardDeduction, how many cost on card[from cardRequiredToUpgrade()]
	//goldDeduction, how many cost on gold[from goldRequiredToUpgrade()]
	public static void UpgradeHeroCard(HeroId heroId, List<PD_HeroData> heroList, int cardDeduction, int goldDeduction, int expGain){
		//search for the hero id in the current player hero list, and get the index
		int index = GetHeroIndexInList (heroId, heroList);
        // A missing hero leaves everything untouched, including gold and experience.
        if (index < 0)
            return;

		//apply the upgrade using the index
		heroList [index].heroCardCount -= cardDeduction;
		// The card count and level are changed on the list element itself before the refresh
		// below, so the refresh sees the new level.
		heroList[index].heroLevel++;
       		
		//make exp and gold deduction from the player end
        C_PlayerManager.Instance.playerData.PlayerExperience += expGain;
        // The experience gain and gold cost are applied exactly as passed in.
        C_PlayerManager.Instance.playerData.PlayerGold -= goldDeduction;

        //update the player stats directly from this manager, 
        //so it will possibly reflects in the next battle if this upgrade is done during matchmaking
        C_PlayerManager.Instance.RefreshThisHeroStats(heroId);
	}

	//converts total experience to the player level
	//floor((experience - 15) ^ (1 / 3.455)), minimum level 1
	public static int PlayerExpToLevel(int experience)
	{
		int result = 0;
		// Any total up to 15 inclusive, zero and negative totals among them, maps to level 1. This
		// also keeps Math.Pow away from negative bases, which with a fractional exponent would
		// give NaN.
		if (experience <= 0 || experience <= _expAddtionFormula)
		{
			return result = 1;
		}

		// 1 / 3.455 is computed in float. A total of 1015 gives 1000^(0.2894) ≈ 7.38, floored to
		// 7. Totals from 16 to 25 stay at level 1, and level 2 begins near 26, where 11^(0.2894)
		// just passes 2.
		result = Convert.ToInt32(Math.Floor(Math.Pow(experience - _expAddtionFormula, 1 / _expFormulaConst)));
		return result;
	}

    public static int PlayerNextTotalExp(int myLevel)
    {
        // Reads the required total for the given level from the static data table.
        return D_AllStaticDatas.LevelExpNeeded(myLevel);
    }

	public static int PlayerExpRemainingToNext(int myLevel, int nextLevelExp,int nowExp)
	{
		// Plain difference, which is negative once nowExp has passed nextLevelExp.
		return nextLevelExp - nowExp;
	}

    /// <summary>
    /// The gem price is the argument divided by 360 and rounded up. The existing notes treat the
    /// argument as seconds: 1 second costs 1 gem, 360 costs 1, 361 costs 2 and 0 costs nothing.
    /// </summary>
    public static int CostToUnlockChestNow(double timeNow)
    {
        //return UPWARD ROUNDED total gem required to instantly unlock the chest in mynotification, timeLeft in SECOND
        //elapsed time in seconds, price that required for instant unlock (in gem)
        //timeLeft = 6hours - elapsed time				//in second
        //gemPrice = ceiling up value of (timeLeft/6mins)		//in gem [old formula, use timeLeft/360]
        //---gem price = timeLeft / 6 minutes
        //---thus, quarter of a gem will be consumed on every 90 second

        return Convert.ToInt32(Math.Ceiling(timeNow / 360));
    }

	public static float GetNormalBatteryHealth(int playerLevel)
	{
		// Compounds ten percent per level above 1, which amounts to 1000 * 1.1^(level - 1)
		// accumulated in float. Level 3 goes 1000 → 1100 → 1210, and level 1 or below returns
		// 1000. Only the local copy of playerLevel is counted down.
		float result = 1000;
		while (playerLevel > 1)
		{
			result += result*0.1f;
			playerLevel--;
		}
		return result;
		
	}

	public static float GetMainBatteryHealth(int playerLevel)
	{
		// The same loop on a 2000 base, so the main battery is twice the normal battery at every
		// level.
		float result = 2000;
		while (playerLevel > 1)
		{
			result += result*0.1f;
			playerLevel--;
		}
		return result;
	}

	public static int GetGoldRewardForWinMatch(int _playerLevel){
		// The gold reward is the level squared, computed in float and rounded. Level 5 gives 25
		// and level 12 gives 144.
		return Mathf.RoundToInt (Mathf.Pow (_playerLevel , 2));
	}

	public static int GetMaxEnergy(int playerLevel)
	{
		// The table covers levels 1 to 30. It starts at 150, adds 15 per level up to 210 at level
		// 5, then 10 per level up to 340 at level 18, then 5 per level up to 400. Any level
		// outside the table, such as 0, a negative level or 31, falls back to the initial 200.
		int result = 200;
		switch(playerLevel)
		{
		case 1: { result = 150; } break;
		case 2: { result = 165; } break;
		case 3: { result = 180; } break;
		case 4: { result = 195; } break;
		case 5: { result = 210; } break;
		case 6: { result = 220; } break;
		case 7: { result = 230; } break;
		case 8: { result = 240; } break;
		case 9: { result = 250; } break;
		case 10: { result = 260; } break;
		case 11: { result = 270; } break;
		case 12: { result = 280; } break;
		case 13: { result = 290; } break;
		case 14: { result = 300; } break;
		case 15: { result = 310; } break;
		case 16: { result = 320; } break;
		case 17: { result = 330; } break;
		case 18: { result = 340; } break;
		case 19: { result = 345; } break;
		case 20: { result = 350; } break;
		case 21: { result = 355; } break;
		case 22: { result = 360; } break;
		case 23: { result = 365; } break;
		case 24: { result = 370; } break;
		case 25: { result = 375; } break;
		case 26: { result = 380; } break;
		case 27: { result = 385; } break;
		case 28: { result = 390; } break;
		case 29: { result = 395; } break;
		case 30: { result = 400; } break;
		};
		return result;
	}



	//winning or losing tropin calculation
	//calculate difference = myTrophy-theirTrophy
	//if difference == 0.0 then reward is 25
	//else
	//								50                         
	//    winning reward  =    __________________________   
	//                          (10 ^ difference/400)+1

	//     losing punishment = 50 - rewardThis
	//
	//
	static int GetTrophyGain(int difference){
		// The 400.0 keeps the exponent fractional. A non-negative difference rounds up and a
		// negative one rounds down, giving 1 to 25 for the favoured player and 25 to 49 for the
		// underdog in normal ranges. A difference of 0 gives 25, +400 gives 50 / 11 ≈ 4.55 → 5,
		// and -400 gives 50 / 1.1 ≈ 45.45 → 45.
		if (difference >=0 ) {
			return (int)Math.Ceiling ((50.0 / (Math.Pow (10.0, difference / 400.0) + 1)));
		} else {
			return (int)Math.Floor ((50.0 / (Math.Pow (10.0, difference / 400.0) + 1)));
		}
	
	}

	public static int GetAiTrophyValue(int playerTrophy, int randomRange){
		// The integer Range excludes its maximum, so the +1 makes the upper bound inclusive.
		// Trophy 1000 with range 50 yields 950 to 1050, and a range of 0 returns the player's own
		// trophy count.
		return UnityEngine.Random.Range(playerTrophy - randomRange, playerTrophy + randomRange + 1);
	}

	public static int BattleGainTrophy(int playerTrophy, int enemyTrophy)
	{
		// A player rated above the opponent gains less: 1400 against 1000 gains 5, and 1000
		// against 1400 gains 45.
		return GetTrophyGain(playerTrophy - enemyTrophy);
	}
	//NOTE: there is some possibility that lost might cause negative tropy reward, like -3, -2, or something
	public static int BattleLossTrophy(int playerTrophy, int enemyTrophy)
	{
		// For the same pairing, the win and loss amounts always sum to 50. So 1400 against 1000
		// loses 45 on a loss, while 1000 against 1400 loses only 5.
		return (50 - GetTrophyGain(playerTrophy - enemyTrophy));
	}

	/// Deprecated
	public static int BattleGainCoin(int level, int areaTrophy)
	{
		// A fixed 25 whatever the arguments.
		return 25;
	}

    public static string GetTodayInString()
    {
        // Whole days elapsed since the zero-tick DateTime, measured with the time ServerTimeGetter
        // returns, as a decimal string. It changes once per day boundary of that clock, and
        // GetNewShopHeroSets uses it as its timestamp.
        return Math.Floor((ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8() - new System.DateTime(0)).TotalDays).ToString();
    }

    //-- calculate the final damage that will be applied to enemy battery --
    //---------------------------------
    // formula: charge count divided by 3, floor the result
    // multiplier =  chargecount / 3
    // rest = chargecount % 3
    // if rest == 0
    // 		damagevalue = multiplier
    // 		return damagevalue
    // else if rest = 1
    //		damagevalue = multiplier + 0.34		[because ex: 0.66 + 0.34  = 1] rounded to 2 digit decimal
    // else if rest = 2
    //		damagevalue = multiplier + 0.66
    //
    // return damagevalue
    // ---------------------------------
    public static double GetBulletFinalDamage ( int chargeCount ){
		// Every full group of three charges is worth 1 damage. A remainder of 1 adds 0.34 and a
		// remainder of 2 adds 0.66, so 7 charges give 2.34, 8 give 2.66 and 9 give 3.0.
		int multiplier = chargeCount / 3;
		int rest = chargeCount % 3;
		double damageVal = (double)multiplier;
		switch(rest){
		case 0:
			break;
		case 1:
			damageVal += 0.34;
			break;
		case 2:
			damageVal += 0.66;
			break;
		// C# keeps the sign of the dividend in %, so a negative chargeCount lands here. -4 gives
		// multiplier -1 and rest -1, which yields -1.0.
		default:
			break;
		}
		return damageVal;
	}

    public static ShopHeroData GetThisShopHeroData(HeroId heroId, List<ShopHeroData> currentShopHero)
    {
        // Returns the first shop entry whose id matches, or null once the list is exhausted.
        foreach (ShopHeroData hero in currentShopHero)
        {
            if (hero.heroId == heroId)
                return hero;
        }
        return null;
    }

    public static int ShopHeroSinglePrice(HeroRarity cardRarity, int cardLeft)
    {
        // soldIndex is the position of the next card sold from a full stock, so the first sale is
        // index 1. The price is (soldIndex^2 + 1) times a rarity factor, and the stocks here must
        // match the 100, 50 and 10 that GetNewShopHeroSets assigns.
        int result = -1;
        int soldIndex = -1;
        switch (cardRarity)
        {
            case HeroRarity.COMMON:
                // COMMON: 100 left gives (1 + 1) * 5 = 10, and 98 left gives soldIndex 3 and (9 +
                // 1) * 5 = 50.
                soldIndex = 100 - cardLeft + 1;
                result = (((int)Math.Pow((double)soldIndex, 2.0) + 1) * 5);
                break;
            case HeroRarity.RARE:
                // RARE: 50 left costs 100, and 48 left gives (9 + 1) * 50 = 500.
                soldIndex = 50 - cardLeft + 1;
                result = (((int)Math.Pow((double)soldIndex, 2.0) + 1) * 50);
                break;
            case HeroRarity.EPIC:
                // EPIC: 10 left costs 1000, and the last card (1 left) gives soldIndex 10 and 101
                // * 500 = 50500.
                soldIndex = 10 - cardLeft + 1;
                result = (((int)Math.Pow((double)soldIndex, 2.0) + 1) * 500);
                break;
        }
        // Any rarity outside the switch keeps -1.
        return result;
    }

    public static PD_ShopHeroesInfo GetNewShopHeroSets( AreaId playerDimension)
    {
        /*note:
		 * this function should be called every midnight
		 * every day there will be 4 new hero cards 
		 * 2 common (max 100 card)
		 * 1 rare (max 50 card)
		 * 1 epic (max 10 card)
		 */
        PD_ShopHeroesInfo result = new PD_ShopHeroesInfo();

        // Filled in the order common, common, rare, epic, so the result always lists four cards in
        // that order.
        List<ShopHeroData> newHeroesSet = new List<ShopHeroData>();
        List<HeroStaticCardInfo> availableForCurrentDimension;
        // A single set is shared by all three loops, so no hero id appears twice in one day's
        // offer, even across rarities.
        HashSet<HeroId> quickContainerRef = new HashSet<HeroId>();
        int randomGenerated;

        //common x2
        for (int i = 2; i > 0; i--)
        {
            //check this dimension have how many common card ready for sale
            availableForCurrentDimension =
                D_AllStaticDatas.GetHeroesInfoByDimension(playerDimension, HeroRarity.COMMON);

            //generate random number within that range
            randomGenerated = UnityEngine.Random.Range(0, availableForCurrentDimension.Count);
            //now search the card until choose one that not chosen before
            while (quickContainerRef.Contains(availableForCurrentDimension[randomGenerated].heroId))
            {
                // Redraws until it finds an id not yet chosen. The loop ends only once such an id
                // turns up, so each rarity's list must be non-empty and the COMMON list must hold
                // at least two distinct ids. On an empty list, Range(0, 0) returns 0 and the
                // indexing throws.
                randomGenerated = UnityEngine.Random.Range(0, availableForCurrentDimension.Count);
            }

            // A stock of 100 is the full COMMON stock that ShopHeroSinglePrice counts sales from.
            newHeroesSet.Add(new ShopHeroData(availableForCurrentDimension[randomGenerated].heroId, 100));

            //note that the card already chosen, do not repeat using it
            quickContainerRef.Add(availableForCurrentDimension[randomGenerated].heroId);
        }

        //rare x1
        for (int i = 1; i > 0; i--)
        {
            //check this dimension have how many rare card ready for sale
            availableForCurrentDimension =
                D_AllStaticDatas.GetHeroesInfoByDimension(playerDimension, HeroRarity.RARE);

            //generate random number within that range
            randomGenerated = UnityEngine.Random.Range(0, availableForCurrentDimension.Count);
            //now search the card until choose one that not chosen before
            while (quickContainerRef.Contains(availableForCurrentDimension[randomGenerated].heroId))
            {
                randomGenerated = UnityEngine.Random.Range(0, availableForCurrentDimension.Count);
            }

            // A stock of 50 matches the RARE pricing base.
            newHeroesSet.Add(new ShopHeroData(availableForCurrentDimension[randomGenerated].heroId, 50));

            //note that the card already chosen, do not repeat using it
            quickContainerRef.Add(availableForCurrentDimension[randomGenerated].heroId);
        }

        //epic x1
        for (int i = 1; i > 0; i--)
        {
            //check this dimension have how many epic card ready for sale
            availableForCurrentDimension =
                D_AllStaticDatas.GetHeroesInfoByDimension(playerDimension, HeroRarity.EPIC);

            //generate random number within that range
            randomGenerated = UnityEngine.Random.Range(0, availableForCurrentDimension.Count);
            //now search the card until choose one that not chosen before
            while (quickContainerRef.Contains(availableForCurrentDimension[randomGenerated].heroId))
            {
                randomGenerated = UnityEngine.Random.Range(0, availableForCurrentDimension.Count);
            }

            // A stock of 10 matches the EPIC pricing base.
            newHeroesSet.Add(new ShopHeroData(availableForCurrentDimension[randomGenerated].heroId, 10));

            //note that the card already chosen, do not repeat using it
            quickContainerRef.Add(availableForCurrentDimension[randomGenerated].heroId);
        }

        // Records the day number at generation, in the same string form that GetTodayInString
        // produces.
        result.timestamp = GetTodayInString();
        result.heroesForSale = newHeroesSet;
        return result;
    }

    public static int GetChestPriceInGem(ChestType chestType, AreaId dimension)
    {
        // Starts from a per-dimension base and then scales it by chest type. An unknown dimension
        // leaves -1 in place for the scaling.
        int result = -1;
        switch (dimension)
        {
            case AreaId.DIMENSION_1:
                result = 60;
                break;
            case AreaId.DIMENSION_2:
                result = 66;
                break;
            case AreaId.DIMENSION_3:
                result = 73;
                break;
        }
        // COMMON costs 1x the base, RARE 3x, CELL 6x and EPIC 18x, so DIMENSION_2 EPIC costs 66 *
        // 18 = 1188. FREE and any other chest type keep the base unchanged, and an unknown
        // dimension scales -1, for example to -3 for RARE.
        switch (chestType)
        {
            case ChestType.COMMON:
                result = result;
                break;
            case ChestType.RARE:
                result = result * 3;
                break;
            case ChestType.CELL:
                result = result * 6;
                break;
            case ChestType.EPIC:
                result = result * 18;
                break;
        }

        return result;
    }

    public static string GetGoldVisualText(int goldAmount)
    {
        // The invariant culture's NumberFormat is read-only, so it is cloned before the group
        // separator is changed.
        System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)
            System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
        nfi.NumberGroupSeparator = " ";

        // "#,#" groups digits in threes using the space separator: 1234567 becomes "1 234 567",
        // 999 stays "999" and -1500 becomes "-1 500". Zero formats as an empty string because "#"
        // shows no insignificant zeros.
        string displayText = goldAmount.ToString("#,#", nfi);

        return displayText;
    }
}
