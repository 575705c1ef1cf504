/*
 * Gold pack definitions (sprite, price, gold received, value per instance, particle spawn rate,
 * description) listed in a ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopGoldInfo
{
    public Sprite goldSprite;
    public int price;
    public int goldReceive;
    public int goldValuePerInstance;
    public float goldParticleSpawnRate;
    public string description;
}

[System.Serializable]
public class ShopGoldData : ScriptableObject
{   
    public List<ShopGoldInfo> ShopGold;
}
