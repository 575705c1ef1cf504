/*
 * A hero unit with three shot kinds chosen by shotId in ShootBullet. Shoot plays the animation and
 * sound, takes the first queued bullet and clears shootReady; shotId 0 then fires it straight
 * ahead. shotId 1 builds one target per opponent slot and hands the list to the
 * SpawnMultipleBullet coroutine, which fires one aimed special bullet per target with a pause
 * between them. shotId 2 calls Support, which launches a homing shot at one random opponent unit.
 * OnShootEnd restores readiness and may start the next Shoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_H_Penguinator : S_Unit
{
	[Header("Shot Settings")]
	public float projectileSpeed;
	public float powerShotProjectileSpeed;
	public float SupportProjectileSpeed;
	[Header("Attack Special Settings")]
	public double attackSpecialDamageMultiplier;
	public float barrageTimeInterval;

	[Header("Prefabs")]
	public GameObject bulletPrefab;
	public GameObject SupportPrefab;
	public GameObject attackSpecialBulletPrefab;

	[Header("Audios")]
	public AudioClip sfxNormalShot;

	public override void SpecificInitializeUnit ()
	{
	}
		
	public override void ActivateHero ()
	{
		shootReady = true;
	}

	public override void Shoot()
	{
		anim.SetTrigger("Shoot");
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Penguin_Shoot);
		}
		currentBulletInfo = FetchFirstBullet (true);

		shootReady = false;
	}

	public override void ActivateAttackSpecial()
	{
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Penguin_Transform);
		}
		anim.Play("AttackSpecial");
	}

	public override void ActivateSupportSpecial()
	{
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Penguin_Transform);
		}
		anim.Play("SupportSpecial");
	}

	public IEnumerator SpawnMultipleBullet (List<Vector3> targets, float shootInterval)
	{
		S_UnitBullet bullet = null;

		// Using the facing as the rotation axis flips the sense of the angle, so a facing of -1
		// rotates the sprite the other way.
		Vector3 directionAngle = new Vector3 (0, 0, attackDirection.x);
		Vector3 directionScale = new Vector3 (attackDirection.x, 1, 1);

		while (targets.Count > 0) {
			Vector3 dir = targets [0] - transShotSpawn.position;
			// Multiplying dir.x by the facing measures the angle from the forward direction;
			// facing -1 with a target at (-5,0) relative gives atan2(0,5) = 0 degrees.
			float angle = Mathf.Atan2 (dir.y, dir.x * attackDirection.x) * Mathf.Rad2Deg;

			// Normalized only after the angle is taken, so the speed comes from
			// powerShotProjectileSpeed alone and not from the target distance.
			dir.Normalize ();

			bullet = Instantiate (attackSpecialBulletPrefab, transShotSpawn.position, Quaternion.AngleAxis (angle, directionAngle)).GetComponent<S_UnitBullet> ();
			bullet.transform.localScale = Vector3.Scale (bullet.transform.localScale, directionScale);
			bullet.GetComponent<Rigidbody2D> ().velocity = dir * powerShotProjectileSpeed;
			bullet.InitializeSpecialBullet (controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
			bullet.StartCoroutine (bullet.BulletDecay (5f));

			// The list passed in is emptied as bullets are fired, so a caller must not reuse it.
			targets.RemoveAt (0);
			// The shoot sound plays after each pause, so it follows each bullet, including the
			// last one.
			yield return new WaitForSeconds (shootInterval);
			if (Locator.AudioManager != null) 
			{
				Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Penguin_Shoot);
			}
		}
	}

	public void ShootBullet(int shotId)
	{
		if (shotId == 0) {
			PreShootInit (currentBulletInfo);

			S_UnitBullet shot = Instantiate (bulletPrefab, transShotSpawn.position, Quaternion.identity).GetComponent<S_UnitBullet> ();
			shot.transform.localScale = Vector3.Scale (bulletPrefab.transform.localScale, new Vector3 (attackDirection.x, 1, 1));
			shot.GetComponent<Rigidbody2D> ().velocity = attackDirection * projectileSpeed;
			shot.InitializeBullet (controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
			shot.StartCoroutine (shot.BulletDecay (5f));
		} else if (shotId == 1) {
			List<Vector3> targets = new List<Vector3> ();

			S_BattlePlatform[] opponentPlatforms = controllerTower.GetOpponentTowerPlatforms ();
            S_BattleBattery[] opponentBatteries = controllerTower.GetOpponentTowerBatteries();
			// Indexes platforms and batteries with the same i, so opponentPlatforms must hold at
			// least as many entries as opponentBatteries and both must be in slot order.
			for (int i = 0; i < opponentBatteries.Length; i++) {
				// A slot with a unit targets the unit; an empty slot targets its battery, and is
				// skipped if the battery is inactive.
				if (!opponentPlatforms[i].UnitExists)
                {
					// Example: slots holding a unit, an empty slot with an active battery and an
					// empty slot with an inactive battery give two targets.
					if (!opponentBatteries[i].BatteryActive)
						continue;

                    targets.Add(opponentBatteries[i].transform.position);
                }
                else
				{
					targets.Add(opponentPlatforms[i].Unit.transform.position);
				}
			}

			// An empty list makes the coroutine end at once with no bullets.
			StartCoroutine (SpawnMultipleBullet (targets, barrageTimeInterval));
		} else if (shotId == 2) {
			Support ();
		}
	}

	public override void OnShootEnd(int shotId)
	{
		
		shootReady = true;
		doingSpecial = false;

		UpdateShotCooldown ();
		if (CanShoot)
			Shoot ();
	}

	public void Support()
	{
		S_Unit[] opponentUnits = controllerTower.GetOpponentTowerUnits ();
		// With no opponent units, nothing is spawned.
		if (opponentUnits.Length > 0) {
			// The int overload of Random.Range excludes the upper bound, so the index runs from 0
			// to Length-1.
			S_Unit targetUnit = opponentUnits [Random.Range (0, opponentUnits.Length)];

			S_H_Penguinator_Support SupportShot = Instantiate (SupportPrefab, transform.position, Quaternion.identity)
			.GetComponent<S_H_Penguinator_Support> ();
			// This bullet info is what the shot later hands to every damage child it spawns on
			// impact.
			SupportShot.bulletInfo = new BulletInfo (3);
			SupportShot.InitializeSpecialBullet (controllerTower, _damage, BulletType.SPECIAL);
			// The coroutines run on the shot itself, so they stop when the shot is destroyed
			// rather than with this unit.
			SupportShot.StartCoroutine (SupportShot.Movement (SupportShot, targetUnit, attackDirection, SupportProjectileSpeed));
			// The long lifetime gives the shot time to rise, turn and reach its target.
			SupportShot.StartCoroutine (SupportShot.BulletDecay (32.8f));
		}
	}
}
