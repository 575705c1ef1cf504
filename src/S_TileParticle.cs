/*
 * Flies a pooled particle from one point to another at flightSpeed units per second, calls a
 * callback on arrival with the given count, waits endFlightWait, then deactivates and marks itself
 * ready again. The unit variant also stops without calling back if the target unit is destroyed
 * during the flight.
 */
using System;
using UnityEngine;
using System.Collections;

public class S_TileParticle : MonoBehaviour
{
    public float flightSpeed;
    public float endFlightWait;

    public ColorType colorType;

    public bool isReady = true;

    private void SetTileParticleState(bool active)
    {
        if (active == true)
        {
            isReady = false;
            gameObject.SetActive(true);
        }
        else
        {
            isReady = true;
            gameObject.SetActive(false);
        }
    }

    public IEnumerator FlightToEnergyRoutine(Vector3 from, Vector3 to, int count, Action<int> onFlightEnd)
    {
        // A particle already in flight ignores a second routine, so that caller's callback does
        // not run.
        if (!isReady)
        {
            yield break;
        }

        SetTileParticleState(true);

        transform.position = from;

        // Vector3's != uses an approximate comparison, and MoveTowards lands exactly on the target
        // once the step exceeds the remaining distance, so the loop ends. Example: 4 units at
        // flightSpeed 8 and 60 fps takes about 30 frames.
        while (transform.position != to)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position,
                to,
                flightSpeed * Time.deltaTime);
        }

        if (onFlightEnd != null)
            onFlightEnd(count);

        yield return new WaitForSeconds(endFlightWait);

        SetTileParticleState(false);
    }

    public IEnumerator FlightToUnitRoutine(Vector3 from, Vector3 to, S_Unit unit, int count, Action<S_Unit, int> onFlightEnd)
    {
        if (!isReady)
        {
            yield break;
        }

        SetTileParticleState(true);

        transform.position = from;

        while (transform.position != to)
        {
            yield return null;

            // Unity's overloaded null check also catches destroyed units, so a destroyed target
            // ends the flight without the callback.
            if (unit == null)
            {
                SetTileParticleState(false);
                yield break;
            }

            transform.position = Vector3.MoveTowards(transform.position,
                to,
                flightSpeed * Time.deltaTime);
        }

        if (onFlightEnd != null)
            onFlightEnd(unit, count);
        yield return new WaitForSeconds(endFlightWait);

        SetTileParticleState(false);
    }
}
