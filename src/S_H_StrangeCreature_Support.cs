/*
 * Support projectile that, on touching a unit from the other tower, creates an effect at that
 * unit's platform position and parents it to the unit. It also gives the unit a timed damage-taken
 * modifier whose callback destroys the effect.
 */
using UnityEngine;

public class S_H_StrangeCreature_Support : S_UnitBullet {

    public double damageAmplifier;
    public float duration;

    public GameObject effect;

    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject t = other.GetComponent<S_TowerObject>();

        if (t != null && t.towerId != towerId) {
            switch (t.towerObjectType) {
                case TowerObjectType.UNIT:
                    OnHitUnit((S_Unit)t);
                    break;
            }
        }
    }

    protected override void OnHitUnit(S_Unit unit) {

        Vector3 pos = unit.unitPlatform.transform.position;
        GameObject Effect = (GameObject) Instantiate(effect, pos, Quaternion.identity);
        Effect.transform.SetParent(unit.transform, true);

        // damageAmplifier is negated before it is passed in, e.g. 0.3 becomes −0.3. The projectile
        // is not destroyed here, so it can affect every enemy unit it passes.
        unit.AddStatsModifier(new DamageTakenSM(-damageAmplifier, duration, Effect, () => {
            Destroy(Effect);
        }));
    }
}
