/*
 * Stun projectile that damages and stuns units it hits and does nothing on battery or bullet hits.
 * It is not destroyed on a hit here.
 */
using UnityEngine;

public class S_Shot_Squarrel_Stunrel : S_UnitBullet {

    public float stunDuration;

    protected override void OnHitUnit(S_Unit unit) {

        unit.TakeDamage(shotDamage, true);
        unit.StunUnit(true, stunDuration);
    }

    protected override void OnHitBattery(S_BattleBattery battery) {

    }

    protected override void OnHitBullet(S_UnitBullet bullet) {

    }
}
