/// <summary>
/// Role of a unit on its platform.
/// </summary>
public enum UnitBattleRole
{
    ATTACK = 0,
    SUPPORT = 1
}
