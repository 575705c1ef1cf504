/*
 * Pooled clear effect that recolors its particles for each use. SetColorTo picks one of two base
 * color sets with equal chance and sets the child ray color. SetTileClearEffectState keeps isReady
 * as the opposite of the object's active state.
 */
using UnityEngine;

public class S_TileClearEffect_ColorShift : MonoBehaviour
{
    public ColorType colorType;

    [Header("References")]
    public ParticleSystem baseParticleSystem;
    public ParticleSystem childParticleSystem;

    public bool isReady = true;

    public void SetColorTo(TileClearEffectColorData data)
    {
        ParticleSystem.MainModule mainModule = baseParticleSystem.main;
        // Range with integer bounds excludes the maximum, so the result is 0 or 1, each half of
        // the time.
        if (UnityEngine.Random.Range(0, 2) == 0)
            mainModule.startColor = data.baseParticleRandomColorSetOne;
        else mainModule.startColor = data.baseParticleRandomColorSetTwo;

        mainModule = childParticleSystem.main;
        mainModule.startColor = data.childRayColor;
    }

    public void SetTileClearEffectState(bool active)
    {
        if (active == true)
        {
            isReady = false;
            gameObject.SetActive(true);
        }
        else
        {
            isReady = true;
            gameObject.SetActive(false);
        }
    }
}
