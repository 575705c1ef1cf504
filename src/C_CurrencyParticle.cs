/*
 * Pools gold and gem particle objects under contPool and flies them as currency effects. A batch
 * routine splits a total into per-particle chunks. For each chunk, a pooled instance first bursts
 * from the origin to a random nearby spot. Its arrival callback then sends it on to the target,
 * where OnFlightEnd receives the chunk's value. Instances are reused once a finished flight marks
 * them ready again.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class C_CurrencyParticle : C_GameController {
    /// <summary>
    /// Parent of every pooled instance; they are attached with worldPositionStays false, so they
    /// keep their local placement under it.
    /// </summary>
    public Transform contPool;

    [Header("Settings")]
    public float randomRange;
    public float flightSpeed;
    /// <summary>
    /// Added to a per-flight momentum once per frame, so a particle speeds up the longer it flies.
    /// </summary>
    public float momentumSpeed;
    /// <summary>
    /// Pause at the target before a particle hides and reports; batches use it only on the second
    /// leg, and the scatter leg passes zero.
    /// </summary>
    public float endFlightWait;

    [Header("Prefab References")]
    public GameObject goldPrefab;
    public GameObject gemPrefab;

    /// <summary>
    /// Pools grow on demand and are never trimmed; an entry is reusable while its isReady is true.
    /// </summary>
    List<S_CurrencyParticle> goldInstances = new List<S_CurrencyParticle>();
    List<S_CurrencyParticle> gemInstances = new List<S_CurrencyParticle>();

    public override IEnumerator InitializeController() {
        yield break;
    }

    public override IEnumerator PostInitSetting() {
        yield break;
    }

    /// <summary>
    /// Returns the first ready pooled instance, or instantiates a new one. FlightRoutine clears
    /// isReady before its first yield. So starting a flight right after this call keeps two calls
    /// from handing out the same object.
    /// </summary>
    public S_CurrencyParticle GetCPGoldInstance() {
        foreach(S_CurrencyParticle c in goldInstances) {
            if(c.isReady) return c;
        }
        S_CurrencyParticle instance = Instantiate(goldPrefab).GetComponent<S_CurrencyParticle>();
        goldInstances.Add(instance);
        instance.transform.SetParent(contPool, worldPositionStays: false);
        return instance;
    }

    public S_CurrencyParticle GetCPGemInstance() {
        foreach(S_CurrencyParticle c in gemInstances) {
            if(c.isReady) return c;
        }
        S_CurrencyParticle instance = Instantiate(gemPrefab).GetComponent<S_CurrencyParticle>();
        gemInstances.Add(instance);
        instance.transform.SetParent(contPool, worldPositionStays: false);
        return instance;
    }

    public void CreateBatchCPGold(Vector2 origin, Vector2 target, int goldValue, int goldValuePerInstance, float interval, System.Action<int> OnFlightEnd) {
        StartCoroutine(BatchCPGoldRoutine(origin, target, goldValue, goldValuePerInstance, interval, OnFlightEnd));
    }

    public void CreateBatchCPGem(Vector2 origin, Vector2 target, int gemValue, int gemValuePerInstance, float interval, System.Action<int> OnFlightEnd) {
        StartCoroutine(BatchCPGemRoutine(origin, target, gemValue, gemValuePerInstance, interval, OnFlightEnd));
    }

    public IEnumerator BatchCPGoldRoutine(Vector2 origin, Vector2 target, int goldValue, int goldValuePerInstance, float interval, System.Action<int> OnFlightEnd) {
        // Emits full chunks while more than one chunk remains. For example, 25 at 10 per particle
        // gives 10, 10 and a final 5, and 20 gives 10 and a final 10. The last chunk is sent
        // without an interval wait.
        while(goldValue > goldValuePerInstance) {
            Vector2 randomSpot = new Vector2();
            randomSpot.x = Random.Range(origin.x - randomRange, origin.x + randomRange);
            randomSpot.y = Random.Range(origin.y - randomRange, origin.y + randomRange);

            // Set to null first so the lambda can capture it. The callback runs only after
            // FlightRoutine has yielded, and by then inst is assigned.
            S_CurrencyParticle inst = null;
            inst = SetCPGoldToFly(origin, randomSpot, 0, (value) => {
                inst.SetTileParticleState(false);
                StartCoroutine(inst.FlightRoutine(randomSpot, target, flightSpeed, momentumSpeed, endFlightWait, OnFlightEnd));
            });
            inst.value = goldValuePerInstance;

            goldValue -= goldValuePerInstance;
            yield return new WaitForSeconds(interval);
        }
        if(goldValue > 0) {
            Vector2 randomSpot = new Vector2();
            randomSpot.x = Random.Range(origin.x - randomRange, origin.x + randomRange);
            randomSpot.y = Random.Range(origin.y - randomRange, origin.y + randomRange);

            S_CurrencyParticle inst = null;
            inst = SetCPGoldToFly(origin, randomSpot, 0, (value) => {
                inst.SetTileParticleState(false);
                StartCoroutine(inst.FlightRoutine(randomSpot, target, flightSpeed, momentumSpeed, endFlightWait, OnFlightEnd));
            });
            inst.value = goldValue;
        }
    }

    public IEnumerator BatchCPGemRoutine(Vector2 origin, Vector2 target, int gemValue, int gemValuePerInstance, float interval, System.Action<int> OnFlightEnd) {
        while(gemValue > gemValuePerInstance) {
            Vector2 randomSpot = new Vector2();
            randomSpot.x = Random.Range(origin.x - randomRange, origin.x + randomRange);
            randomSpot.y = Random.Range(origin.y - randomRange, origin.y + randomRange);

            S_CurrencyParticle inst = null;
            inst = SetCPGemToFly(origin, randomSpot, 0, (value) => {
                inst.SetTileParticleState(false);
                StartCoroutine(inst.FlightRoutine(randomSpot, target, flightSpeed, momentumSpeed, endFlightWait, OnFlightEnd));
            });
            inst.value = gemValuePerInstance;

            gemValue -= gemValuePerInstance;
            yield return new WaitForSeconds(interval);
        }
        if(gemValue > 0) {
            Vector2 randomSpot = new Vector2();
            randomSpot.x = Random.Range(origin.x - randomRange, origin.x + randomRange);
            randomSpot.y = Random.Range(origin.y - randomRange, origin.y + randomRange);

            S_CurrencyParticle inst = null;
            inst = SetCPGemToFly(origin, randomSpot, 0, (value) => {
                inst.SetTileParticleState(false);
                StartCoroutine(inst.FlightRoutine(randomSpot, target, flightSpeed, momentumSpeed, endFlightWait, OnFlightEnd));
            });
            inst.value = gemValue;
        }
    }
    
    /// <summary>
    /// The endFlightWait parameter shadows the field, so the caller chooses the end pause for this
    /// leg.
    /// </summary>
    public S_CurrencyParticle SetCPGoldToFly(Vector2 origin, Vector2 target, float endFlightWait, System.Action<int> onFlightEnd) {
        S_CurrencyParticle inst = GetCPGoldInstance();
        StartCoroutine(inst.FlightRoutine(origin, target, flightSpeed, momentumSpeed, endFlightWait, onFlightEnd));
        return inst;
    }

    public S_CurrencyParticle SetCPGemToFly(Vector2 origin, Vector2 target, float endFlightWait, System.Action<int> onFlightEnd) {
        S_CurrencyParticle inst = GetCPGemInstance();
        StartCoroutine(inst.FlightRoutine(origin, target, flightSpeed, momentumSpeed, endFlightWait, onFlightEnd));
        return inst;
    }
}
