/// <summary>
/// Stats a modifier changes.
/// </summary>
public enum StatsModifierName
{
    DAMAGE_TAKEN = 0,
    SKILL_GAIN = 1
}
