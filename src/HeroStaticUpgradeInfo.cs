/*
 * Upgrade cost table asset: each entry gives a cost for one rarity at one level.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroStaticUpgradeInfo
{
    public HeroRarity rarity;
    public int cost;
    public int level;
}

[System.Serializable]
public class HeroStaticUpgradeData : ScriptableObject
{
    [SerializeField]
    public HeroStaticUpgradeInfo[] heroStaticUpgradeInfo;
}
