/*
 * A bullet that reacts only to units of its own tower, passing them its damage negated and
 * spawning an impact effect at each unit's platform.
 */
using UnityEngine;

public class S_H_H_HappyHorsie : S_UnitBullet {
    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject unit = other.GetComponent<S_TowerObject>();
		if (unit != null && unit.towerId == towerId) {
			TowerObjectType type = unit.towerObjectType;
			switch (type) {
			case TowerObjectType.UNIT:
				{
					OnHitUnit ((S_Unit)unit);
					break;
				}
			}
		}
    }
        
    protected override void OnHitUnit(S_Unit unit)
	{
		// Example: shotDamage 40 reaches TakeDamage as -40.
		unit.TakeDamage(shotDamage * -1, false);

		Instantiate (impactPrefab, unit.unitPlatform.transform.position, Quaternion.identity);
	}
}
