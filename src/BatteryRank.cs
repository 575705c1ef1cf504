/// <summary>
/// Main battery or a normal one.
/// </summary>
public enum BatteryRank
{
    MAIN = 0,
    NORMAL = 1
}
