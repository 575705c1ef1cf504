/// <summary>
/// The "+" buttons of the currency bar.
/// </summary>
public enum PlusButtonType
{
    GOLD = 0,
    GEM = 1
}
