/*
 * Ghost projectile that stops when it hits an enemy unit or battery, then spawns actualShot there
 * and plays the impact sound. Each Damage_i child is initialized through InitializeBullet with the
 * ghost's bulletInfo, so charge-based damage and the critical flag are computed for each child
 * from the ghost's base damage.
 */
using UnityEngine;

public class S_Shot_GhostBullet : S_UnitBullet {
	public BulletType bulletType;
	public BulletInfo bulletInfo;

	public GameObject actualShot;

	public void SpawnBullet(){
		GameObject inst = Instantiate(actualShot,transform.position,Quaternion.identity) as GameObject;

		if (Locator.AudioManager != null){
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Impact);
		}

		int childCount = inst.transform.childCount;
		for (int i = 0 ; i < childCount ; ++i){
			inst.transform.FindChild("Damage_"+i).GetComponent<S_UnitBullet>().InitializeBullet(this.controllerTower, this.shotDamage, this.bulletInfo,bulletType);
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
