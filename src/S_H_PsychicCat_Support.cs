/*
 * Support area that affects units of its own tower, unlike the enemy-only triggers of the other
 * bullets. For each ally unit it enters, it spawns a buff effect and an additional effect 0.5
 * above the unit's parent. It then adds a DamageTakenSM built from shotDamage and duration, whose
 * callback destroys the buff effect.
 */
using UnityEngine;

public class S_H_PsychicCat_Support : S_UnitBullet {
    public GameObject additionalEffect;
    public GameObject buffEffect;
    public float duration;

    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject towerObject = other.GetComponent<S_TowerObject>();
        if (towerObject == null) return;
        // Only same-tower objects continue; objects from the other tower are ignored.
        if (towerObject.towerId != towerId) return;

        switch (towerObject.towerObjectType) {
            case TowerObjectType.UNIT:
            OnHitUnit((S_Unit)towerObject);
            break;
        }
    }

    protected override void OnHitUnit (S_Unit unit) {
        
        Vector3 pos = unit.transform.parent.position;
        GameObject Effect = Instantiate(buffEffect, new Vector3(pos.x, pos.y + 0.5f, pos.z), Quaternion.identity);
        GameObject add = Instantiate(additionalEffect, new Vector3(pos.x, pos.y + 0.5f, pos.z), Quaternion.identity);
        // For tower 1, both effects are rotated 180 degrees about x and z to match that side.
        if(towerId == 1)
        {
            Effect.transform.rotation = Quaternion.Euler(-180,0,-180);
            add.transform.rotation = Quaternion.Euler(-180,0,-180);
        }

        unit.AddStatsModifier(new DamageTakenSM(shotDamage, duration, Effect, () => Destroy(Effect)));
    }
}
