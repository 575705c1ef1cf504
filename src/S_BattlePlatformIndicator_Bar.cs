/*
 * One ammo segment that shows the hero colour set by Initialize when active and black when not;
 * Awake caches the renderer it tints.
 */
using UnityEngine;

public class S_BattlePlatformIndicator_Bar : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Color activeColor;
    
    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Initialize(Color activeColor)
    {
        this.activeColor = activeColor;
    }
    
    public void SetBarActive(bool value)
    {
        if (value)
        {
            spriteRenderer.color = activeColor;
        }
        else
        {
            spriteRenderer.color = Color.black;
        }
    }
}
