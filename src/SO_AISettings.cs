/*
 * AI tuning asset with energy gain counts and play-card and bullet wait times given per timeframe,
 * bullet and special bullet counts per tick, and delays for checking special readiness. It also
 * holds a pool of AI names and the AI's level and deck.
 */
using UnityEngine;

[System.Serializable]
public class SO_AISettings : ScriptableObject
{
    [Header( "AI Settings" )]
    [Header( "[Energy Gain]" )]
    public TimeframeMMInt[] energyGainCountPerTick;
    public float energyGainWaitTime;

    [Header( "[Play Card]" )]
    public TimeframeFloat[] playCardWaitTime;

    [Header( "[Distribute Bullet]" )]
    public int distributeBulletMinCountPerTick;
    public int distributeBulletMaxCountPerTick;
    public TimeframeFloat[] distributeBulletWaitTime;

    [Header( "[Distribute Special Bullet]" )]
    public int distributeSpecialBulletCountPerTick;
    public float distributeSpecialBulletWaitTime;

    [Header( "[Check Special Ready]" )]
    public float checkSpecialReadyWaitTime;
    public float specialReadyDelayMin;
    public float specialReadyDelayMax;

    [Header( "[Battle Data]" )]
    public string[] aiNamePool;

    public int aiLevel;
    public DeckInfo aiDeck;
}
