/// <summary>
/// Chest kinds shown in the shop and the slots.
/// </summary>
public enum ChestType
{
    COMMON = 0,
    RARE = 1,
    EPIC = 2,
    FREE = 3,
    CELL = 4
}
