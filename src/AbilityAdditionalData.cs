using UnityEngine;
using System;
using System.Collections.Generic;

#region Additional Data for Abilities
/// <summary>
/// Undying Hero: Pack of initial information about heroes in its deck.
/// </summary>
[Serializable]
public class UndyingHeroInitInfo{
	/// <summary>List of heroes in its deck.</summary>
	public List<HeroId> allHeroesInHand;
	/// <summary>
	/// heroId and heroLevel are separate arrays, so entries presumably share an index and should be
	/// kept the same length.
	/// </summary>
	public int platformId;
	public int[] heroId;
	public int[] heroLevel;
}
#endregion
/// <summary>
/// Additional Data for calling card.
/// </summary>
[Serializable]
public class CallingCardInitInfo{
	public CallingUnitType unitType;
}
