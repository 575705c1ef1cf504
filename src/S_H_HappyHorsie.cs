/*
 * A hero unit whose attacks also heal its own side. Shoot starts the animation, takes the first
 * queued bullet into currentBulletInfo and clears shootReady. ShootBullet then acts on a shotId: 0
 * fires a bullet and follows it with a small heal, 1 is a silent-free attack heal, 2 is a taller
 * support heal. Each heal path first writes healAmount, which HealHP and SupportHealHP read.
 * OnShootEnd restores readiness and can chain straight into another Shoot.
 */
using UnityEngine;

public class S_H_HappyHorsie : S_Unit
{
	[Header("Shot Settings")]
	public float projectileSpeed;

	[Header("Attack Special Settings")]
	public Vector3 attackSpecialBulletOffset;

	[Header("Prefabs")]
	public GameObject bulletPrefab;
	public GameObject HealPrefab;

	[Header("Audios")]
	public AudioClip sfxNormalShot;

	[Header("Heal Setting")]
	public double attackHealMultiple;
	public double supportHealMultiple;


	/// <summary>
	/// Shared between ShootBullet and the two heal methods; it must be set before either heal
	/// method runs.
	/// </summary>
	double healAmount;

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

		currentBulletInfo = FetchFirstBullet (true);

		shootReady = false;
	}

	public override void ActivateAttackSpecial()
	{
		anim.Play("AttackSpecial");
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Horsie_Skill_Offense);
		}
	}

	public override void ActivateSupportSpecial()
	{
		anim.Play("SupportSpecial");
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Horsie_Skill_Support);
		}
	}

	public void ShootBullet(int shotId)
	{
		if (shotId == 0) {
			PreShootInit (currentBulletInfo);

			S_UnitBullet shot = Instantiate (bulletPrefab, transShotSpawn.position, Quaternion.identity).GetComponent<S_UnitBullet> ();
			// attackDirection.x is the facing, so a value of -1 mirrors the bullet sprite.
			shot.transform.localScale = Vector3.Scale (bulletPrefab.transform.localScale, new Vector3 (attackDirection.x, 1, 1));
			shot.GetComponent<Rigidbody2D> ().velocity = attackDirection * projectileSpeed;
			// With no bullet info the shot is not initialized and healAmount keeps whatever value
			// the previous call left.
			if (currentBulletInfo != null) {
				shot.InitializeBullet (controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
				// Example: _damage 10 and a returned factor of 2 give a heal of 10 * 2 * 0.5 = 10.
				healAmount = _damage * G_FormulaOne.GetBulletFinalDamage (currentBulletInfo.chargeCount) * 0.5;
			}
			// The normal shot's heal passes false, so no heal sound plays on top of the shoot
			// sound.
			HealHP (false);
			shot.StartCoroutine (shot.BulletDecay (5f));
			if (Locator.AudioManager != null) {
				Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Horsie_Shoot);
			}
		} else if (shotId == 1) {
			healAmount = _damage * attackHealMultiple;
			HealHP (true);
		} else if (shotId == 2) {
			healAmount = _damage * supportHealMultiple;
			SupportHealHP();
		}
		// Cleared for every shotId, so the next Shoot must fetch a fresh bullet.
		currentBulletInfo = null;
	}

	public override void OnShootEnd(int shotId)
	{
		
		shootReady = true;
		doingSpecial = false;

		// The cooldown is refreshed before CanShoot is read, so the chained Shoot sees the new
		// state.
		UpdateShotCooldown ();
		if (CanShoot)
			Shoot ();
	}

	public void HealHP(bool playSound)
	{
		// Mathf.Pow(-1, towerId+1) gives -1 for towerId 0 and +1 for towerId 1, placing the heal
		// one unit to that side of the spawn point.
		S_UnitBullet healShot = Instantiate (HealPrefab, new Vector3 (transShotSpawn.position.x + Mathf.Pow (-1, towerId+1), transShotSpawn.position.y, transShotSpawn.position.z) , Quaternion.identity).GetComponent<S_UnitBullet> ();
		// Doubles only the width of the heal effect.
		healShot.transform.localScale = Vector3.Scale (HealPrefab.transform.localScale, new Vector3 (2, 1, 1));
		healShot.InitializeSpecialBullet (controllerTower, healAmount, BulletType.SPECIAL);
		if (playSound && Locator.AudioManager != null)
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Heal);
		}
		// The heal object lives for 0.2 seconds, so it only acts on what it overlaps right away.
		healShot.StartCoroutine (healShot.BulletDecay (0.2f));
	}

	public void SupportHealHP()
	{
		S_UnitBullet healShot = Instantiate (HealPrefab, new Vector3 (transShotSpawn.position.x + Mathf.Pow (-1, towerId+1), transShotSpawn.position.y, transShotSpawn.position.z) , Quaternion.identity).GetComponent<S_UnitBullet> ();
		// Same as HealHP but twice as wide and four times as tall, so it covers more of the own
		// side, and it always plays the heal sound.
		healShot.transform.localScale = Vector3.Scale (HealPrefab.transform.localScale, new Vector3 (2, 4, 1));
		healShot.InitializeSpecialBullet (controllerTower, healAmount, BulletType.SPECIAL);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Heal);
		}
		healShot.StartCoroutine (healShot.BulletDecay (0.2f));
	}
}
