/*
 * Asset that pairs each hero type with a color and two sprites, stored as an array of serializable
 * structs.
 */
using UnityEngine;

public class ColorCodePairingData : ScriptableObject
{
    [System.Serializable]
    public struct HeroTypePairColorCode
    {
        public HeroType unitType;

        public Color color;

        // winloseheader -> glow
        public Sprite platformGlowSprite;

        public Sprite overtimeDoubleSpecialAmmo;
    }

    public HeroTypePairColorCode[] heroTypePairingData;
}
