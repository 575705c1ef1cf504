/*
 * Asset pairing a shined object's name with a star shiner prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class StarShinerPairing
{
    public string shinedObjectName;
    public GameObject starShinerPrefab;
}

public class SO_StarShinerPrefabData : ScriptableObject
{
    public StarShinerPairing[] data;
}
