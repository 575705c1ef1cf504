/*
 * Asset wrapping an array of area asset load paths.
 */
using UnityEngine;

public class SO_AreaAssetsLoadPathData : ScriptableObject
{
    public AreaAssetsLoadPath[] loadPathData;
}
