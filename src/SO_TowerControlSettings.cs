/*
 * Asset holding one overtime energy gain multiplier for tower control.
 */
using UnityEngine;

public class SO_TowerControlSettings : ScriptableObject
{
    [Header( "Tower Control Settings" )]
    [Header( "[Overtime]" )]
    public int energyGainMultiplier;
}
