/*
 * Asset wrapping a single PlayerDataContainer value.
 */
using UnityEngine;

public class SO_PlayerData : ScriptableObject
{
    public PlayerDataContainer playerDataContainer;
}
