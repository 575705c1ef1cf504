using System;

/// <summary>
/// Resources paths of an area's battle art (a struct: D_AllStaticDatas returns it as AreaAssetsLoadPath?).
/// </summary>
[Serializable]
public struct AreaAssetsLoadPath
{
    public AreaId areaId;
    public string backgroundLoadPath;
    public string playerPanelBGLoadPath;
}
