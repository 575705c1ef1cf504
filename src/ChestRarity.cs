/// <summary>
/// Chest rarity; the name is part of I2 term keys.
/// </summary>
public enum ChestRarity
{
    COMMON = 0,
    RARE = 1,
    EPIC = 2
}
