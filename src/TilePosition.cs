using System;

/// <summary>
/// A custom tile placement of a battle board; x = -1 means no custom tile.
/// </summary>
[Serializable]
public class TilePosition
{
    public int x;
    public int y;
    public TileType type;
    public ColorType color;
}
