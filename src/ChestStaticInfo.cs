/*
 * Per-chest record of rarity, area and unlock duration, kept as an array in a ScriptableObject
 * asset.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ChestStaticInfo
{
    public ChestRarity chestRarity;

    public AreaId areaId;

    public double unlockDuration;
}

[System.Serializable]
public class ChestStaticInfoData : ScriptableObject
{
    [SerializeField]
    public ChestStaticInfo[] chestStaticInfo;
}
