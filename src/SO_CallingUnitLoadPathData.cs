/*
 * Asset wrapping an array of calling unit load paths.
 */
using UnityEngine;

public class SO_CallingUnitLoadPathData : ScriptableObject
{
    public CallingUnitLoadPath[] loadPathData;
}
