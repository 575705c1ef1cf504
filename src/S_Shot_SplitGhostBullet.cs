/*
 * Deals shotDamage * damageFactor to the first unit or battery it hits and then destroys itself.
 * For example, 100 * 0.5 deals 50.
 */
using UnityEngine;

public class S_Shot_SplitGhostBullet : S_UnitBullet {
    public double damageFactor;

    protected override void OnHitUnit(S_Unit unit) {
        unit.TakeDamage(shotDamage * damageFactor, false);

        Destroy(gameObject);
        Destroy(this);
    }

    protected override void OnHitBattery(S_BattleBattery battery) {
        battery.TakeDamage(shotDamage * damageFactor, false);

        Destroy(gameObject);
        Destroy(this);
    }
}
