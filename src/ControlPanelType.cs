/// <summary>
/// Who controls a tower.
/// </summary>
public enum ControlPanelType
{
    NONE = 0,
    PLAYER = 1,
    AI = 2,
    MANUAL = 3,
    MULTIPLAYER = 4
}
