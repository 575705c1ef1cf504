/*
 * Event argument classes for listeners: one carries a swiped tile's generic type, color and count,
 * set once in its constructor; the other wraps a ClearedTiles value.
 */
using UnityEngine;
using System;

public class TileSwipedInfo : EventArgs
{
    public GenericTileType gTileType;
    public ColorType colorType;
    public int count;
    public TileSwipedInfo(GenericTileType gTileType, ColorType colorType, int count)
    {
        this.gTileType = gTileType;
        this.colorType = colorType;
        this.count = count;
    }

}
public class ClearedTilesInfo : EventArgs
{
    public ClearedTiles clearedTiles;
    public ClearedTilesInfo(ClearedTiles clearedTiles)
    {
        this.clearedTiles = clearedTiles;
    }
}
