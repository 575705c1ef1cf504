/*
 * Pools flying tile particles by color and launches them toward an energy target or a unit.
 * InitializeController loads the prefabs under the TileParticles resources folder into a
 * color-keyed table, keeping the first prefab found for each color, and creates the empty pool.
 * Initialize must supply the container transform before the first spawn, because new instances are
 * parented to it. Each spawn takes an idle pooled particle of the requested color, or instantiates
 * one, and then runs that particle's flight coroutine on this controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class C_TileParticle : C_GameController
{
    private Transform _transTileParticleContainer;

    private List<S_TileParticle> _tileParticleInstances;
    private Dictionary<ColorType, GameObject> _tileParticleDict;

    public override IEnumerator InitializeController()
    {
        _tileParticleDict = new Dictionary<ColorType, GameObject>();

        S_TileParticle tileParticle = null;
        GameObject[] tileParticles = Resources.LoadAll<GameObject>("Battle/FX/TileParticles/");
        foreach (GameObject particle in tileParticles)
        {
            tileParticle = particle.GetComponent<S_TileParticle>();
            // Duplicate colors are skipped, so a later prefab of the same color never replaces the
            // first one stored.
            if (!_tileParticleDict.ContainsKey(tileParticle.colorType))
            {
                _tileParticleDict.Add(tileParticle.colorType, particle);
            }
        }

        // pooling
        _tileParticleInstances = new List<S_TileParticle>();
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    /// <summary>
    /// Scans the pool in order for a particle of the requested color with isReady set. When none is
    /// idle, it instantiates the prefab for that color and adds the new instance to the pool. A
    /// color with no loaded prefab makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private S_TileParticle GetIdleParticle(ColorType colorType)
    {
        foreach (S_TileParticle particle in _tileParticleInstances)
        {
            if (particle.colorType == colorType && particle.isReady)
            {
                return particle;
            }
        }

        GameObject newInstance = GameObject.Instantiate(_tileParticleDict[colorType]) as GameObject;
        S_TileParticle newParticle = newInstance.GetComponent<S_TileParticle>();
        _tileParticleInstances.Add(newParticle);

        // Passing false for worldPositionStays keeps the prefab's local transform values relative
        // to the container.
        newInstance.transform.SetParent(_transTileParticleContainer, false);
        return newParticle;
    }

    public void Initialize(Transform tileParticleContainerTransform)
    {
        _transTileParticleContainer = tileParticleContainerTransform;
    }

    public void SpawnTileParticleToEnergy(ColorType color, Vector3 from, Vector3 to, int count, Action<int> onFlightEnd)
    {
        S_TileParticle particle = GetIdleParticle(color);
        // StartCoroutine runs the routine synchronously up to its first yield, so the particle is
        // already marked not ready when this returns, and a second spawn in the same frame gets a
        // different particle.
        StartCoroutine(particle.FlightToEnergyRoutine(from, to, count, onFlightEnd));
    }

    public void SpawnTileParticleToUnit(ColorType color, Vector3 from, Vector3 to, S_Unit unit, int count, Action<S_Unit, int> onFlightEnd)
    {
        S_TileParticle particle = GetIdleParticle(color);
        StartCoroutine(particle.FlightToUnitRoutine(from, to, unit, count, onFlightEnd));
    }
}
