/// <summary>
/// Units summoned by the calling card.
/// </summary>
public enum CallingUnitType
{
    ROBOMAN_HEAVY = 0
}
