/*
 * Groups AI settings assets into tiers, each with a minimum trophy value, alongside a trophy
 * random range.
 */
using UnityEngine;

[System.Serializable]
public class AiProfilesPack
{
    public int minTrophyRange;
    public SO_AISettings[] aiSettings;
}


public class SO_AIStaticData : ScriptableObject
{
    public int aiTrophyRandomRange;
    public AiProfilesPack[] aiTiers;
}
