using System;

/// <summary>
/// Resources paths of a consumable's battle object and card prefabs.
/// </summary>
[Serializable]
public class ConsumableLoadPath
{
    public ConsumableType consumableId;
    public string objectPrefabLoadPath;
    public string cardPrefabLoadPath;
}
