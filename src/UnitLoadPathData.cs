/*
 * Asset wrapping an array of unit load paths.
 */
using UnityEngine;

public class UnitLoadPathData : ScriptableObject
{
    public UnitLoadPath[] unitLoadPaths;
}
