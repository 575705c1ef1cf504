/*
 * Grid tuning asset holding tile drop, swap, fill, fail-swap, momentum, tip-wait and shake values,
 * plus overtime multipliers for drop time, fill time and fill wait.
 */
using UnityEngine;

public class SO_GridSettings : ScriptableObject
{
    [Header( "Grid Settings" )]
    public float dropTime;
    public float swapSpeed;
    public float fillTime;
    public float fillTimeWait;
    public float failSwapTime;
    public float momentumSpeed;
    public float tileTipsWaitTime;
    public float shakeAmplitude;
    public float shakeSpeed;

    [Header( "[Overtime]" )]
    public float overtimeDropTimeMultiplier;
    public float overtimeFillTimeMultiplier;
    public float overtimeFillTimeWaitMultiplier;
}
