/*
 * Claw consumable. For 0.1 seconds after spawning, it records the last unit it touched. A unit
 * from the other tower that is not immune is made immune and stunned, and a pull hook lifts it
 * away and destroys it. Meanwhile a copy of that hero is placed, hidden, on a free platform of the
 * owning tower. When the pull hook is gone, the copy is shown and a drop hook lowers it into
 * place. With no unit touched, the object removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_ConObj_TheClaw : S_Consumable
{
    public GameObject clawPrefab;

    private S_Unit _unitInst;
    private S_ConObj_TheClaw_Hook _clawHookInst;
    
    IEnumerator Start()
    {
        // start trigger unit choosing
        yield return new WaitForSeconds(0.1f);

        // wait for unit chosen
        if (_unitInst != null)
        {
            // _unitInst is whatever OnHitUnit stored last during the 0.1 second wait, so with
            // several contacts the last one wins.
            StartCoroutine(GrabThisUnit(_unitInst));
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    protected override void OnHitBattery(S_BattleBattery battery) { }
    protected override void OnHitBullet(S_UnitBullet bullet) { }
    protected override void OnHitUnit(S_Unit unit)
    {
        // Overwrites any earlier contact instead of keeping the first.
        _unitInst = unit;
    }

    private IEnumerator GrabThisUnit(S_Unit thisUnit)
    {
        // return if hero belongs to player or is immune
        if (thisUnit.towerId == controllerTower.towerId || thisUnit.Immune)
        {
            yield break;
        }

        // get empty plaftorm
        S_BattlePlatform platform = GetEmptyPlatform(thisUnit.unitPlatform.platformId);

        // set unit inst to null
        S_Unit unitInst = null;

        // get heroid from current stats
        HeroCard thisHeroCard = thisUnit.GetHeroCardFromCurrent();

        // set unit unable to be deployable and immune from other cons
        thisUnit.SetUnitImmunity(true);
        // Immunity keeps other consumables, including another claw, from taking this unit while it
        // is being carried.
        thisUnit.StunUnit(false, 5f);

        // spawn claw hook
        S_ConObj_TheClaw_Hook clawHook = Instantiate(clawPrefab, thisUnit.gameObject.transform, false).GetComponent<S_ConObj_TheClaw_Hook>();
        // The hook is created as a child of the grabbed unit and is destroyed along with it.
        clawHook.InitTheClaw(thisUnit, true);
        // Kept in a field so the loop below can tell when the pull animation is over.
        _clawHookInst = clawHook;

        // set unit in plaftorm
        if (platform != null)
        {
            // The copy is built from the hero card read off the grabbed unit. It carries over the
            // unit's special bullet count and stays inactive until the pull finishes.
            unitInst = controllerTower.PlaceHero(thisHeroCard, platform.platformId, false, false, null, false, true);
            unitInst.SetSpecialBullet(thisUnit.SpecialCount);
            unitInst.gameObject.SetActive(false);
        }
        else
        {
            // With no free platform the hook still pulls the unit away; this object is done.
            Destroy(this.gameObject);
            yield break;
        }

        // wait for animations to be done
        while(_clawHookInst != null)
        {
            // PullRoutine destroys the grabbed unit, and the hook goes with it as its child. Unity
            // then treats the destroyed hook as null, which ends this wait.
            yield return null;
        }

        // activate unit
        unitInst.gameObject.SetActive(true);

        // spawn claw hook down
        S_ConObj_TheClaw_Hook clawHookDown = Instantiate(clawPrefab, unitInst.transform, false).GetComponent<S_ConObj_TheClaw_Hook>();
        clawHookDown.InitTheClaw(unitInst, false);

        // destroy this instance
        Destroy(this.gameObject);

    }

    /// <summary>
    /// Searches the owning tower for a free platform, starting from the one with the grabbed unit's
    /// platform id and moving outward one step at a time, lower index first. Returns null if none
    /// is free.
    /// </summary>
    private S_BattlePlatform GetEmptyPlatform(int thisPlatformId)
    {
        S_BattlePlatform platformCast = controllerTower.GetTowerPlatform(thisPlatformId);
        S_BattlePlatform[] platforms = controllerTower.GetTowerPlatforms();

        int platformIndex = -1;
        int checks = 0;
        int i = 1;
        int maxChecks = platforms.Length - 1;

        // The platform with the same id on the owning tower is used when it is available and
        // empty.
        if (platformCast.PlatformAvailable == true && platformCast.UnitExists == false)
        {
            return platformCast;
        }
        else
        {
            for(int k = 0; k < platforms.Length; k++)
            {
                if(platforms[k].platformId == platformCast.platformId)
                {
                    platformIndex = k;
                }
            }

            // An id with no match in the tower's platform list ends the search.
            if(platformIndex < 0)
            {
                return null;
            }

            // Each in-range neighbour counts as one check, and maxChecks is one less than the
            // platform count, so each other platform is tried once. Example with 5 platforms and
            // index 3: it tries 2, 4, 1, then 0; 5 and 6 are out of range and not counted.
            while(checks < maxChecks)
            {
                int check = platformIndex - i;
                if(check >= 0)
                {
                    if (platforms[check].PlatformAvailable == true && platforms[check].UnitExists == false)
                    {
                        return platforms[check];
                    }
                    checks++;
                }

                check = platformIndex + i;
                if(check < platforms.Length)
                {
                    if (platforms[check].PlatformAvailable == true && platforms[check].UnitExists == false)
                    {
                        return platforms[check];
                    }
                    checks++;
                }
                i++;
            }
        }

        Debug.Log("No platform available...");
        return null;
    }
}
