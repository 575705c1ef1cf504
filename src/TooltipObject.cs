/// <summary>
/// Objects that show a tooltip.
/// </summary>
public enum TooltipObject
{
    PLAYER_EXP = 0,
    PLAYER_GOLD = 1,
    PLAYER_GEM = 2,
    PLAYER_TROPHY = 3,
    SOCIAL_BUTTON = 4,
    LOCKED_BUTTON = 5
}
