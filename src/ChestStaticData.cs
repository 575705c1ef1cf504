/*
 * Holds the serialized chest configuration and the generated chest contents. ChestStaticData is a
 * ScriptableObject with per-chest-type rarity chance settings and the chest distributions. A Chest
 * collects hero and consumable counts, merged by id through its Add methods, plus gold and gems.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ChestStaticData : ScriptableObject {

	[SerializeField][Header("Chest Settings")]
	public ChestTypeRarityPack[] chanceSettings;
	[Header("Chest Distributions")]
	[SerializeField]
	public ChestDistribution[] chestDistributions;
}

[Serializable]
public class ChestDistribution
{
	public string chestName;
	[SerializeField]public AreaId area;
	public ChestRarity rarity;
	public ChestType chestType;
	public double unlockDuration;

	public Sprite chestSprite;

	public string areaName;

	/// <summary>
	/// Totals come from G_FormulaOne using the chest type and the player's current level. The
	/// result therefore follows the player's level at call time and needs the player manager
	/// instance.
	/// </summary>
	public int GetTotalCardNum(){
		return G_FormulaOne.GetTotalHeroCardReward(chestType,C_PlayerManager.Instance.PlayerLevel) + G_FormulaOne.GetTotalConsCardReward(chestType,C_PlayerManager.Instance.PlayerLevel);
	}

	public int GetHeroCardNum(){
		return G_FormulaOne.GetTotalHeroCardReward(chestType,C_PlayerManager.Instance.PlayerLevel);
	}

	public int GetConsCardNum(){
		return G_FormulaOne.GetTotalConsCardReward(chestType,C_PlayerManager.Instance.PlayerLevel);
	}
}

[System.Serializable]
public class Chest
{
    public ChestDistribution chestInfo;

    public List<Hero> heroget = new List<Hero>();
    public List<ConsumableGain> consumableGains = new List<ConsumableGain>();


    public int goldamount;
    public int gemAmount;

    /// <summary>
    /// Searches by hero id: an existing entry's count grows, otherwise a new entry is appended, so
    /// repeated ids merge into one entry. Hero is a class, so the increment changes the listed
    /// entry itself. Example: adding (A, 2) then (A, 3) leaves one entry for A with count 5.
    /// </summary>
    public void AddHeroToList(HeroId heroId, int count){
		for(int i = 0; i < heroget.Count; i ++) {
			if(heroget[i].heroidget == heroId) {
                
                heroget[i].count+=count;
				return;
			}
		}
        Hero newListItem = new Hero();
		newListItem.heroidget = heroId;
		newListItem.count += count;
        heroget.Add(newListItem);
	}
	public void AddConsToList(ConsumableType consId, int count){
		for(int i = 0, iMax = consumableGains.Count; i < iMax; i++) {
			if(consumableGains[i].consId == consId) {
                consumableGains[i].count+=count;
				return;
			}
		}
        ConsumableGain newListItem = new ConsumableGain();
		newListItem.consId = consId;
		newListItem.count += count;
        consumableGains.Add(newListItem);
	}
}



public class Hero
{
    public HeroId heroidget;

    public int count;
}

public class ConsumableGain
{
	public ConsumableType consId;
	public int count;
}
