/// <summary>
/// Class containing AI Hero Card info. One class of this belongs to each heroes in opponent's deck.
/// </summary>
using UnityEngine;
using System;

/// <summary>
/// Serialized so Unity can store it in scenes and assets; inHand marks whether this hero has left
/// the deck for the hand.
/// </summary>
[Serializable]
public class AICard{
	/// <summary>Whether this hero is currently in hand.</summary>
	public bool inHand;
	/// <summary>HeroCard data of this AI Hero.</summary>
	public HeroCard heroCard;
}
