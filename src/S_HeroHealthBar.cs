/*
 * Sets a health slider instantly or animates it toward a target over a duration. The stored
 * coroutine handle means only one animation runs at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class S_HeroHealthBar : MonoBehaviour 
{
	#region Variables
	
	public Slider sliderHeroHealthBar;
	Coroutine _currentSliderRoutine = null;
	[HideInInspector]public C_HeroHealthBar controllerHeroHealthBar;
	#endregion
	
	public void SetSliderToValue(Slider slider, int value, float duration)
	{
		// Stopping the previous animation keeps two routines from writing to the slider at once.
		if (_currentSliderRoutine != null)
		{
			StopCoroutine(_currentSliderRoutine);
			_currentSliderRoutine = null;
		}
		
		_currentSliderRoutine = StartCoroutine(SliderIncrementRoutine(slider, value, duration));
	}
	
	public IEnumerator SliderIncrementRoutine(Slider slider, float value, float duration)
	{
		var initialValue = slider.value;
		var currentTime = 0f;
		
		while (currentTime < duration)
		{
			// Interpolates from the value captured at start. For example, start 100, target 40,
			// duration 0.5 s, at 0.25 s gives 70.
			slider.value = Mathf.Lerp(initialValue, value, currentTime / duration);
			
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		// Snaps to the exact target because the last loop fraction stays below 1. A duration of 0
		// or less skips the loop and sets the value directly.
		slider.value = value;
		
		_currentSliderRoutine = null;
	}
	
	
	public void InitializeHeroHealthBar(S_Unit unit)
	{	
		// The max is set before the value so the value is not clamped to the old max.
		sliderHeroHealthBar.maxValue = (float)unit.MaxHealth;
		sliderHeroHealthBar.value = (float)unit.Health; 
	}
	
	public void SetHealthValueTo(double value)
	{
		sliderHeroHealthBar.value = (float)value;
	}
}
