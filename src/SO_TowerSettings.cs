/*
 * Tower tuning asset: main core regen amount and interval, default unit scale, and an overtime
 * power ammo multiplier.
 */
using UnityEngine;

public class SO_TowerSettings : ScriptableObject
{
    [Header( "Tower Settings" )]
    [Header( "[Main Core]" )]
    public double mainCoreRegenPerTick;
    public float mainCoreRegenIntervalTime;

    [Header( "[Unit Scaling]" )]
    public Vector3 unitDefaultScale;

    [Header( "[Overtime]" )]
    public int powerAmmoGainMultiplier;
}
