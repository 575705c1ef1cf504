using System;
using UnityEngine;

/// <summary>
/// A colour entry, indexed by (int)ColorType.
/// </summary>
[Serializable]
public class ColorCodeData
{
    public Color color;
}
