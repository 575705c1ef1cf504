/*
 * Static hero card definitions. Each HeroStaticCardInfo holds the hero's name, id, rarity, type
 * and sprite, three text descriptions, base stats, home dimension and energy cost.
 * HeroStaticCardData is the asset that holds every card, together with a table of special gain
 * rates per hero type and the maximum hero level.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HeroStaticCardInfo
{
    //============================================================================
    //  Hard defined hero data
    //============================================================================

    public string name;

    public HeroId heroId;

    public HeroRarity rarity;
    public HeroType heroType;
    public Sprite heroSprite;

    /// <summary>
    /// TextArea gives these three description fields a multi-line box in the Inspector.
    /// </summary>
    [TextArea]
    public string heroDes;

    [TextArea]
    public string atkDes;

    [TextArea]
    public string supDes;
    
    //============================================================================
    //  Statistics data
    //============================================================================

    public HeroStats baseStats;

    //============================================================================
    //  Other data
    //============================================================================

    public AreaId belongToDimension;

    public int energyCost;
}

[System.Serializable]
public class HeroSpecialGainInfo
{
    public HeroType heroType;
    /// <summary>
    /// Whole-number gain rate for the hero type in the same entry.
    /// </summary>
    public int specialGainRate;
}

[System.Serializable]
public class HeroStaticCardData : ScriptableObject
{
    [SerializeField]
    public HeroSpecialGainInfo[] heroSpecialGainInfo;

    [SerializeField]
    public int heroMaxLevel;

    [SerializeField]
    public HeroStaticCardInfo[] heroStaticCardInfo;
}
