/// <summary>
/// Normal shot or special-attack shot.
/// </summary>
public enum BulletType
{
    NORMAL = 0,
    SPECIAL = 1
}
