/*
 * Holds the sprite set assigned in the inspector for lightning crystals.
 */
using UnityEngine;

public class S_LightningCrystalManager : MonoBehaviour
{
    public Sprite[] lightningCrystalSprites;
}
