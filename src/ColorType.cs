/// <summary>
/// Tile colours 0..4 (random colour picks and powerupTileColor index by value); ANY after them.
/// </summary>
public enum ColorType
{
    BLUE = 0,
    RED = 1,
    YELLOW = 2,
    PURPLE = 3,
    GREEN = 4,
    ANY = 5
}
