/*
 * Asset holding the array of player experience growth entries.
 */
using UnityEngine;

public class SO_PlayerExpData : ScriptableObject
{
    public PlayerExpInfo[] expGrowthInfo;
}
