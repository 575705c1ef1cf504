/// <summary>
/// Script containing static data on chest, specifically for rarity max/min value for respective chest.
/// </summary>
using UnityEngine;
using System;

#region Chest Type Rarity Setting
/// <summary>
/// Unlike the packs below, these two sets are not marked Serializable, so Unity's serializer will
/// not store them.
/// </summary>
public class HeroRaritySet{
	public HeroRarityIntPack[] packs;
}
public class ConsumableRaritySet{
	public ConsumableRarityIntPack[] packs;
}
/// <summary>
/// Class defining min/max criteria for each chest rarity.
/// </summary>
[Serializable]
public class ChestTypeRarityPack{
	public ChestType chestType;
	public HeroRarityIntPack[] heroPack;
	public ConsumableRarityIntPack[] consumablePack;
}
/// <summary>
/// Container for rarity int pack data.
/// </summary>
[Serializable]
public class HeroRarityIntPack{
	public HeroRarity heroRarity;
	public int value;
}
/// <summary>
/// Container for rarity int pack data.
/// </summary>
[Serializable]
public class ConsumableRarityIntPack{
	public ConsumableRarity consRarity;
	public int value;
}

#endregion
