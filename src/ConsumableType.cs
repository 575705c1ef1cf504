/// <summary>
/// The 12 consumables are 0..11 (S_ConsumableSelection loops i < 12); NO_CONSUMABLE lies outside. Names are I2 term keys.
/// </summary>
public enum ConsumableType
{
    CALLING_CARD = 0,
    ENERGY_BAR = 1,
    FLASH_BANG = 2,
    HONEYCOMB_BARRIER = 3,
    JOLLY_BOMB = 4,
    MAGIC_CUBE = 5,
    OOGLITAR = 6,
    OOGLY_STATUE = 7,
    REPLICATOR_3000 = 8,
    SKUNK = 9,
    THE_CLAW = 10,
    UNDYING_HERO = 11,
    NO_CONSUMABLE = -1
}
