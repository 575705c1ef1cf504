using UnityEngine;

public class S_H_LazyLarvae : S_Unit
{
	[Header("Shot Settings")]
	public float projectileSpeed;

	[Header("Attack Special Settings")]
	public double attackSpecialDamageMultiplier;
	public Vector3 attackSpecialBulletOffset;

	[Header("Support Special Settings")]
	public float supportSpecialDamageMultiplier;
	public float supportSpecialStunDuration;
	public float pullYDistance;
	public float pullSpeed;
	public float dropSpeed;

	[Header("Prefabs")]
	public GameObject bulletPrefab;
	public GameObject supportSpecialWebPrefab;

	void Update()
	{
		// Debug keys that fire, support and attack specials directly from the keyboard.
#if UNITY_EDITOR
		if (Input.GetKeyDown(KeyCode.O))
		{
			AddBullet (new BulletInfo (1), true);
			Shoot ();
		}

		if (Input.GetKeyDown(KeyCode.P))
		{
			ActivateSupportSpecial ();
		}

		if (Input.GetKeyDown(KeyCode.J))
		{
			ActivateAttackSpecial ();
		}
#endif
	}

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
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Shoot);
		}
		currentBulletInfo = FetchFirstBullet (true);

		shootReady = false;
	}

	public override void ActivateAttackSpecial()
	{
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Skill_Offense);
		}
		anim.Play("AttackSpecial");
	}

	public override void ActivateSupportSpecial()
	{
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Transform);
		}		anim.Play("SupportSpecial");
	}

	public void ShootBullet(int shotId)
	{
		// attackDirection.x is the ±1 facing; scaling by it mirrors sprites and offsets to this
		// side.
		Vector3 scale = new Vector3(attackDirection.x, 1, 1);

		if (shotId == 0) {
			PreShootInit (currentBulletInfo);

			S_Shot_LazyLarvae_AttackSpecial_Bullet shot = Instantiate (bulletPrefab, transShotSpawn.position, Quaternion.identity).GetComponent<S_Shot_LazyLarvae_AttackSpecial_Bullet> ();
			// A normal shot dies on its first contact; the power shot passes through.
			shot.destroyOnContact = true;

			shot.transform.localScale = Vector3.Scale (shot.transform.localScale, scale);
			shot.GetComponent<Animator> ().SetTrigger ("Normal");
			shot.GetComponent<Rigidbody2D> ().velocity = attackDirection * projectileSpeed;
			shot.InitializeBullet (controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
			shot.StartCoroutine (shot.BulletDecay (5f));
		} else if (shotId == 1) {
			S_Shot_LazyLarvae_AttackSpecial_Bullet shot = Instantiate (bulletPrefab, transShotSpawn.position + Vector3.Scale (attackSpecialBulletOffset, scale) , Quaternion.identity)
				.GetComponent<S_Shot_LazyLarvae_AttackSpecial_Bullet> ();
			shot.destroyOnContact = false;

			shot.GetComponent<Animator> ().Play ("PowerShot");
			shot.transform.localScale = Vector3.Scale (shot.transform.localScale, scale);
			// The power shot starts still; Accelerate applies this velocity later.
			shot.targetVelocity = attackDirection * projectileSpeed;
			shot.InitializeSpecialBullet (controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
			shot.StartCoroutine (shot.BulletDecay (5f));
		} else if (shotId == 2) {
			S_Unit[] opponentUnits = controllerTower.GetOpponentTowerUnits ();

			S_Shot_LazyLarvae_SupportSpecial_Bullet shot = null;
			foreach (S_Unit unit in opponentUnits) {
				// Units that are already immune are skipped, so no unit gets a second web while
				// one is still lifting it.
				if (!unit.Immune) {
					// Immunity is cleared by the web after the drop.
					unit.SetUnitImmunity (true);
					unit.StunUnit (false, supportSpecialStunDuration);

					shot = Instantiate (supportSpecialWebPrefab, unit.transform.position, Quaternion.identity)
						.GetComponent<S_Shot_LazyLarvae_SupportSpecial_Bullet> ();

					shot.transform.localScale = Vector3.Scale (shot.transform.localScale, new Vector3 (
						attackDirection.x, 1, 1));

					shot.stunDuration = supportSpecialStunDuration;
					shot.pullYDistance = pullYDistance;
					shot.pullSpeed = pullSpeed;
					shot.dropSpeed = dropSpeed;
					shot.targetUnit = unit.transform;

					shot.InitializeSpecialBullet (controllerTower, _damage * supportSpecialDamageMultiplier, BulletType.SPECIAL);
				}
			}
		}

		// Cleared after every shotId, even when no normal bullet was consumed.
		currentBulletInfo = null;
	}

	public override void OnShootEnd(int shotId)
	{
		
		shootReady = true;
		doingSpecial = false;

		UpdateShotCooldown ();
		if (CanShoot)
			Shoot ();
	}
}
