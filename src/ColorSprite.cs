using System;
using UnityEngine;

/// <summary>
/// The sprite of a tile colour.
/// </summary>
[Serializable]
public class ColorSprite
{
    public ColorType color;
    public Sprite sprite;
}
