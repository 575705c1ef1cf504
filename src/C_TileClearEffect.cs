using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the colour-shift effect where a tile is cleared, under the effect holder given by the grid.
/// Effects are pooled and coloured from the data entry of the tile colour, indexed by ColorType.
/// </summary>
public class C_TileClearEffect : C_GameController
{
    private Transform _effectHolder;
    private List<S_TileClearEffect_ColorShift> _effects = new List<S_TileClearEffect_ColorShift>();

    [Header("Prefabs")]
    public GameObject tileClearEffectColorShiftPrefab;

    [Header("Settings")]
    public TileClearEffectColorData[] colorData;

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
        S_TileClearEffect_ColorShift effect = _effects.Find(e => e.isReady);
        if (effect == null)
        {
            effect = Instantiate(tileClearEffectColorShiftPrefab, _effectHolder, false).GetComponent<S_TileClearEffect_ColorShift>();
            _effects.Add(effect);
        }

        effect.colorType = color;
        effect.SetColorTo(colorData[(int)color]);
        effect.transform.position = pos;
        effect.SetTileClearEffectState(true);
        StartCoroutine(ReturnWhenDone(effect));
    }

    /// <summary>
    /// The effect goes back to the pool once its particles are gone.
    /// </summary>
    IEnumerator ReturnWhenDone(S_TileClearEffect_ColorShift effect)
    {
        do
        {
            yield return null;
        }
        while (effect.baseParticleSystem.IsAlive() || effect.childParticleSystem.IsAlive());

        effect.SetTileClearEffectState(false);
    }
}
