/*
 * Psychic hero unit. Shoot starts the animation, stores the fetched bullet info and plays a shot
 * sound. ShootBullet with id 0 fires a bullet that decays after 10 seconds. Id 1 spawns the
 * channeling special beside the platform, where it stays still until BulletMovement launches it.
 * Id 2 spawns the support object, which applies a damage-taken modifier to allies, along with a
 * separate eye effect. OnShootEnd restores shooting, ends any special and chains another Shoot if
 * CanShoot allows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_H_PsychicCat : S_Unit {
    [Header("Shot Settings")]
    public float projectileSpeed;

    [Header("Attack Special Settings")]
    public double attackSpecialDamageMultiplier;
    public float attackSpecialProjectileSpeed;
    public float attackSpecialReadyTime;

    [Header("Support Special Settings")]
    public double supportSpecialDamageReduce;
    public float supportSpecialDuration;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject SpecialPrefab;
    public GameObject SupportPrefab;
    public GameObject BigEyePrefab;

    [Header("Audios")]
    public AudioClip sfxNormalShot;

    public override void SpecificInitializeUnit() { }

    public override void ActivateHero() { shootReady = true; }

    public override void Shoot () 
	{
        anim.SetTrigger("Shoot");
        currentBulletInfo = FetchFirstBullet(true);
        shootReady = false;

        if (Locator.AudioManager != null) {
           Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Cat_Shoot);
        }
    }

    public override void ActivateAttackSpecial () {
        anim.Play("AttackSpecial");

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PsychicCat_CastSkill);
        }
    }

	public override void ActivateSupportSpecial () 
	{
        anim.Play("SupportSpecial");

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Cat_Skill_Support);
        }
    }

    public void ShootBullet (int shotId) {
        Vector3 attackScale = new Vector3(attackDirection.x, 1.0f, 1.0f);

        if (shotId == 0) {
            PreShootInit(currentBulletInfo);

            S_UnitBullet bullet = Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity).GetComponent<S_UnitBullet>();
            // The scale is taken from the prefab's localScale, which matches the fresh instance's
            // scale, and then mirrored by attackScale.
            bullet.transform.localScale = Vector3.Scale(bulletPrefab.transform.localScale, attackScale);
            bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            bullet.InitializeBullet(controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
            bullet.StartCoroutine(bullet.BulletDecay(10.0f));
        }
        else if (shotId == 1) {
            // The great-grandparent transform is used as the platform position, so this requires
            // the unit to sit three levels below it.
            Vector3 plarformPos = transform.parent.parent.parent.position;
            // Mathf.Pow(-1, towerId) gives +1 for tower 0 and -1 for tower 1, so the special
            // spawns 2 units to one side of the platform and 0.4 lower.
            S_H_B_PsychicChat bullet = Instantiate(SpecialPrefab, new Vector3(plarformPos.x + 2.0f * Mathf.Pow(-1, towerId), plarformPos.y - 0.4f, plarformPos.z), Quaternion.identity).GetComponent<S_H_B_PsychicChat>();
            // Scaling by (1,1,1) leaves the scale as is, so this special is not mirrored for the
            // firing direction.
            bullet.transform.localScale = Vector3.Scale(bullet.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f));
            bullet.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            // Both coroutines run on the bullet, so they stop if it is destroyed. Its own Start
            // launches another 13.2 distance routine, and whichever routine reaches the distance
            // first destroys it.
            bullet.StartCoroutine(BulletMovement(bullet));
            bullet.StartCoroutine(bullet.DistanceRoutine(13.2f));
        }
        else if (shotId == 2) {
            // The offset uses towerId + 1, so tower 0 gets -0.1 and tower 1 gets +0.1. The value
            // passed as damage is supportSpecialDamageReduce, which the support object hands to
            // its modifier.
            S_H_PsychicCat_Support bullet = Instantiate(SupportPrefab, new Vector3(transform.parent.parent.parent.position.x + 0.1f * Mathf.Pow(-1, towerId + 1), transform.parent.parent.parent.position.y, transform.parent.parent.parent.position.z), Quaternion.identity).GetComponent<S_H_PsychicCat_Support>();
            bullet.InitializeSpecialBullet(controllerTower, supportSpecialDamageReduce, BulletType.SPECIAL);
            bullet.duration = supportSpecialDuration;                        
            // BigEyePrefab is created at its prefab position with no parent, and no reference to
            // it is kept.
            Instantiate(BigEyePrefab);
            bullet.StartCoroutine(bullet.BulletDecay(5.0f));
        }

        currentBulletInfo = null;
    }

    /// <summary>
    /// Waits attackSpecialReadyTime before giving the special its velocity, using
    /// attackSpecialProjectileSpeed rather than projectileSpeed, and then plays the laser sound.
    /// </summary>
    public IEnumerator BulletMovement (S_UnitBullet bullet) {
        yield return new WaitForSeconds(attackSpecialReadyTime);
		bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * attackSpecialProjectileSpeed;

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PsychicCat_AttackSpecial_Laser);
        }
    }

    public override void OnShootEnd (int shotId) {
        shootReady = true;
		UpdateShotCooldown();
        
        if (shotId != 0) {
            doingSpecial = false;
        }

        if(CanShoot) {
            Shoot();
        }
	}
}
