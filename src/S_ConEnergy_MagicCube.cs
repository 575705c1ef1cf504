/*
 * Grants the player tower energy on a fixed tick while a separate one-second counter coroutine
 * stays below the total duration. Refreshing resets that counter, so repeated cubes extend one
 * running effect rather than stacking. InitMagicCube must run before the first tick, because each
 * tick reads the tower set there.
 */
using UnityEngine;
using System.Collections;

public class S_ConEnergy_MagicCube : S_ConObj_MagicCube
{
    private int _secondsPerTick = 1;
    private int _numberOfTicks = 10;
    private int _energyGainPerTick = 10;

    private int _secondsNow;
    private int _energyDuration;

    private C_Tower _controllerTower;

    private void Start()
    {
        // 1 second per tick times 10 ticks gives a 10-second window, granting 10 energy per tick.
        _energyDuration = _secondsPerTick * _numberOfTicks;
        _secondsNow = 0;

        StartCoroutine(GrantEnergy());
    }

    public void InitMagicCube(C_Tower controllerTower)
    {
        _controllerTower = controllerTower;
    }

    public void RefreshEnergyDuration()
    {
        _secondsNow = 0;
    }

    private IEnumerator GrantEnergy()
    {
        StartCoroutine(StartTimer());

        while (_secondsNow < _energyDuration)
        {
            yield return new WaitForSeconds(_secondsPerTick);
            ((C_TowerControl_Player)_controllerTower.towerControl).IncrementEnergyValue(_energyGainPerTick);
        }

        Destroy(gameObject);
        yield return null;
    }

    private IEnumerator StartTimer()
    {
        while (true)
        {
            _secondsNow++;
            yield return new WaitForSeconds(1);
            yield return null;
        }
    }
}
