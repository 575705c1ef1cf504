/*
 * Asset wrapping an array of consumable load paths.
 */
using UnityEngine;

public class SO_ConsumableLoadPathData : ScriptableObject
{
    public ConsumableLoadPath[] consumableLoadPaths;
}
