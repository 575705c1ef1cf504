/*
 * Promotion definitions (sprite, shop item id, price, offer percentage, description) listed in a
 * ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopPromotionInfo
{
    public Sprite promoItemSprite;
    public string shopItemId;
    public int price;
    public int offerPercentage;
    public string description;
}

[System.Serializable]
public class ShopPromotionData : ScriptableObject
{   
    public List<ShopPromotionInfo> ShopPromotions;
}
