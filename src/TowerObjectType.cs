/// <summary>
/// Kinds of objects a tower owns.
/// </summary>
public enum TowerObjectType
{
    UNIT = 0,
    HERO = 1,
    BULLET = 2,
    BATTERY = 3,
    TILE = 4,
    CONSUMABLE = 5,
    CALLING_UNIT = 6,
    CALLING_UNIT_BULLET = 7,
    BAT = 8
}
