/*
 * Shows a child sprite that matches a color. Awake finds the "tile" child's SpriteRenderer and
 * builds a lookup from colorSprites, keeping the first sprite listed for each color. SetColor,
 * also used by the Color setter, stores the color and swaps the sprite only when the lookup has
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class S_Tile_Colored : MonoBehaviour {

	#region 
	public ColorSprite[] colorSprites;

    private Dictionary<ColorType, Sprite> colorSpriteDict;

    private SpriteRenderer sprite;

    public ColorType color;

    private void Awake() {
        // Needs a child named "tile". Without it, Find returns null and this line throws.
        sprite = transform.Find("tile").GetComponent<SpriteRenderer>();

        colorSpriteDict = new Dictionary<ColorType, Sprite>();
        for(int i = 0; i < colorSprites.Length; i++) {
            if(!colorSpriteDict.ContainsKey(colorSprites[i].color))
                colorSpriteDict.Add(colorSprites[i].color, colorSprites[i].sprite);
        }
    }

	public void SetColor(ColorType newColor) {
        color = newColor;

        // A color with no sprite is still stored, but the shown sprite stays unchanged.
        if(colorSpriteDict.ContainsKey(newColor))
            sprite.sprite = colorSpriteDict[newColor];
    }
	#endregion

	#region
	public ColorType Color
    {
        get
        {
            return color;
        }
        set
        {
			SetColor(value);
        }
    }

    public int NumColors
    {
        get
        {
            // Counts array entries, so a duplicate color counts twice.
            return colorSprites.Length;
        }
    }
	#endregion
}
