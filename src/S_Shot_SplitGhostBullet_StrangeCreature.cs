/*
 * Damage piece of a split impact. It hits a unit for shotDamage × damageFactor, or a battery for
 * full damage when named Damage_0 and for the factored amount otherwise. After either hit it
 * enables its animator and disables its collider, so each piece hits once.
 */
using UnityEngine;

public class S_Shot_SplitGhostBullet_StrangeCreature : S_UnitBullet {

    public double damageFactor;
    public Animator anim;

    protected override void OnHitUnit(S_Unit unit) {
        unit.TakeDamage(shotDamage * damageFactor, false);

        anim.enabled = true;
        GetComponent<BoxCollider2D>().enabled = false;
    }

    protected override void OnHitBattery(S_BattleBattery battery) {

        // e.g. shotDamage 40 with damageFactor 0.5: Damage_0 deals 40 to a battery, while every
        // other piece deals 20.
        if (gameObject.name == "Damage_0") {
            battery.TakeDamage(shotDamage, false);
        } else {
            battery.TakeDamage(shotDamage * damageFactor, false);
        }

        anim.enabled = true;
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void StartImpact() {
        anim.enabled = true;
    }
}
