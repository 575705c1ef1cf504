/// <summary>
/// Tile strength; C_Grid compares the values, so NORMAL_TILE < POWER_TILE < RAINBOW_TILE.
/// </summary>
public enum GenericTileType
{
    NORMAL_TILE = 0,
    POWER_TILE = 1,
    RAINBOW_TILE = 2
}
