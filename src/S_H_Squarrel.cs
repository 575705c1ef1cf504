/*
 * Hero unit with three attacks: a single bullet on its normal shot, a three-way spread on its
 * attack special, and a stunning projectile dropped on every non-immune opposing unit on its
 * support special. Shoot and the Activate methods only start animations and sounds, while
 * ShootBullet and SpawnStunrels do the spawning. Shoot fetches the bullet info that a normal
 * ShootBullet consumes and clears. OnShootEnd re-arms shooting and chains straight into the next
 * Shoot when CanShoot allows it.
 */
using UnityEngine;

public class S_H_Squarrel : S_Unit {

    [Header("Shot Settings")]
    public float projectileSpeed;

    [Header("Attack Special Settings")]
    public double attackSpecialDamageMultiplier;
    public float powerShotProjectileSpeed;
    public float powerShootSplitAngle;
    public float powerShootSplitDistance;

    [Header("Support Special Settings")]
    public float supportSpecialDamageMultiplier;
    public float stunrelStunDuration;
    public Vector3 stunrelOffset;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject stunrelHorizontalPrefab;

    [Header("Audios")]
    public AudioClip sfxNormalShot;

    public override void SpecificInitializeUnit() {
    }

    public override void ActivateHero() {
        shootReady = true;
    }

    public override void Shoot() {
        anim.SetTrigger("Shoot");

        // The info fetched here is used by ShootBullet for shotId 0 and nulled at its end, so
        // Shoot has to run before a normal ShootBullet.
        currentBulletInfo = FetchFirstBullet(true);

        // Stays false until OnShootEnd sets it back.
        shootReady = false;
    }

    public override void ActivateAttackSpecial() {
        anim.Play("AttackSpecial");

        if(Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Squarrel_Skill_Offense);
        }
    }

    public override void ActivateSupportSpecial() {
        anim.Play("SupportSpecial");

        if(Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Squarrel_Skill_Support_Squirrels);
        }
    }

    public void SpawnStunrels() {
        S_Unit[] units = controllerTower.GetOpponentTowerUnits();

        S_Shot_Squarrel_Stunrel bullet = null;

        // With no opposing units the loop spawns nothing.
        foreach(S_Unit u in units) {
            if (!u.Immune) {
                // The whole offset, y included, is multiplied by facing; e.g. offset (1, 2, 0)
                // with x = −1 becomes (−1, −2, 0). The component sits on the prefab's
                // "Stunrel_Main" child.
                bullet = ((GameObject)Instantiate(stunrelHorizontalPrefab, u.transform.position + (stunrelOffset * attackDirection.x), Quaternion.identity)).transform.FindChild("Stunrel_Main").GetComponent<S_Shot_Squarrel_Stunrel>();
                // The parent's scale is replaced by the child's scale with x flipped by facing,
                // not multiplied into the parent's own scale.
                bullet.transform.parent.localScale = Vector3.Scale(bullet.transform.localScale, new Vector3(attackDirection.x, 1, 1));
                bullet.stunDuration = stunrelStunDuration;
                // Damage is _damage × supportSpecialDamageMultiplier, e.g. 40 × 0.5 = 20.
                bullet.InitializeSpecialBullet(controllerTower, _damage * supportSpecialDamageMultiplier, BulletType.SPECIAL);
            }
        }
    }

    public void ShootBullet(int shotId) {

        // Facing left (x = −1) mirrors the normal bullet horizontally.
        Vector3 bulletScale = new Vector3(attackDirection.x, 1, 1);

        if (shotId == 0) {
            PreShootInit(currentBulletInfo);

            S_UnitBullet b = ((GameObject)Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity)).GetComponent<S_UnitBullet>();
            b.transform.localScale = Vector3.Scale(b.transform.localScale, bulletScale);
            b.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            b.InitializeBullet(controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
            b.StartCoroutine(b.BulletDecay(5));

        } else if(shotId == 1) {
            // Aim angle in degrees; e.g. direction (1, 0) gives 0 and (−1, 0) gives 180.
            float angle = Mathf.Atan2(attackDirection.y, attackDirection.x) * Mathf.Rad2Deg;

            Vector3 shootDirection = attackDirection;
            // The rotation axis is ±z by facing, so adding the split angle turns the side sprites
            // in the mirrored direction when facing left.
            Vector3 axis = new Vector3(0, 0, attackDirection.x);

            S_UnitBullet b = ((GameObject)Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.AngleAxis(angle, axis))).GetComponent<S_UnitBullet>();
            b.GetComponent<Animator>().Play("PowerShot");
            b.GetComponent<Rigidbody2D>().velocity = shootDirection * powerShotProjectileSpeed;
            b.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            b.StartCoroutine(b.BulletDecay(5));          

            // The velocity is tilted only by powerShootSplitDistance, with powerShootSplitAngle
            // rotating just the sprite; e.g. (1, 0) with distance 0.5 becomes (1, 0.5) and
            // normalizes to about (0.894, 0.447).
            shootDirection.y = powerShootSplitDistance;
            shootDirection.Normalize();

            b = ((GameObject)Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.AngleAxis(angle + powerShootSplitAngle, axis))).GetComponent<S_UnitBullet>();
            b.GetComponent<Animator>().Play("PowerShot");
            b.GetComponent<Rigidbody2D>().velocity = shootDirection * powerShotProjectileSpeed;
            b.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            b.StartCoroutine(b.BulletDecay(5));

            // x carries over from the already normalized upper direction, so with the numbers
            // above (0.894, −0.5) normalizes to about (0.873, −0.488).
            shootDirection.y = powerShootSplitDistance * -1;
            shootDirection.Normalize();

            b = ((GameObject)Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.AngleAxis(angle + powerShootSplitAngle * -1, axis))).GetComponent<S_UnitBullet>();
            b.GetComponent<Animator>().Play("PowerShot");
            b.GetComponent<Rigidbody2D>().velocity = shootDirection * powerShotProjectileSpeed;
            b.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            b.StartCoroutine(b.BulletDecay(5));
        }

        if(Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Squarrel_Normal_Attack);
        }

        // Cleared after every shot id so stale info is never reused.
        currentBulletInfo = null;
    }

    public override void OnShootEnd(int shotId) {
        shootReady = true;
        // doingSpecial is cleared after every shot, normal ones included.
        doingSpecial = false;

        UpdateShotCooldown();

        if (CanShoot) {
            Shoot();
        }
    }
}
