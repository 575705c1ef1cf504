/// <summary>
/// Tile kinds; COUNT is last and means no special tile.
/// </summary>
public enum TileType
{
    EMPTY = 0,
    NORMAL = 1,
    CLEAR_COLOR = 2,
    CLEAR_LINE_HORIZONTAL = 3,
    CLEAR_LINE_VERTICAL = 4,
    CLEAR_LINE_CROSS = 5,
    OBSTACLE_BREAKABLE = 6,
    OBSTACLE_UNBREAKABLE = 7,
    COUNT = 8
}
