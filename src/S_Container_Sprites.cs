/*
 * Component that only holds a sprite array set in the Inspector.
 */
using UnityEngine;

public class S_Container_Sprites : MonoBehaviour
{
    public Sprite[] sprites;
}
