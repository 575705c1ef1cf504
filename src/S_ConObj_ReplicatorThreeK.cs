/*
 * Copies the first unit it touches onto every free platform of its tower, one per interval, with
 * the same hero card and special-bullet count, then destroys itself. Initialization destroys any
 * replicator already registered on the tower and registers this one, so only one stays registered
 * per tower.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_ConObj_ReplicatorThreeK : S_Consumable
{
    private int _currentSearchIndex;
    private int _heroSpecialCount;

    private HeroCard _heroCardInfo;
    private S_BattlePlatform[] _platforms;

    public float replicateInterval;
    public GameObject replicateEffectPrefab;

    public override void InitializeConsumableObject(params object[] args)
    {
        _platforms = controllerTower.GetTowerPlatforms();

        if (controllerTower.consumableInstance != null)
        {
            Destroy(controllerTower.consumableInstance.gameObject);
        }

        controllerTower.consumableInstance = gameObject;
    }

    protected override void OnHitUnit(S_Unit unit)
    {
        transform.position = unit.unitPlatform.transform.position;

        _heroCardInfo = unit.GetHeroCardFromCurrent();
        _heroSpecialCount = unit.SpecialCount;

        StartCoroutine(ReplicateRoutine(unit));

        // Disabling the collider limits replication to the first unit hit.
        GetComponent<CircleCollider2D>().enabled = false;
    }

    /// <summary>
    /// Scans forward from the stored index and returns the first available platform with no unit,
    /// or null after the last one. Each platform is checked at most once per routine.
    /// </summary>
    private S_BattlePlatform GetNextAvailablePlatform()
    {
        while (true)
        {
            _currentSearchIndex++;

            if (_currentSearchIndex < _platforms.Length)
            {
                if (!_platforms[_currentSearchIndex].UnitExists && _platforms[_currentSearchIndex].PlatformAvailable)
                {
                    return _platforms[_currentSearchIndex];
                }
            }
            else
            {
                return null;
            }
        }
    }

    private IEnumerator ReplicateRoutine(S_Unit unit)
    {
        float currentTime = Time.time;
        S_Unit instance = null;
        // Starting at -1 makes the first search begin at index 0.
        _currentSearchIndex = -1;

        while (true)
        {
            S_BattlePlatform targetPlatform = GetNextAvailablePlatform();
            if (targetPlatform != null)
            {
                instance = controllerTower.PlaceHero(_heroCardInfo, targetPlatform.platformId, false, false, null, false, false);
                instance.SetSpecialBullet(_heroSpecialCount);

                Instantiate(replicateEffectPrefab, targetPlatform.transform.position, Quaternion.identity);

                if (Locator.AudioManager != null)
                {
                    Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Replicator_HeroPlace);
                }
            }
            else
            {
                break;
            }

            // Even after the last copy, the routine waits one more interval before the next search
            // finds nothing.
            yield return new WaitForSeconds(replicateInterval);
        }

        // Keeps the object alive for at least one second: if the copies finished after 0.3
        // seconds, it waits another 0.7.
        if (Time.time - currentTime < 1f)
        {
            yield return new WaitForSeconds(1f - (Time.time - currentTime));
        }

        Destroy(this.gameObject);
    }
}
