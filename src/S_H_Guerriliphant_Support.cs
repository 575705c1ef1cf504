/*
 * Support projectile that passes through enemies. It deals shotDamage as a critical hit and stuns
 * each enemy unit it touches for StunDuration seconds, and it ignores bats, batteries, bullets and
 * same-tower objects.
 */
using UnityEngine;

public class S_H_Guerriliphant_Support : S_UnitBullet {
	public float StunDuration;

	override public void OnTriggerEnter2D (Collider2D other) {
		var instance = other.GetComponent<S_TowerObject>();

		if (instance != null && instance.towerId != towerId){
			switch (instance.towerObjectType){
			case TowerObjectType.UNIT:
				this.OnHitUnit((S_Unit) instance);
				break;

			case TowerObjectType.BAT:
				//No Effect
				break;
			case TowerObjectType.BATTERY:
				//No Effect
				break;
			case TowerObjectType.BULLET:
				//No Effect
				break;
			}
		}
	}

	override protected void OnHitUnit(S_Unit unit) {
		//Deal damage
		unit.TakeDamage(shotDamage,true);
		unit.StunUnit(true,StunDuration);
	}
}
