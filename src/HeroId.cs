/// <summary>
/// Hero ids; the name is the I2 term key ("Hero/" + id + "/" + key). HERO_ID_NOHERO is an empty deck slot.
/// </summary>
public enum HeroId
{
    HERO_ID_NOHERO = 0,
    COMBATWOMBAT = 1,
    GUERRILIPHANT = 2,
    HAPPYHORSIE = 3,
    LAZYLARVAE = 4,
    PENGUINATOR = 5,
    PLATYPUSREX = 6,
    PONYTALE = 7,
    PSYCHICCAT = 8,
    SONICBELUGA = 9,
    SPACEMONKEY = 10,
    SQUARREL = 11,
    STRANGECREATURE = 12
}
