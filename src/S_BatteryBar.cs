/*
 * Exposes a public ready flag for other components to read or set.
 */
using UnityEngine;

public class S_BatteryBar : MonoBehaviour {

	public bool isReady;

	public void SetReadyToFalse()
	{
	}

}
