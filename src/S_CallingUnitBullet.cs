/*
 * Projectile fired by a calling unit. On a 2D trigger contact it reads the other object's
 * S_TowerObject tag, casts it to the matching class and forwards it to a virtual hit handler.
 * InitializeBullet must run after spawning so that towerId and controllerTower belong to the
 * firing tower. Units and batteries take damage scaled by their own maximum health rather than
 * shotDamage, and the bullet then destroys itself; the other handlers are empty hooks for
 * subclasses.
 */
using System.Collections;
using UnityEngine;

public class S_CallingUnitBullet : S_TowerObject {
	[SerializeField] protected double shotDamage;
	[HideInInspector] public BulletType type;
	/// <summary>
	/// Fraction of the hit unit's MaxHealth dealt per hit; with the default 0.25, a unit with 400
	/// max health takes 100.
	/// </summary>
	[SerializeField] private float _unitPercentDmg = 0.25f;
	/// <summary>
	/// Fraction of the battery's BatteryMaxHealth dealt per hit; for example, 0.05 of 2000 is 100.
	/// </summary>
	[SerializeField] private float _towerPecentDmg = 0.05f;

	protected virtual void Awake(){
		towerObjectType = TowerObjectType.CALLING_UNIT_BULLET;
	}

	virtual public void OnTriggerEnter2D (Collider2D other) {
		var instance = other.GetComponent<S_TowerObject>();

		// Each cast relies on towerObjectType matching the object's actual class. Tags with no
		// case, such as BAT, are ignored, and the side check is left to each handler.
		if (instance != null){
			switch (instance.towerObjectType){
			case TowerObjectType.UNIT:
				this.OnHitUnit((S_Unit) instance);
				break;
			case TowerObjectType.BATTERY:
				this.OnHitBattery((S_BattleBattery) instance);
				break;
			case TowerObjectType.BULLET:
				this.OnHitBullet((S_UnitBullet) instance);
				break;
			case TowerObjectType.CALLING_UNIT:
				this.OnHitCallingUnit((S_CallingUnit) instance);
				break;
			case TowerObjectType.CALLING_UNIT_BULLET:
				this.OnHitCallingBullet((S_CallingUnitBullet) instance);
				break;
			case TowerObjectType.TILE:
				this.OnHitTile((S_Tile_TowerObject) instance);
				break;
			}
		}
	}

	virtual public void InitializeBullet(C_Tower controllerTower, double shotDamage, BulletType type){
		this.towerId = controllerTower.towerId;
		this.controllerTower = controllerTower;
		this.type = type;
		this.shotDamage = shotDamage;
	}
	virtual public IEnumerator BulletDecay(float lifetime){
		yield return new WaitForSeconds(lifetime);

		//Destroy bullet if not exists already
		if (this != null){
			Destroy(this.gameObject);
		}
		
	}
	virtual protected void OnHitBattery(S_BattleBattery battery){
		if (towerId != battery.towerId){
			battery.TakeDamage(_towerPecentDmg * battery.BatteryMaxHealth, false);

			Destroy(this.gameObject);
			Destroy(this);
		}
	}
	virtual protected void OnHitBullet (S_UnitBullet bullet){
	}
	virtual protected void OnHitUnit(S_Unit unit) {
		//Check if unit is enemy
		if (towerId != unit.towerId){
			//Deal damage
			unit.TakeDamage(_unitPercentDmg * unit.MaxHealth, false);

			//Destroy gameobject
			Destroy(this.gameObject);
			Destroy(this);
		}
	}
	virtual protected void OnHitCallingBullet(S_CallingUnitBullet bullet){}
	virtual protected void OnHitCallingUnit(S_CallingUnit unit){}
	virtual protected void OnHitTile(S_Tile_TowerObject tile){}
}
