/*
 * Combat Wombat hero whose attacks are driven by animation events. Shoot and the two Activate
 * special methods only start animations or sounds; the animation later calls ShootBullet with a
 * shot id that selects the normal ghost shot, the offensive special or the support wall.
 * OnShootEnd, also an animation event, re-arms shooting and chains straight into the next Shoot
 * while CanShoot holds. The last normal ghost is remembered so that a stun or the attack special
 * can cancel it before it starts its spawn animation.
 */
using UnityEngine;

public class S_H_CombatWombat : S_Unit {
	/// <summary>
	/// Latest normal-shot ghost. It is destroyed only while its Animator is still disabled, which
	/// is before it has hit something and begun its ReadySpawn animation.
	/// </summary>
	private GameObject _currentGhostInstance;

	[Header("Shot Settings")]
	public float projectileSpeed;
	public float SupportDuration;
	[Header("Attack Special Settings")]
	public double attackSpecialDamageMultiplier;
	public GameObject attackSpecialBulletPrefab;
    public GameObject SupportPrefab;

	[Header("Prefabs")]
	public GameObject bulletPrefab;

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
		RemoveCurrentGhostInstance();

		anim.SetTrigger("Shoot");
		// The bullet info is fetched now and consumed by ShootBullet when the animation event
		// fires. shootReady stays false until OnShootEnd.
		currentBulletInfo = FetchFirstBullet(true);
		shootReady = false;
	}
	/*END SHOOT*/
	
	/*SPECIAL*/
	override public void ActivateAttackSpecial(){
		RemoveCurrentGhostInstance();

		anim.Play("AttackSpecial");
        if (Locator.AudioManager!=null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Voice);
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Offense_Target);
        }
	}
    override public void ActivateSupportSpecial()
    {
        anim.Play("SupportSpecial");

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Voice);
        }
    }
	/*END SPECIAL*/

	/*ANIMATION EVENT*/
	//Shoot Event
	public void ShootBullet(int shotId){
		if (shotId == 0){
			PreShootInit(currentBulletInfo);
			S_Shot_GhostBullet_CW inst = (Instantiate(bulletPrefab,transShotSpawn.position, Quaternion.identity) as GameObject).GetComponent<S_Shot_GhostBullet_CW>();
			_currentGhostInstance = inst.gameObject;

			inst.transform.localScale = Vector3.Scale(inst.transform.localScale, new Vector3(attackDirection.x,1,1));
			inst.bulletInfo = currentBulletInfo;
			inst.bulletType = BulletType.NORMAL;
			inst.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
			// The ghost carries the base damage; its damage children apply the charges once.
			inst.InitializeSpecialBullet(this.controllerTower,this._damage, BulletType.NORMAL);
			inst.StartCoroutine(inst.BulletDecay(5.0f));
           
		}
		else if (shotId == 1){
			// The special bullet is spawned directly on the opponent battery's position, so it
			// does not travel. If no battery is returned, nothing is spawned.
			S_BattleBattery opponentBattery = controllerTower.GetOpponentTowerBattery(2);
			if (opponentBattery != null){
				S_UnitBullet bullet =
					(Instantiate(attackSpecialBulletPrefab,opponentBattery.transform.position,Quaternion.identity) as GameObject).GetComponent<S_UnitBullet>();
				bullet.InitializeSpecialBullet(this.controllerTower,this._damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
			}

		}
        else if (shotId == 2)
        {
            Vector3 pos = controllerTower.wallSpawnPoint.position;
            S_UnitBullet bullet = (Instantiate(SupportPrefab, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity) as GameObject).GetComponent<S_UnitBullet>();
            // For tower 1, the wall is rotated 180 degrees about x and z, which mirrors it.
            if (towerId == 1)
                bullet.transform.rotation = Quaternion.Euler(-180, 0, -180);
            bullet.InitializeSpecialBullet(this.controllerTower,this._damage,BulletType.SPECIAL);
            bullet.StartCoroutine(bullet.BulletDecay(SupportDuration));
        }

        // Cleared after every shot id so that a later event does not reuse stale info.
        currentBulletInfo = null;
    }
	//Shoot End Event
	override public void OnShootEnd(int shotId){
		shootReady = true;
		UpdateShotCooldown();

		// Only special shots (ids 1 and 2) end the special state; a normal shot leaves
		// doingSpecial as it is.
		if (shotId != 0)
			doingSpecial = false;

		if (CanShoot)
			Shoot();
	}
	/*END ANIMATION EVENT*/

	/*DEATH*/
	private void RemoveCurrentGhostInstance(){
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
}
