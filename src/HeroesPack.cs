using UnityEngine;

using System;

#region Hero Card Pack Container
/// <summary>Container for array of heroid.</summary>
[Serializable]
public class HeroesPack{
	/// <summary>Array of heroIds. One for each heroes.</summary>
	public HeroId[] heroes;
}
#endregion
