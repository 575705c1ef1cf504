/*
 * A bullet that, on striking a unit or battery, stops, switches on its animator and spawns
 * actualShot at its own position with its own mirroring. Whether bulletInfo is set picks both the
 * animation state and whether the spawned bullet is initialized as normal or special.
 */
using UnityEngine;

public class S_Shot_GhostBullet_Guerriliphant : S_UnitBullet {

    public BulletType bulletType;

    public BulletInfo bulletInfo;

	public GameObject actualShot;

	public void SpawnBullet()
	{
		GameObject cloneSpawn = (GameObject)Instantiate (actualShot, transform.position, Quaternion.identity);
		// Copies this bullet's scale, including a negative x, so the spawned shot faces the same
		// way.
		cloneSpawn.transform.localScale = Vector3.Scale(cloneSpawn.transform.localScale, transform.localScale);
		// A set bulletInfo means a normal bullet; without it, only damage and bulletType are
		// passed as a special bullet.
		if (bulletInfo != null) {
			cloneSpawn.transform.GetComponent<S_UnitBullet> ().InitializeBullet (controllerTower, shotDamage, bulletInfo, bulletType);
		}
		else
			cloneSpawn.transform.GetComponent<S_UnitBullet> ().InitializeSpecialBullet (controllerTower, shotDamage, bulletType);
		// The spawned object's collider is turned on only once its owner and damage are set.
		cloneSpawn.transform.GetComponent<BoxCollider2D> ().enabled = true;
	}
		
	protected override void OnHitUnit (S_Unit unit)
	{
		// The animator is enabled only on impact, so the ReadySpawn states play only after a hit.
		GetComponent<Animator>().enabled = true;
		if (bulletInfo != null)
			GetComponent<Animator> ().Play ("ReadySpawn");
		else
			GetComponent<Animator> ().Play ("ReadySpawn_Special");
		// Stop the bullet
		GetComponent<Rigidbody2D> ().velocity = Vector3.zero;

		// Spawns on every unit hit; this bullet is not destroyed here.
		SpawnBullet ();
	}

	protected override void OnHitBattery (S_BattleBattery battery)
	{
    	GetComponent<Animator>().enabled = true;
		if (bulletInfo != null)
			GetComponent<Animator> ().Play ("ReadySpawn");
		else
			GetComponent<Animator> ().Play ("ReadySpawn_Special");

		// Stop the bullet
		GetComponent<Rigidbody2D> ().velocity = Vector3.zero;

		// Same sequence as a unit hit, so batteries get the same spawned shot.
		SpawnBullet ();
	}
}
