/*
 * Holds the colors for damage numbers, a critical-hit display object and a ready flag.
 * GetColorByDamageValue returns healColor only for strictly negative values, so zero counts as
 * damage. ReadyRoutine sets isReady after the given number of seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class S_ChickenRice : MonoBehaviour {
    public Color damageColor;
    public Color healColor;

    public GameObject objectCriticalHitDisplay;

	public bool isReady;

    public Color GetColorByDamageValue (double damage) {
        if (damage < 0.0f) {
            return healColor;
        }
        else {
            return damageColor;
        }
    }

	public IEnumerator ReadyRoutine(float duration){
		yield return new WaitForSeconds (duration);
		isReady = true;
	}
}
