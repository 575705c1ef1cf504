/*
 * Gem pack definitions (id, sprite, price, gems received, value per instance, particle spawn rate,
 * description) listed in a ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopGemInfo
{
    public string id;
    public Sprite gemSprite;
    public float price;
    public int gemReceive;
    public int gemValuePerInstance;
    public float gemParticleSpawnRate;
    public string description;
}

[Serializable]
public class ShopGemData : ScriptableObject
{
    public List<ShopGemInfo> ShopGems;
}
