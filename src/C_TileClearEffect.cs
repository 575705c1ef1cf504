using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the colour-shift effect where a tile is cleared, under the effect holder given by the grid.
/// </summary>
public class C_TileClearEffect : C_GameController
{
    private Transform _effectHolder;

    public override IEnumerator InitializeController()
    {
        _initialized = true;
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    public void Initialize(Transform effectHolder)
    {
        _effectHolder = effectHolder;
    }

    public void SpawnTileClearEffectColorShiftAtPos(ColorType color, Vector3 pos)
    {
    }
}
