/// <summary>
/// Script containing structure of player data.
/// </summary>
using UnityEngine;

using System;

#region Container classes for player data
/// <summary>
/// This wrapper's only field is the PD_HeroData array; PlayerDataContainer stores it as
/// heroCollection.
/// </summary>
[Serializable]
public class HeroCollectionData{
	public PD_HeroData[] heroCollections;
}
/// <summary>
/// This has the same wrapper shape for owned chests, stored as chestCollection.
/// </summary>
[Serializable]
public class ChestCollectionData{
	public PD_OwnedChestInfo[] chestCollections;
}
/// <summary>
/// This has the same wrapper shape for consumables, stored as consumableCollection.
/// </summary>
[Serializable]
public class ConsumablesCollectionData{
	public ConsumablesInfo[] consumablesCollections;
}
/// <summary>
/// Main data container for player data.
/// </summary>
[Serializable]
public class PlayerDataContainer {
	public string playerName;
	public int playerGold;
	public int playerGems;
	public int playerTrophies;
	public int playerExperience;

	public HeroCollectionData heroCollection;
	/// <summary>
	/// The deck is a HeroesPack, an array of HeroId, not full hero data.
	/// </summary>
	public HeroesPack playerDeck;
	public ChestCollectionData chestCollection;
	public PD_CrownChest crownChest;
	public ConsumablesCollectionData consumableCollection;
}
#endregion
