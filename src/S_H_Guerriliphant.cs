/*
 * Guerriliphant hero whose projectiles are created from animation events. Shoot and the two
 * Activate special methods only start animations, and ShootBullet then creates projectiles for
 * shot id 0 (normal), 1 (attack special) or 2 (support special). The attack special scales the
 * damage the hero takes for a set time and fires three special ghosts from upper, middle and lower
 * spawn points. The support special throws a projectile that damages and stuns enemy units.
 * OnShootEnd re-arms shooting and fires again at once while CanShoot holds.
 */
using UnityEngine;

public class S_H_Guerriliphant : S_Unit {

	/// <summary>
	/// Most recent normal ghost. Specials and stuns destroy it only while its Animator is still
	/// disabled.
	/// </summary>
	private GameObject _currentGhostInstance;

	[Header("Shot Settings")]
	public float projectileSpeed;
	[Header("Attack Special Settings")]
	public float attackSpecialDamageMultiplier;
	/// <summary>
	/// Factor handed to DamageTakenSM during the attack special, which lasts
	/// attackSpecialTankDuration seconds.
	/// </summary>
	public float attackSpecialTankMultiplier;
	public float attackSpecialTankDuration;
	public Transform attackSpecialUpPos, attackSpecialDownPos;
	[Header("Support Special Settings")]
	public float supportSpecialMultiplier;
	public float supportSpecialStunDuration;
	public float supportSpecialProjectileSpeed;

	[Header("Prefabs")]
	public GameObject bulletPrefab;
	public GameObject SpecialAttackPrefab, SpecialAttackEffectPrefab;
	public GameObject SupportPrefab;


	/*INITIALIZE*/
	override public void SpecificInitializeUnit(){

	}
	/*END INITIALIZE*/
	
	/*DEPLOY*/
	override public void ActivateHero(){
		shootReady = true;
	}
	/*END DEPLOY*/
	
	/*SHOOT*/
	override public void Shoot(){
		anim.SetTrigger("Shoot");
		// Stored until the Shoot animation calls ShootBullet with id 0. shootReady stays false
		// until OnShootEnd re-arms it.
		currentBulletInfo = FetchFirstBullet(true);
		shootReady = false;
	}
	/*END SHOOT*/
	
	/*SPECIAL*/
	override public void ActivateAttackSpecial(){
		RemoveCurrentGhostInstance();

		anim.Play("AttackSpecial");
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Elephant_Skill_Attack);
        }
	}
	/// <summary>
	/// Removes a pending normal ghost before the support animation starts, just as the attack
	/// special does.
	/// </summary>
	override public void ActivateSupportSpecial(){
		RemoveCurrentGhostInstance();
		
		anim.Play("SupportSpecial");
	}

    /// <summary>
    /// Animation event hooks that play sound only when an AudioManager is registered with the
    /// Locator.
    /// </summary>
    public void SupportTransformSFX()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Elephant_Support_Transform);
        }
    }
    public void SupportShoutSFX()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Elephant_Support_Shout);
        }
    }

	/*END SPECIAL*/

	/*ANIMATION EVENT*/
	//Shoot Event
	public void ShootBullet(int shotId){
		// Mirrors spawned objects horizontally to match attackDirection.x; with a direction of
		// (-1,0), the x scale is negated.
		Vector3 scale = new Vector3(this.attackDirection.x,1,1);

		if (shotId == 0){
			PreShootInit(this.currentBulletInfo);
			S_Shot_GhostBullet_Guerriliphant inst = (Instantiate(this.bulletPrefab,this.transShotSpawn.position, Quaternion.identity) as GameObject).GetComponent<S_Shot_GhostBullet_Guerriliphant>();
			_currentGhostInstance = inst.gameObject;

			inst.transform.localScale = Vector3.Scale(inst.transform.localScale, scale);
			inst.bulletInfo = this.currentBulletInfo;
			inst.GetComponent<Rigidbody2D>().velocity = this.attackDirection * this.projectileSpeed;
			// The ghost carries the base damage; the shot it spawns applies the charges once.
			inst.InitializeSpecialBullet(this.controllerTower,this._damage, BulletType.NORMAL);
			inst.StartCoroutine(inst.BulletDecay(5.0f));
		}
		else if (shotId == 1){
			this.OnStartSpecial();

			//Position
			Vector3 pos = transform.parent.position;
			Vector3 pos2 = new Vector3(this.unitPlatform.transform.position.x,this.unitPlatform.transform.position.y+0.5f,this.unitPlatform.transform.position.z);

			//Effect
			GameObject specialInstance = Instantiate(SpecialAttackEffectPrefab,unitPlatform.transform.position,Quaternion.identity) as GameObject;
            // Damage taken is scaled by attackSpecialTankMultiplier for attackSpecialTankDuration
            // seconds; the effect object is destroyed when the modifier ends.
            AddStatsModifier(
                new DamageTakenSM(
                    this.attackSpecialTankMultiplier,
                    this.attackSpecialTankDuration,
                    specialInstance, () => { Destroy(specialInstance);}
                )
            );
			// The aura effect is flipped to face attackDirection, as the bullets are.
			specialInstance.transform.localScale = Vector3.Scale(specialInstance.transform.localScale, scale);

			//B-0
			S_Shot_GhostBullet_Guerriliphant inst = null;
			// The three special ghosts share speed, type and multiplied damage and differ only in
			// spawn point: attackSpecialUpPos, transShotSpawn and attackSpecialDownPos. With
			// _damage 100 and attackSpecialDamageMultiplier 1.5, each carries 150.
			inst = (Instantiate(this.bulletPrefab,this.attackSpecialUpPos.position, Quaternion.identity) as GameObject).GetComponent<S_Shot_GhostBullet_Guerriliphant>();
			inst.transform.localScale = Vector3.Scale(inst.transform.localScale, scale);
			inst.GetComponent<Rigidbody2D>().velocity = this.attackDirection * this.projectileSpeed;
			inst.InitializeSpecialBullet(this.controllerTower,this._damage * this.attackSpecialDamageMultiplier, BulletType.SPECIAL);
			inst.StartCoroutine(inst.BulletDecay(5.0f));

			//B-1
			inst = (Instantiate(this.bulletPrefab,this.transShotSpawn.position, Quaternion.identity) as GameObject).GetComponent<S_Shot_GhostBullet_Guerriliphant>();
			inst.transform.localScale = Vector3.Scale(inst.transform.localScale, scale);
			inst.GetComponent<Rigidbody2D>().velocity = this.attackDirection * this.projectileSpeed;
			inst.InitializeSpecialBullet(this.controllerTower,this._damage * this.attackSpecialDamageMultiplier, BulletType.SPECIAL);
			inst.StartCoroutine(inst.BulletDecay(5.0f));

			//B-2
			inst = (Instantiate(this.bulletPrefab,this.attackSpecialDownPos.position, Quaternion.identity) as GameObject).GetComponent<S_Shot_GhostBullet_Guerriliphant>();
			inst.transform.localScale = Vector3.Scale(inst.transform.localScale, scale);
			inst.GetComponent<Rigidbody2D>().velocity = this.attackDirection * this.projectileSpeed;
			inst.InitializeSpecialBullet(this.controllerTower,this._damage * this.attackSpecialDamageMultiplier, BulletType.SPECIAL);
			inst.StartCoroutine(inst.BulletDecay(5.0f));
		}
		else if (shotId == 2){
			Vector3 pos = transform.parent.parent.parent.position;

			S_H_Guerriliphant_Support inst = (Instantiate(this.SupportPrefab, this.transShotSpawn.position, Quaternion.identity) as GameObject).GetComponent<S_H_Guerriliphant_Support>();

			// Support damage is _damage times supportSpecialMultiplier. StunDuration is set
			// separately because InitializeSpecialBullet does not carry it.
			inst.InitializeSpecialBullet(this.controllerTower,this._damage * this.supportSpecialMultiplier, BulletType.SPECIAL);
			inst.StunDuration = this.supportSpecialStunDuration;

			inst.transform.localScale = Vector3.Scale(inst.transform.localScale, new Vector3(this.attackDirection.x,1,1));

			inst.GetComponent<Rigidbody2D>().velocity = this.attackDirection * this.supportSpecialProjectileSpeed;
			// The support projectile is not destroyed when it hits units, so this five-second
			// decay is what removes it.
			inst.StartCoroutine(inst.BulletDecay(5.0f));
		}
	}
	//Shoot End Event
	override public void OnShootEnd(int shotId){
		// Re-arms shooting and refreshes the cooldown before deciding whether to chain the next
		// shot.
		shootReady = true;
		UpdateShotCooldown();

		// Shot ids 1 and 2 end the special state; id 0 leaves it unchanged.
		if (shotId != 0)
			doingSpecial = false;

		if (CanShoot)
			Shoot();
	}
	/*END ANIMATION EVENT*/

	/*DEATH*/
	private void RemoveCurrentGhostInstance(){
		// Runs from both Activate special methods and OnUnitStunned. A ghost that was never set,
		// or has already been destroyed, compares equal to null under Unity's equality and is
		// skipped.
		if (_currentGhostInstance != null){
			if (!_currentGhostInstance.GetComponent<Animator>().enabled){
				Destroy(_currentGhostInstance.gameObject);
			}
		}
	}

	public override void OnUnitStunned(){
		RemoveCurrentGhostInstance();
	}

	/*END DEATH*/

	public void OnStartShoot(){
		if (Locator.AudioManager != null){
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Elephant_Shoot1);
		}
	}
	public void OnStartSpecial(){
		if (Locator.AudioManager != null){
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Elephant_Skillshoot);
		}
	}
}
