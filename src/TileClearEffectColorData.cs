using System;
using UnityEngine;

/// <summary>
/// Particle colours of the tile clear effect for one tile colour.
/// </summary>
[Serializable]
public class TileClearEffectColorData
{
    public Color baseParticleRandomColorSetOne;
    public Color baseParticleRandomColorSetTwo;
    public Color childRayColor;
}
