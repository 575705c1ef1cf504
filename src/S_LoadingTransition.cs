/*
 * A loading screen that persists across scenes. Initialize picks a random background and stores
 * the transition settings, StartLoading fades images and texts in, IncrementLoadingValue advances
 * the slider up to its max, and StopLoading fades out and destroys the object. The info's
 * floatValue is the fade speed in alpha per second, so Initialize must run before either fade.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public struct LoadingTransitionInfo{
	public LoadingTransitionType loadingTransitionType;
	public float floatValue;

	public LoadingTransitionInfo(LoadingTransitionType loadingTransitionType, float floatValue){
		this.loadingTransitionType = loadingTransitionType;
		this.floatValue = floatValue;
	}
}

public class S_LoadingTransition : MonoBehaviour {

	public Slider loadingSlider;
	public Image[] loadingImages;
	public Text loadingText;

	public Text loadingPercentage;
	public Text loadingHints;
	public Sprite[] backgroundSprite;

	/// <summary>
	/// This is captured in Awake from the slider's max and is the cap IncrementLoadingValue clamps
	/// to.
	/// </summary>
	float _loadingMaxValue;
	LoadingTransitionInfo _loadingTransitionInfo;

	void Awake () {
		// The object is kept across scene loads; only StopLoading destroys it.
		DontDestroyOnLoad(gameObject);
		_loadingMaxValue = loadingSlider.maxValue;
	}

	IEnumerator FadeLoadingImageTo(float fromAlpha, float toAlpha){
		if(loadingImages == null || loadingImages.Length <= 0) yield break;

		Color[] imagesColor = new Color[loadingImages.Length] , toColor = new Color[loadingImages.Length];
		int countToComplete = imagesColor.Length;
		int countCompleted = 0;

		for(int i = 0 ; i < imagesColor.Length ; i++){
			imagesColor[i] = loadingImages[i].color;
			toColor[i] = loadingImages[i].color;
			// Each image starts at fromAlpha and keeps its own RGB.
			toColor[i].a = fromAlpha;
			loadingImages[i].color = toColor[i];
		}

		// All three texts take loadingText's RGB, and each is then moved from its own alpha.
		Color tempColor = loadingText.color;
		tempColor.a = fromAlpha;
		loadingText.color = tempColor;
		loadingHints.color = tempColor;
		loadingPercentage.color = tempColor;

		while(countCompleted != countToComplete){
			yield return null;
			if(loadingText.color.a != toAlpha){
				// MoveTowards steps by at most floatValue*deltaTime; e.g. speed 2 at 60 fps moves
				// about 0.033 per frame, so 0 to 1 takes about half a second.
				tempColor.a = Mathf.MoveTowards(loadingText.color.a, toAlpha, _loadingTransitionInfo.floatValue * Time.deltaTime);
				loadingText.color = tempColor;
			}
			if(loadingHints.color.a != toAlpha){
				tempColor.a = Mathf.MoveTowards(loadingHints.color.a, toAlpha, _loadingTransitionInfo.floatValue * Time.deltaTime);
				loadingHints.color = tempColor;
			}
			if(loadingPercentage.color.a != toAlpha){
				tempColor.a = Mathf.MoveTowards(loadingPercentage.color.a, toAlpha, _loadingTransitionInfo.floatValue * Time.deltaTime);
				loadingPercentage.color = tempColor;
			}
			for(int i = 0 ; i < countToComplete ; i++){
				if(toColor[i].a != toAlpha){
					toColor[i].a = Mathf.MoveTowards(toColor[i].a, toAlpha, _loadingTransitionInfo.floatValue * Time.deltaTime);
					loadingImages[i].color = toColor[i];
					// Each image is counted once, on the frame it lands exactly on toAlpha, since
					// MoveTowards never overshoots.
					if(toColor[i].a == toAlpha) countCompleted++;
				}
				
			}
		}
	}

	public void Initialize(LoadingTransitionInfo loadingTransitionInfo){
		// Random.Range with int bounds excludes the max, so the index stays inside
		// backgroundSprite.
		int rand = Random.Range(0, backgroundSprite.Length);
		_loadingTransitionInfo = loadingTransitionInfo;
		// Only the first image gets the random background.
		loadingImages[0].sprite = backgroundSprite[rand];
	}

	// Load In Routine
	public IEnumerator StartLoading(){
		// Transition types other than FadeInFadeOut return at once without any fade.
		switch(_loadingTransitionInfo.loadingTransitionType){
			case LoadingTransitionType.FadeInFadeOut:
				yield return StartCoroutine(FadeLoadingImageTo(0f,1f));
				break;
		}
	}
	// Load Out Routine
	public IEnumerator StopLoading(){
		switch(_loadingTransitionInfo.loadingTransitionType){
			case LoadingTransitionType.FadeInFadeOut:
				yield return StartCoroutine(FadeLoadingImageTo(1f,0f));
				break;
		}
		// The object is destroyed after the fade-out, whatever the transition type.
		Destroy(gameObject);
	}

	public bool IncrementLoadingValue(float value){
		// When the slider is already full, this returns true without adding.
		if(loadingSlider.value == _loadingMaxValue) return true;
		loadingSlider.value += value;
		// Overshoot is clamped: max 1, value 0.95 and increment 0.1 give 1 and return true.
		if(loadingSlider.value >= _loadingMaxValue){
			loadingSlider.value = _loadingMaxValue;
			return true;
		}
		return false;
	}
}
