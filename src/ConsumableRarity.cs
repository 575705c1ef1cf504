/// <summary>
/// Consumable rarity; same order as HeroRarity.
/// </summary>
public enum ConsumableRarity
{
    COMMON = 0,
    RARE = 1,
    EPIC = 2
}
