/*
 * Plain serializable data for cards, decks, players, hero stats and battle scores, plus value
 * pairs keyed by a timeframe. DeckInfo holds CardInfo entries, and PlayerAssets bundles one side
 * of a battle as C_GameManager builds it. HeroCard and UnitBattleInfo carry HeroStats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CardInfo
{
    public HeroId heroId;
    public int level;
}

 

/// <summary>
/// Stores the information required to build the deck
/// </summary>
[Serializable]
public class DeckInfo
{
    public CardInfo[] cards;
}

[Serializable]
public class PlayerAssets
{
    public string playerName;
    public ControlPanelType controlType;
    public int playerId;
    public int playerLevel;
    public int playerTrophy;
    public DeckInfo playerDeck;
    public List<ConsumablesInfo> consumableInfos;
    public PlayerBattleSettings playerBattleSettings;
    public SO_AISettings aiSettings;
}

[Serializable]
public class HeroCard
{
    public HeroId heroId;
    public HeroType type;
    public int level;
    public int energyCost;
    /// <summary>
    /// This default object is replaced by whatever the constructors are given, null included.
    /// </summary>
    public HeroStats stats = new HeroStats();

    public HeroCard(HeroId id, HeroType heroType, int energy, int heroLevel, HeroStats heroStat)
    {
        energyCost = energy;
        heroId = id;
        type = heroType;
        level = heroLevel;
        stats = heroStat;
    }

    /// <summary>
    /// This overload leaves energyCost at 0.
    /// </summary>
    public HeroCard(HeroId id, HeroType heroType, int heroLevel, HeroStats heroStat)
    {
        heroId = id;
        type = heroType;
        level = heroLevel;
        stats = heroStat;
    }

    public HeroCard()
    {
    }
}

/// <summary>
/// Stores the information required to build the unit when in battle
/// </summary>
[Serializable]
public class UnitBattleInfo
{
    public HeroId heroId;
    public int level;    
    public HeroStats stats = new HeroStats();
}

[Serializable]
public class HeroStats
{
    public double health;
    public double maxHealth;
    public double damage;
    public double speed;
}

[Serializable]
public class PlayerBattleScore
{
    public string playerName;    
    public int coreGain;

    /// <summary>
    /// coreGain starts at 0, and playerName is left null.
    /// </summary>
    public PlayerBattleScore()
    {        
        this.coreGain = 0;
    }
}

[Serializable]
public class TimeframeInt
{
    public int timeframe;
    public int value;
}

[Serializable]
public class TimeframeFloat
{
    public float timeframe;
    public float value;
}

[Serializable]
public class TimeframeMMInt
{
    public int timeframe;
    public int minValue;
    public int maxValue;
}
