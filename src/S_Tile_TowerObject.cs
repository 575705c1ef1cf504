/*
 * Marks this tower object as a tile type as soon as the component wakes, before any Start runs.
 */
using UnityEngine;

public class S_Tile_TowerObject : S_TowerObject
{
    private void Awake()
    {
        towerObjectType = TowerObjectType.TILE;
    }
}
