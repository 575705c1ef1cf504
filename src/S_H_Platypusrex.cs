/*
 * Hero unit with a normal shot and two specials. Shoot sets the Shoot trigger, stores the fetched
 * bullet info in currentBulletInfo and clears shootReady. ShootBullet then acts on a shot id: 0
 * fires one bullet, 1 fires three special bullets side by side, and 2 arms the specialBullet
 * already referenced with a stun. OnShootEnd restores shootReady and refreshes the cooldown. It
 * also clears doingSpecial after either special and calls Shoot again right away if CanShoot
 * allows, so the hero keeps shooting as long as the base class permits it.
 */
using UnityEngine;

public class S_H_Platypusrex : S_Unit {
    [Header("Shot Settings")]
    public float projectileSpeed;
    [Header("Attack Special Settings")]
    public double attackSpecialDamageMultiplier;
    [Header("Special Settings")]
    public float supportSpecialDamageMultiplier;
    public float stunDuration;
    public S_Shot_PlatypusRex_Special specialBullet;
    public Vector3 attackSpecialOffset;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject ghostBulletPrefab;

    /// <summary>
    /// Only sets shootReady; nothing is fired until Shoot is called.
    /// </summary>
    public override void ActivateHero() { shootReady = true; }

    public override void SpecificInitializeUnit() { }

    public override void Shoot ()
	{
        anim.SetTrigger("Shoot");
        currentBulletInfo = FetchFirstBullet(true);
        shootReady = false;
    }

    public override void ActivateAttackSpecial () {
		anim.Play("AttackSpecial");

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Platypus_Skill_Offense);
        }
    }

    public override void ActivateSupportSpecial () {
		anim.Play("SupportSpecial");

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Platypus_Skill_Support);
        }
    }

    public void ShootBullet (int shotId) {
        // Mirrors x by the sign of attackDirection so that sprites and offsets face the firing
        // side. For example, attackDirection (-1,0) gives (-1,1,1), which flips the sprite
        // horizontally.
        Vector3 attackScale = new Vector3(attackDirection.x, 1, 1);

        if (shotId == 0) {
            // PreShootInit receives the bullet info stored by Shoot, so id 0 depends on Shoot
            // having run since the last ShootBullet call.
            PreShootInit(currentBulletInfo);

            // The normal shot is split into two objects: a visual from bulletPrefab and a ghost
            // bullet that carries the physics and damage. visualInst links the visual to the ghost
            // bullet.
            GameObject visual = Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity);
            visual.transform.localScale = Vector3.Scale(visual.transform.localScale, new Vector3(attackDirection.x, 1, 1));

            GameObject bullet = Instantiate(ghostBulletPrefab, transShotSpawn.position, Quaternion.identity);
            S_UnitBullet shotBullet = bullet.GetComponent<S_UnitBullet>();
            shotBullet.visualInst = visual;

            shotBullet.transform.localScale = Vector3.Scale(shotBullet.transform.localScale, attackScale);

            bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            shotBullet.InitializeBullet(controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
            // BulletDecay runs on the bullet itself, so the coroutine ends with the bullet if the
            // bullet is destroyed first.
            shotBullet.StartCoroutine(shotBullet.BulletDecay(5.0f));

            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Platypus_Shoot);
            }
        }
        else if (shotId == 1) {
            // The attack special fires three ghost bullets: one at the spawn point, one shifted by
            // attackSpecialOffset and one shifted by its negative, with the x part mirrored. For
            // example, an offset of (0,0.5,0) places them at y, y+0.5 and y-0.5. Each deals
            // _damage * attackSpecialDamageMultiplier.
            GameObject bullet = Instantiate(ghostBulletPrefab, transShotSpawn.position, Quaternion.identity);
            S_UnitBullet shotBullet = bullet.GetComponent<S_UnitBullet>();
            shotBullet.transform.localScale = Vector3.Scale(shotBullet.transform.localScale, attackScale);
            bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            shotBullet.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            shotBullet.StartCoroutine(shotBullet.BulletDecay(5.0f));

            bullet = Instantiate(ghostBulletPrefab, transShotSpawn.position + Vector3.Scale(attackSpecialOffset, attackScale), Quaternion.identity);
            shotBullet = bullet.GetComponent<S_UnitBullet>();
            shotBullet.transform.localScale = Vector3.Scale(shotBullet.transform.localScale, attackScale);
            bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            shotBullet.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            shotBullet.StartCoroutine(shotBullet.BulletDecay(5.0f));

            bullet = Instantiate(ghostBulletPrefab, transShotSpawn.position - Vector3.Scale(attackSpecialOffset, attackScale), Quaternion.identity);
            shotBullet = bullet.GetComponent<S_UnitBullet>();
            shotBullet.transform.localScale = Vector3.Scale(shotBullet.transform.localScale, attackScale);
            bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            shotBullet.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            shotBullet.StartCoroutine(shotBullet.BulletDecay(5.0f));

            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Platypus_Shoot);
            }
        }
        else if (shotId == 2) {
            // The support special spawns nothing. It sets stun and damage on the existing
            // specialBullet, with damage equal to _damage * supportSpecialDamageMultiplier.
            specialBullet.stunOnContact = true;
            specialBullet.stunDuration = stunDuration;
            specialBullet.InitializeSpecialBullet(controllerTower, _damage * supportSpecialDamageMultiplier, BulletType.SPECIAL);

            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Platypus_Shoot);
            }
        }

        // Cleared after every id, so later shots cannot reuse stale bullet info.
        currentBulletInfo = null;
    }

    public override void OnShootEnd (int shotId) {
        shootReady = true;
        UpdateShotCooldown();

        // A normal shot (id 0) leaves doingSpecial unchanged.
        if (shotId == 1 || shotId == 2) {
            doingSpecial = false;
        }

        if(CanShoot) {
            Shoot();
        }
    }
}
