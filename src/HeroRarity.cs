/// <summary>
/// Hero rarity; the value is the weight-slot index of a hero pack (ChestSystem).
/// </summary>
public enum HeroRarity
{
    COMMON = 0,
    RARE = 1,
    EPIC = 2
}
