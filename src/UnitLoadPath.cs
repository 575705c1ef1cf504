using System;

/// <summary>
/// Resources path of a hero's unit prefab.
/// </summary>
[Serializable]
public class UnitLoadPath
{
    public HeroId unitId;
    public string assetLoadPath;
}
