/*
 * Shows a battery's charge as a row of bar objects and an Animator float, and flashes the lit bars
 * when the battery is hit. Awake sets the share of the 0–1 range that each bar covers and caches a
 * white overlay renderer for each bar. S_BattleBattery subscribes SetBatteryValue and
 * UpdateBatteryAlphaColor to its value-changed and damage events, so they run on every change.
 * Each bar's isReady flag records which side of its threshold the bar is on, so gain and lose
 * animations play only when that side changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class S_BatteryIndicator : MonoBehaviour
{
	private static Color batteryColorZero = new Color(1, 0, 0);
	private static Color batteryColorMax = new Color(0.219f, 0.796f, 0.815f);
	private Color whiteColorAlphaStart = new Color(1f, 1f, 1f, 0f);
	private Color whiteColorAlphaEnd = Color.red;
	private Animator _anim;
	private Vector3 _batteryTopValue;
	private Vector3 _batteryFillValue;
	[SerializeField] private SpriteRenderer[] whiteBatteryBars;
	private Color _colorChange;
	
	

	public S_BatteryBar[] batteryBar;
	public float thresholdFactor;
	
	
	public float batteryTopPosYZero;
	public float batteryTopPosYMax;
	public float batteryFillScaleXZero;
	public float batteryFillScaleXMax;
	
	
	[Header("Debug")] [Range(0f,1f)] public float debugValue;

	void Awake()
	{
		// Each bar covers an equal slice of the normalized range, so with 4 bars the factor is
		// 0.25; an empty array gives float infinity here instead of an exception, and the loops
		// then do nothing.
		thresholdFactor = 1f / batteryBar.Length;
		
		int length = batteryBar.Length;
		whiteBatteryBars = new SpriteRenderer[length];
		for (int i = 0; i < length; i++)
		{
			whiteBatteryBars[i] = batteryBar[i].transform.GetComponent<SpriteRenderer>("Sprite_Bar (1)");
			if (whiteBatteryBars[i])
			{
				// Overlays start fully transparent, so the damage flash begins from invisible.
				whiteBatteryBars[i].color = whiteColorAlphaStart;
			}
		}
		
		_anim = GetComponent<Animator>();
	}
	

	public void SetBatteryValue(object sender, BatteryState batteryState)
	{
		for (int i = 0; i < batteryBar.Length; i++)
		{
			// Bar i counts as lit once the value reaches i * thresholdFactor; with 4 bars and 0.6,
			// bars 0–2 (thresholds 0, 0.25, 0.5) are lit and bar 3 (0.75) is not, and bar 0 stays
			// lit even at exactly 0.
			if (batteryState.NormalizedValue >= (i * thresholdFactor))
			{
				// isReady makes GainBar play once per crossing rather than on every value change.
				if (!batteryBar[i].isReady)
				{
					batteryBar[i].gameObject.SetActive(true);
					batteryBar[i].isReady = true;
					batteryBar[i].GetComponent<Animator>().enabled = true;
					batteryBar[i].GetComponent<Animator>().Play("GainBar");
				}
			}
			else 
			{
				if (batteryBar[i].isReady)
				{
					batteryBar[i].isReady = false;
					batteryBar[i].GetComponent<Animator>().enabled = true;
					batteryBar[i].GetComponent<Animator>().Play("LoseBar");
				}
			}
		}

		// The parameter is written only after the indicator's Animator is initialized.
		if (_anim.isInitialized)
		{
			_anim.SetFloat("BatteryStateNormalized", (float)batteryState.NormalizedValue);
		}
	}

	public void UpdateBatteryAlphaColor(object sender, DamageInfo args)
	{
		for (int i = 0; i < batteryBar.Length; i++)
		{
			// Only bars currently lit are flashed; the damage details in args are not read.
			if (batteryBar[i].isReady)
			{
				if (whiteBatteryBars[i])
				{
					// Tweens from transparent white to red over 0.3s and back once.
					SpriteRenderer bar = whiteBatteryBars[i];
					LeanTween.value(whiteBatteryBars[i].gameObject, whiteColorAlphaStart, whiteColorAlphaEnd, 0.3f)
						.setOnUpdate((Color c) => bar.color = c).setLoopPingPong(1);
				}
			}
		}
	}

	public void OnBatteryDestroyed()
	{
		// Sets both the one-shot Destroy trigger and the lasting BatteryDestroyed flag on the
		// indicator's Animator.
		_anim.SetTrigger("Destroy");
		_anim.SetBool("BatteryDestroyed", true);
	}
}
