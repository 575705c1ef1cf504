/// <summary>
/// Chest slots of the PVP page.
/// </summary>
public enum ChestSlotId
{
    CHEST_SLOT_NORMAL1 = 0,
    CHEST_SLOT_NORMAL2 = 1,
    CHEST_SLOT_NORMAL3 = 2,
    CHEST_SLOT_NORMAL4 = 3,
    CHEST_SLOT_FREECHEST = 4,
    CHEST_SLOT_FREECHEST2 = 5,
    CHEST_SLOT_CROWNCHEST = 6
}
