using System;
using UnityEngine;

/// <summary>
/// The prefab spawned for a tile type.
/// </summary>
[Serializable]
public class TilePrefab
{
    public TileType type;
    public GameObject prefab;
}
