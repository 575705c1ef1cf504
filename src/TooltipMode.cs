/// <summary>
/// Which way a tooltip opens.
/// </summary>
public enum TooltipMode
{
    TOP_DOWN = 0,
    BOTTOM_UP = 1
}
