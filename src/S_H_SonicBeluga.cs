/*
 * A hero unit whose shots are driven by shot ids. Shoot moves the oldest queued bullet into
 * currentBulletInfo and clears shootReady. ShootBullet then acts on the id: 0 fires the normal
 * shot with that bullet info, 1 the stunning attack special, and 2 places a support shield near
 * the tower's wall spawn point. OnShootEnd restores readiness, stamps the fire time and fires
 * again at once while bullets remain. The shield ends through a coroutine that waits
 * SupportDuration before playing its closing animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_H_SonicBeluga : S_Unit
{
    [Header("Shot Settings")]
    public float projectileSpeed;

    [Header("Attack Special Settings")]
    public float attackSpecialDamageMultiplier;
    public float attackSpecialStunDuration;
    public float attackSpecialProjectileSpeed;

    [Header("Support Special Settings")]
    public float SupportDuration;
    public Vector3 supportSpecialOffset;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject Ghostbullet;
    public GameObject SpecialPrefab;
    public GameObject SupportShield;
    public GameObject SpecialAttackPrefab;

    [Header("Audios")]
    public AudioClip sfxNormalShot;
    AudioSource _audioSource;

    public override void SpecificInitializeUnit()
    {
    }

    public override void ActivateHero()
    {
        // Arms the first shot; after this, Shoot runs whenever a bullet arrives and CanShoot
        // holds.
        shootReady = true;
    }

    public override void Shoot()
    {
        anim.SetTrigger("Shoot");

        if(Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Beluga_Shoot_1);
        }

        // Taking the bullet and clearing shootReady keeps CanShoot false until OnShootEnd, so a
        // second Shoot cannot start mid-shot.
        currentBulletInfo = FetchFirstBullet(true);
        shootReady = false;
    }

    public override void ActivateAttackSpecial()
    {
        anim.Play("AttackSpecial");

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Beluga_Skill_Attack_1);
        }
    }

    public override void ActivateSupportSpecial()
    {
        anim.Play("SupportSpecial");

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Beluga_Skill_Support_Start);
        }
    }

    public void ShootBullet(int shotId)
    {
        if (shotId == 0)
        {
            // Uses the bullet fetched by the last Shoot; buff callbacks and the tower's
            // notification run before anything spawns.
            PreShootInit(currentBulletInfo);

            GameObject bullet = Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity) as GameObject;

            // Multiplying x scale by attackDirection.x mirrors the object for a tower facing
            // negative x, e.g. x -1 turns scale (1,1,1) into (-1,1,1).
            bullet.transform.localScale = Vector3.Scale(
                bullet.transform.localScale, new Vector3(attackDirection.x, 1f, 1f));
            GameObject ghost = Instantiate(Ghostbullet, transShotSpawn.position, Quaternion.identity) as GameObject;

            // The children must be named Bullet_1, Bullet_2 and so on up to the child count, since
            // FindChild looks each one up by that name; every child gets the same damage and
            // bullet info.
            for (int i = 0, childCount = ghost.transform.childCount; i < childCount; i++)
            {
                ghost.transform.FindChild("Bullet_" + (i + 1))
                    .GetComponent<S_UnitBullet>().InitializeBullet(controllerTower, 
                    _damage, currentBulletInfo, BulletType.NORMAL);
            }
            ghost.transform.localScale = Vector3.Scale(
                ghost.transform.localScale, new Vector3(attackDirection.x, 1f, 1f));

            ghost.GetComponent<Rigidbody2D> ().velocity = attackDirection * projectileSpeed;
            // Both objects get a fixed two-second lifetime whether or not anything was hit.
            Destroy(ghost, 2f);
            Destroy(bullet, 2f);
        }
        else if (shotId == 1)
        {
            SpecialAttack();
        }
        else if (shotId == 2)
        {
            Support();
        }
    }

    public void SpecialAttack()
    {
        Vector3 parentPosition = transform.parent.parent.parent.position;
        // Mathf.Pow(-1, towerId) gives +1 for an even towerId and -1 for an odd one, so towerId 0
        // spawns one unit right of the ancestor three levels up and towerId 1 one unit left of it.
        S_H_SonicBeluga_SpecialAttack SpecialBullet = (Instantiate(SpecialPrefab, new Vector3(parentPosition.x + 1 * Mathf.Pow(-1, towerId), parentPosition.y, parentPosition.z), Quaternion.identity) as GameObject).GetComponent<S_H_SonicBeluga_SpecialAttack>();
        GameObject SpecialSnake     = Instantiate(SpecialAttackPrefab, transShotSpawn.position, Quaternion.identity) as GameObject;
        SpecialSnake.transform.localScale = Vector3.Scale(SpecialBullet.transform.localScale, new Vector3(attackDirection.x, 1f, 1f));
        // Set before the projectile can collide, because its OnHitUnit reads stunDuration when
        // stunning a unit.
        SpecialBullet.stunDuration = attackSpecialStunDuration;

        Destroy(SpecialSnake, 3.28f);

        // Special damage is base damage times the multiplier, e.g. 40 × 2.5 = 100.
        SpecialBullet.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
        SpecialBullet.transform.localScale = Vector3.Scale(SpecialBullet.transform.localScale, new Vector3(attackDirection.x, 1f, 1f));
        SpecialBullet.GetComponent<Rigidbody2D>().velocity = attackDirection * attackSpecialProjectileSpeed;
        SpecialBullet.StartCoroutine(SpecialBullet.BulletDecay(5));
    }

    public void Support()
    {
        Vector3 parentPosition = transform.parent.parent.parent.position;
        Vector3 battlePlatformPos = controllerTower.wallSpawnPoint.position;
        // The offset is mirrored in x like the sprites, e.g. offset (2,0,0) with attackDirection.x
        // -1 places the shield 2 units left of the wall spawn point.
        S_H_SonicBeluga_Support SpecialBullet = (Instantiate(SupportShield, new Vector3(battlePlatformPos.x, battlePlatformPos.y, battlePlatformPos.z) + Vector3.Scale(supportSpecialOffset, new Vector3(attackDirection.x, 1f, 1f)), Quaternion.identity) as GameObject).GetComponent<S_H_SonicBeluga_Support>();

        SpecialBullet.InitializeSpecialBullet(controllerTower, _damage, BulletType.SPECIAL);
        SpecialBullet.transform.localScale = Vector3.Scale(SpecialBullet.transform.localScale, new Vector3(attackDirection.x, 1f, 1f));

        // The timer runs on the shield itself rather than on the hero.
        SpecialBullet.StartCoroutine(destroyBullet(SpecialBullet));
    }

    public IEnumerator destroyBullet(S_H_SonicBeluga_Support SpecialBullet)
    {
        yield return new WaitForSeconds(SupportDuration);
        // Setting destroying first makes the shield ignore collisions while its Destroy animation
        // plays.
        SpecialBullet.destroying = true;
        SpecialBullet.GetComponent<Animator>().Play("Destroy");
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Beluga_Skill_Support_End);
        }
    }

    public override void OnShootEnd(int shotId)
    {
        // Restores the flags set by Shoot and ActivateSpecial, then chains the next shot if a
        // bullet is already queued.
        shootReady = true;
        doingSpecial = false;
        UpdateShotCooldown();

        if (CanShoot)
        {
            Shoot();    
        }
    }
}
