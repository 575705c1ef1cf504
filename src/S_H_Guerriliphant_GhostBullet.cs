/*
 * Ghost projectile that stops when it hits an enemy unit or battery and spawns actualShot at its
 * position. Each Damage_i child is armed as a special bullet carrying the ghost's damage and type.
 */
using UnityEngine;

public class S_H_Guerriliphant_GhostBullet : S_UnitBullet {
	public BulletType bulletType;
	public BulletInfo bulletInfo;

	public GameObject actualShot;

	public void SpawnBullet(){
		GameObject inst = Instantiate(actualShot,transform.position,Quaternion.identity) as GameObject;

		int childCount = inst.transform.childCount;
		// Children must be named Damage_0 upward, one name per child; a missing name makes
		// FindChild return null.
		for (int i = 0 ; i < childCount ; ++i){
			inst.transform.FindChild("Damage_"+i).GetComponent<S_UnitBullet>().InitializeSpecialBullet(this.controllerTower, this.shotDamage, this.bulletType);
			inst.transform.FindChild("Damage_"+i).GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	override protected void OnHitUnit(S_Unit unit){
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		SpawnBullet();
	}
	override protected void OnHitBattery(S_BattleBattery battery){
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		SpawnBullet();
	}
}
