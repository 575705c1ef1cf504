/*
 * Asset holding the array of tooltip entries.
 */
using System;
using UnityEngine;

[Serializable]
public class SO_TooltipStaticData : ScriptableObject
{
    public TooltipInfo[] tooltipData;
}
