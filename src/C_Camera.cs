/*
 * Sets the orthographic camera size by comparing the screen aspect ratio with inspector
 * thresholds. It keeps the chosen size so GetScreenSize can map it back to a reference resolution.
 * It also shakes the camera around its starting position: ShakeCamera writes amplitude and
 * duration fields that the shake coroutine reads and counts down.
 */
using UnityEngine;
using System.Collections;

public class C_Camera : MonoBehaviour 
{
	float currentRes = 0;

	[Header("References")]
	public GameObject uiMainMenu;

    public GameObject uiBattleScreen;
	
	[Header("Resolution Controls")]
	public float res4To3;
	public float res16To9;
	public float res16To10;
	public float thresholdRatio4To3;
	public float thresholdRatio16To10;
	public float thresholdRatio16To9;
	
	[Header("Shake Controls")]
	private float shakeDuration;
	private float shakeAmpitude;
	private Vector3 camPos;
	private bool shake = false;
	
	// Use this for initialization
	void Start () 
	{
		float screenRatio = (float)Screen.width / (float)Screen.height;
		
		
		//Get the screen resolution index (based on pixel)
		bool resFound = false;
		// A ratio below the 4:3 threshold matches no branch, so the camera size is left as it was
		// and currentRes stays 0. For example, 1920x1080 gives about 1.78, and the result depends
		// on where that falls against the thresholds.
		if (screenRatio >= thresholdRatio4To3)
		{
			if (screenRatio < thresholdRatio16To10)
			{
				gameObject.GetComponent<Camera>().orthographicSize = res4To3;
				Debug.Log("Screen ratio is 4:3");
				currentRes = res4To3;
				resFound = true;
			}
			else if(screenRatio < thresholdRatio16To9)
			{
				gameObject.GetComponent<Camera>().orthographicSize = res16To10;
				Debug.Log("Screen ratio is 16:10");				
				currentRes = res16To10;
				resFound = true;
			}
			else
			{
				gameObject.GetComponent<Camera>().orthographicSize = res16To9;
				Debug.Log("Screen ratio is 16:9");
				currentRes = res16To9;
				resFound = true;
			}
		}
			
		// The rest position is captured once, here. Every shake offsets from it and snaps back to
		// it, which undoes any later camera move.
		camPos = transform.position;
		
	}
	
	public Vector2 GetScreenSize()
	{
		// Each branch compares by equality against the same field Start assigned. If two size
		// fields hold the same value, the earlier branch wins. A currentRes of 0 with no match
		// returns zero.
		if (currentRes == res16To10)
		{
			return new Vector2(1920f, 1200f);
		}
		else if (currentRes == res16To9)
		{
			return new Vector2(1920f, 1080f);
		}
		else if (currentRes == res4To3)
		{
			return new Vector2(2048f, 1536f);
		}
		else
		{
			
			Debug.Log("Screen size does not exist");
			return Vector2.zero;
		}
		
	}
	
	public void ShakeCamera(float ampitude, float duration)
	{
		shakeAmpitude = ampitude;
		shakeDuration = duration;
		StartCoroutine(ShakeCoroutine());
		
	}
	
	IEnumerator ShakeCoroutine()
	{
		// Stops when the duration runs out or time is paused. Calling ShakeCamera again while a
		// shake runs starts a second coroutine on the same fields. The offset is a random point in
		// the unit circle scaled by amplitude*10, so amplitude 0.05 moves the camera up to 0.5
		// units.
		while (shakeDuration > 0 && Time.timeScale != 0)
		{
			Vector2 shakePos = Random.insideUnitCircle * shakeAmpitude * 10;
			transform.position = new Vector3(camPos.x + shakePos.x, camPos.y + shakePos.y, camPos.z);
			shakeDuration -= Time.deltaTime;	
			
			yield return new WaitForEndOfFrame();
		}
		
		transform.position = camPos;
		
	}
	
}
