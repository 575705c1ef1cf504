/*
 * An attack-special projectile that damages and stuns each enemy unit on every contact but damages
 * each enemy battery only once, ignoring objects of its own tower.
 */
using System.Collections.Generic;
using UnityEngine;

public class S_H_SonicBeluga_SpecialAttack : S_UnitBullet
{
    public float stunDuration;
    /// <summary>
    /// Unit platform ids and battery ids share this one set, so any id already present, including
    /// one added by a unit hit on a platform with the same number, blocks later battery damage.
    /// </summary>
    HashSet<int> damagedPlatformIdList = new HashSet<int>();

    public override void OnTriggerEnter2D(Collider2D other)
    {
        S_TowerObject towerObject = other.GetComponent<S_TowerObject>();

        if (towerObject != null && towerObject.towerId != towerId)
        {
            TowerObjectType type = towerObject.towerObjectType;

            switch (type)
            {
                case TowerObjectType.UNIT:
                    OnHitUnit((S_Unit)towerObject);
                    break;

                case TowerObjectType.BATTERY:
                    OnHitBattery((S_BattleBattery)towerObject);
                    break;
            }
        }
    }

    protected override void OnHitUnit(S_Unit unit)
    {
        // Units take damage and a stun on every contact; the set only records them.
        unit.TakeDamage(shotDamage, true);
        unit.StunUnit(true, stunDuration);

        if(!damagedPlatformIdList.Contains(unit.unitPlatform.platformId))
        {
            damagedPlatformIdList.Add(unit.unitPlatform.platformId);
        }
    }

    protected override void OnHitBattery(S_BattleBattery battery)
    {
        if(!damagedPlatformIdList.Contains(battery.batteryId))
        {
            battery.TakeDamage(shotDamage, true);
            damagedPlatformIdList.Add(battery.batteryId);
        }
    }
}
