/*
 * Shop chest price list: each entry prices one chest rarity in one area.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ShopChestInfo
{
    public AreaId areaId;
    public ChestRarity chestRarity;
    public int price;
}

[System.Serializable]
public class ShopChestData : ScriptableObject
{   
    public List<ShopChestInfo> ShopChest;
}
