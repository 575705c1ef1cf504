/*
 * Serializable per-area record holding an id, a sprite, two names and a trophy requirement, plus a
 * ScriptableObject asset holding an array of them.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AreaStaticInfo
{
    public AreaId areaId;

    public Sprite areaSprite;
    public string areaName;
    public string areaTrueName;

    public int throphyRequired;
}

[System.Serializable]
public class AreaStaticInfoData : ScriptableObject
{
    [SerializeField]
    public AreaStaticInfo[] areaStaticInfo;
}
