/// <summary>
/// How a modifier stacks with one of the same name.
/// </summary>
public enum StatsModifierStackType
{
    ADDITIVE = 0,
    REPLACE = 1
}
