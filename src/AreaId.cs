/// <summary>
/// Areas. DIMENSION_n = n (casts and <= comparisons rely on it); the special areas lie outside the dimension range. Names are I2 term keys.
/// </summary>
public enum AreaId
{
    NONE = -1,
    DIMENSION_0 = 0,
    DIMENSION_1 = 1,
    DIMENSION_2 = 2,
    DIMENSION_3 = 3,
    AREA_NOAREA = 100,
    AREA_01 = 101,
    AREA_FREECHEST = 102,
    AREA_CROWCHEST = 103
}
