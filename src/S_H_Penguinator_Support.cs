/*
 * A support shot that climbs, then after 0.4 seconds turns toward a target unit and flies at it.
 * On touching any opponent unit it spawns actualShot, initializes each damage child in it, then
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_H_Penguinator_Support : S_UnitBullet {
	public BulletInfo bulletInfo;
	public GameObject actualShot;

	public override void OnTriggerEnter2D(Collider2D other) {
		S_TowerObject unit = other.GetComponent<S_TowerObject>();
		// Only units of a different tower trigger it, so it passes through its own side.
		if (unit != null && unit.towerId != towerId) {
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

	public void SpawnBullet()
	{
		GameObject cloneSpawn = (GameObject)Instantiate (actualShot, transform.position, Quaternion.identity);
		// Multiplying by this shot's scale carries its horizontal mirroring over to the spawned
		// effect.
		cloneSpawn.transform.localScale = Vector3.Scale(cloneSpawn.transform.localScale, transform.localScale);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Wombat_Impact);
		}

		// Children are found by name, so actualShot's children must be named Damage_0 to
		// Damage_{n-1}; with 3 children, Damage_0, Damage_1 and Damage_2.
		for (int i = 0, n = cloneSpawn.transform.childCount; i < n; i++) {
			cloneSpawn.transform.FindChild ("Damage_" + i).GetComponent<S_UnitBullet>().InitializeBullet (controllerTower, shotDamage, bulletInfo, type);
			// The collider is switched on only after the child has its owner and damage.
			cloneSpawn.transform.FindChild ("Damage_" + i).GetComponent<BoxCollider2D> ().enabled = true;
		}
	}
		
	protected override void OnHitUnit (S_Unit unit)
	{
		SpawnBullet ();
		Destroy (gameObject);
	}

	public IEnumerator Movement (S_H_Penguinator_Support Support, S_Unit Target, Vector3 attackDirection, float SupportProjectileSpeed)
	{
		Vector3 directionAngle = new Vector3 (0, 0, attackDirection.x);
		// Velocity is taken from transform.up before the next line rotates the shot, so with the
		// identity spawn rotation it first climbs straight up.
		Support.GetComponent<Rigidbody2D>().velocity = Support.transform.up * SupportProjectileSpeed;
		Support.transform.localRotation = Quaternion.AngleAxis (90, directionAngle);
		yield return new WaitForSeconds (0.4f);
		// If the target is gone after the wait, the shot keeps its upward velocity until it decays
		// or hits something else.
		if (Target != null) {
			Vector3 dir = Target.transform.position - Support.transform.position;
			// The facing multiplies dir.x so the angle matches the mirrored sprite, as in the
			// barrage bullets.
			float angle = Mathf.Atan2 (dir.y, dir.x * attackDirection.x) * Mathf.Rad2Deg;
			dir.Normalize ();
			angle = Mathf.Atan2 (dir.y, dir.x * attackDirection.x) * Mathf.Rad2Deg;
			Support.GetComponent<Rigidbody2D> ().velocity = dir * SupportProjectileSpeed;
			Support.transform.rotation = Quaternion.AngleAxis (angle, directionAngle);
		}
	}
}
