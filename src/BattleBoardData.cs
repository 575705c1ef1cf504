/// <summary>
/// Script containing structure of data to generate matches.
/// </summary>
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using I2.Loc;

#region Data Container
/// <summary>Custom tile placements for a match grid.</summary>
[Serializable]
public struct CustomGridData {
	public TilePosition[] customTilePlacements;

	/// <summary>
	/// Returns false when the array is null or empty, so callers can skip custom placement without
	/// a null check.
	/// </summary>
	public bool CustomDataExist(){
		if(customTilePlacements == null) return false;
		return customTilePlacements.Length > 0;
	}

	/// <summary>Retrieve custom tile at the given position. Returns a tile with x = -1 when none is found.</summary>
	public TilePosition GetCustomTileData(int x, int y){
		// Throws if customTilePlacements is null; call CustomDataExist first. The first matching
		// tile wins when positions repeat.
		foreach(TilePosition tile in customTilePlacements){
			if(tile.x == x && tile.y == y){
				return tile;
			}
		}
		// A missing tile is signalled by x = -1, which a real grid position never has, so callers
		// test x rather than null.
		return new TilePosition(){x = -1};
	}
}

/// <summary>Named tag with a value.</summary>
[Serializable]
public class KeyTag {
	public string tagName;
	public string tagValue;
}

/// <summary>Active state of a system in a match.</summary>
[Serializable]
public class SystemSetting {
	public string systemTag;
	public bool systemActive;
}

/// <summary>Reward gained from a match.</summary>
[Serializable]
public class BattleReward {
	public int coinGain;
	public int trophyGain;
	public ChestRarity chestRarity;
}

/// <summary>Penalty applied after a match.</summary>
[Serializable]
public class BattlePenalty {
	public int trophyLoss;
}

/// <summary>Record of the previous match.</summary>
[Serializable]
public class PrevBattleRecord {
	public KeyTag[] tags;

	/// <summary>
	/// Null or empty tags mean no tag. Names are matched exactly and case-sensitively.
	/// </summary>
	public bool ContainsTag(string value){
		if(tags == null) return false;
		if(tags.Length <= 0) return false;
		foreach(KeyTag data in tags){
			if(data.tagName == value){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null both when the tag is absent and when tags is null or empty, so a null result
	/// cannot tell these apart. With duplicate names the first entry wins.
	/// </summary>
	public string GetTagValue(string value){
		if(tags == null) return null;
		if(tags.Length <= 0) return null;
		foreach(KeyTag data in tags){
			if(data.tagName == value){
				return data.tagValue;
			}
		}
		return null;
	}
}

/// <summary>Main pack of information necessary for setting up matches.</summary>
[Serializable]
public class BattleBoard {
	public KeyTag[] tags;
	public SystemSetting[] systemSettings;

	/// <summary>Area/dimension Id of this level.</summary>
	public AreaId areaId;
	/// <summary>Random seed of this level. Define the map layouts and tiles.</summary>
	public int randomSeed;
	/// <summary>Total game time limits.</summary>
	public float gameTime;
	/// <summary>Players data array in this match. At the moment only contain human and AI pack.</summary>
	public PlayerAssets[] players;
	/// <summary>Custom grid data in this match. (If available)</summary>
	public CustomGridData customGridData;
	/// <summary>Reward data of this match. Can be null.</summary>
	public BattleReward reward;
	/// <summary>Penalty data of this match. Can be null.</summary>
	public BattlePenalty penalty;

	/// <summary>
	/// Same lookup rules as PrevBattleRecord.ContainsTag: null or empty tags give false.
	/// </summary>
	public bool ContainsTag(string value){
		if(tags == null) return false;
		if(tags.Length <= 0) return false;
		foreach(KeyTag data in tags){
			if(data.tagName == value){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first matching value, or null when absent; callers that parse the value must
	/// handle null.
	/// </summary>
	public string GetTagValue(string value){
		if(tags == null) return null;
		if(tags.Length <= 0) return null;
		foreach(KeyTag data in tags){
			if(data.tagName == value){
				return data.tagValue;
			}
		}
		return null;
	}

	/// <summary>Retrieve system setting of system name.</summary>
	public SystemSetting GetSystemSetting(string systemName){
		// Null when there are no settings or no tag matches, so callers must treat null as "not
		// configured" rather than inactive.
		if(systemSettings == null) return null;
		foreach(SystemSetting systemSetting in systemSettings){
			if(systemSetting.systemTag == systemName){
				return systemSetting;
			}
		}
		return null;
	}

}

/// <summary> Data container about main menu</summary>
[Serializable]
public class MainMenuData {
	public KeyTag[] tags;

	/// <summary>
	/// Used to detect the "tutorial" tag before its value is parsed as an int.
	/// </summary>
	public bool ContainsTag(string value){
		if(tags == null) return false;
		if(tags.Length <= 0) return false;
		foreach(KeyTag data in tags){
			if(data.tagName == value){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Null when the tag is missing; int.Parse on that result throws, so check ContainsTag first.
	/// </summary>
	public string GetTagValue(string value){
		if(tags == null) return null;
		if(tags.Length <= 0) return null;
		foreach(KeyTag data in tags){
			if(data.tagName == value){
				return data.tagValue;
			}
		}
		return null;
	}
}

/// <summary> Data container about prebattle routine event </summary>
public class PreBattleRoutine {
	public C_GameController controller;
	public IEnumerator routine;
}
#endregion
