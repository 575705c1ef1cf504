/*
 * Applies separate damage factors to units and batteries. A factor of 0.0 makes the bullet neither
 * deal damage nor destroy itself on that target type, so it passes through it. For example, with
 * batteryDamageFactor 0 it ignores batteries and still stops on units.
 */
using UnityEngine;

public class S_Shot_SpreadDamage : S_UnitBullet {
    public double unitDamageFactor;
    public double batteryDamageFactor;

    protected override void OnHitUnit (S_Unit unit) { 
        if (unitDamageFactor != 0.0) {
            unit.TakeDamage(shotDamage * unitDamageFactor, false);

            Destroy(gameObject);
            Destroy(this);
        }
    }

    protected override void OnHitBattery (S_BattleBattery battery) {
        if (batteryDamageFactor != 0.0) {
            battery.TakeDamage(shotDamage * batteryDamageFactor, false);

            Destroy(gameObject);
            Destroy(this);
        }
    }
}
