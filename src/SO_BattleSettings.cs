/*
 * Asset holding one battle value, the overtime timer threshold.
 */
using UnityEngine;

public class SO_BattleSettings : ScriptableObject
{
    [Header( "Battle Settings" )]
    [Header( "[Overtime]" )]
    public int overtimeTimerThreshold;
}
