using System;

/// <summary>
/// Resources path of a calling unit prefab.
/// </summary>
[Serializable]
public class CallingUnitLoadPath
{
    public CallingUnitType unitType;
    public string loadPath;
}
