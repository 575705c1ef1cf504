/*
 * Flash bomb. Start creates a separate flash sprite, fades it from transparent to opaque and back
 * at flashSpeed alpha per second, then destroys both the sprite and this object. While this object
 * exists, every unit it hits is stunned for 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_ConObj_StunBomb : S_Consumable
{
    private SpriteRenderer flashRenderer;
    public GameObject flashInst;
    public float duration;
    public float flashSpeed;

    IEnumerator FlashScreen()
    {
        // Only alpha is animated; the flash keeps the prefab's own color channels.
        Color toColor = flashRenderer.color;
        Color targetColor = Color.white;
        toColor.a = 0;
        flashRenderer.color = toColor;

        // Mathf.MoveTowards lands exactly on its target, so the exact comparison ends the loop.
        // With a flashSpeed of 4, each half lasts 0.25 seconds.
        while (toColor.a != targetColor.a)
        {
            // Yielding before each step shows the starting alpha for one frame.
            yield return null;
            toColor.a = Mathf.MoveTowards(toColor.a, targetColor.a, flashSpeed * Time.deltaTime);
            flashRenderer.color = toColor;
        }

        targetColor.a = 0;
        while (toColor.a != targetColor.a)
        {
            yield return null;
            toColor.a = Mathf.MoveTowards(toColor.a, targetColor.a, flashSpeed * Time.deltaTime);
            flashRenderer.color = toColor;
        }

        // The bomb lives until the fade finishes, so hits can only register during those frames.
        Destroy(gameObject);
        Destroy(flashRenderer.gameObject);
    }

    void Start()
    {
        flashRenderer = Instantiate(flashInst).GetComponent<SpriteRenderer>();
        StartCoroutine(FlashScreen());
	
		if (Locator.AudioManager != null)
		{
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Flashbang);
		}
    }

    protected override void OnHitBattery(S_BattleBattery battery) { }

    protected override void OnHitBullet(S_UnitBullet bullet) { }

    protected override void OnHitUnit(S_Unit unit)
    {
        // Every unit reported here is stunned for a fixed 3 seconds.
        unit.StunUnit(true, 3f);
    }
}
