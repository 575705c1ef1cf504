/*
 * A pooled currency particle that flies between two points with rising speed, hides, then hands
 * its value to a callback; isReady marks it free.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class S_CurrencyParticle : MonoBehaviour {
    public int value;

    public bool isReady = true;

    public void SetTileParticleState(bool active) {
        if(active) {
            isReady = false;
            gameObject.SetActive(true);
        }
        else {
            isReady = true;
            gameObject.SetActive(false);
        }
    }

    public IEnumerator FlightRoutine(Vector3 from, Vector3 to, float flightSpeed, float momentumSpeed, float endFlightWait, System.Action<int> onFlightEnd) {
        // A flight started on a busy instance ends at once, and its callback never runs.
        if(!isReady) yield break;
        float currentMomentum = 0;
        SetTileParticleState(true);
        transform.position = from;
        while(transform.position != to) {
            yield return null;
            currentMomentum += (momentumSpeed * Time.deltaTime);
            // Each step is flightSpeed times deltaTime plus the accumulated momentum. For example,
            // speed 100, momentum 50 and 0.02s frames give steps 3, 4, 5.
            transform.position = Vector3.MoveTowards(transform.position, to, (flightSpeed * Time.deltaTime + currentMomentum));
        }
        yield return new WaitForSeconds(endFlightWait);
        SetTileParticleState(false);
        onFlightEnd?.Invoke(value);
    }
}
