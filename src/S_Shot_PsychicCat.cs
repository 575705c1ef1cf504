/*
 * Bullet whose damage depends on the battery. A unit hit looks up the opposing battery for that
 * unit's platform: it deals 75% of shotDamage if that battery is alive and full damage if it is
 * destroyed. Once a unit has been hit, later battery hits deal 25%. For example, shotDamage 100
 * gives 75 to the unit and then 25 to the battery.
 */
using UnityEngine;

public class S_Shot_PsychicCat : S_UnitBullet {
    public bool alreadyHitUnit;

    protected override void OnHitUnit (S_Unit unit)
    { 
        S_BattleBattery battery = controllerTower.GetOpponentTowerBattery(unit.unitPlatform.platformId);

        if (!battery.BatteryStateDestroyed) { // if battery alive
            unit.TakeDamage(shotDamage * 0.75, false); //unit tank 75% shot damage
            Instantiate(impactPrefab, unit.transform.position, Quaternion.identity);
        }
        else { // if battery destroyed
            unit.TakeDamage(shotDamage, false);
            Instantiate(impactPrefab, unit.transform.position, Quaternion.identity);
        }

        alreadyHitUnit = true;
    }

    protected override void OnHitBattery(S_BattleBattery battery) {
        if (!alreadyHitUnit) {
            battery.TakeDamage(shotDamage, false);
        }
        else {
            battery.TakeDamage(shotDamage * 0.25, false);
        }
        
        Instantiate(impactPrefab, battery.transform.position, Quaternion.identity);
    }
}
