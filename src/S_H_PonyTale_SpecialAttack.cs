/*
 * Special attack object placed by the pony hero. Its trigger reacts only to units from the other
 * tower, dealing shotDamage * damageMultiplier to each one. OnArrayReady enables the box collider
 * and heals the caster's whole tower, caster included, by shotDamage * healMultiplier.
 */
using UnityEngine;

public class S_H_PonyTale_SpecialAttack : S_UnitBullet {
    [HideInInspector] public double damageMultiplier;
    [HideInInspector] public double healMultiplier;
    [HideInInspector] public S_H_PonyTale caster;

    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject towerObject = other.GetComponent<S_TowerObject>();

        // Objects without an S_TowerObject component and objects from this bullet's own tower are
        // ignored.
        if (towerObject == null) return;
        if (towerObject.towerId == towerId) return;

        switch (towerObject.towerObjectType) {
            case TowerObjectType.UNIT:
            OnHitUnit((S_Unit)towerObject);
            break;
        }
    }

    protected override void OnHitUnit (S_Unit unit) {
        unit.TakeDamage(shotDamage * damageMultiplier, true);
    }

    /// <summary>
    /// The trigger override here forwards only units, so this class's own trigger never routes hits
    /// to this battery handler.
    /// </summary>
    protected override void OnHitBattery (S_BattleBattery battery) {
        battery.TakeDamage(shotDamage, true);
    }

    public void OnArrayReady () {
        GetComponent<BoxCollider2D>().enabled = true;
        // Requires caster to be set; ShootBullet assigns it right after spawning.
        caster.HealTowerUnits(shotDamage * healMultiplier, true);
    }
}
