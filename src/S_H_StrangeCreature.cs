/*
 * Hero whose normal shot and attack special both fire a single ghost bullet, and whose support
 * special sends a projectile along a fixed height that weakens enemy units. It keeps the latest
 * ghost bullet in _currentGhostInstance and destroys it when either special starts or the unit is
 * stunned. Shoot fetches the bullet info that ShootBullet shotId 0 consumes. OnShootEnd re-arms
 * shooting, clears doingSpecial only after shot ids 1 and 2, and chains into the next shot when
 * allowed.
 */
using UnityEngine;

public class S_H_StrangeCreature : S_Unit {

    [Header("Shot Settings")]
    public float projectileSpeed;
    public float SupportSpeed;

    [Header("Attack Special Settings")]
    public double attackSpecialDamageMultiplier;

    [Header("Support Special Settings")]
    public double supportSpecialDamageTakenMultiplier;
    public float supportSpecialDuration;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject SupportPrefab;

    public GameObject targetingPrefab;

    /// <summary>
    /// Latest ghost spawned; once that object is destroyed, Unity's null comparison treats the
    /// reference as null.
    /// </summary>
    private GameObject _currentGhostInstance;

    private AudioSource _audioSource;

    public override void SpecificInitializeUnit() {
        _audioSource = GetComponent<AudioSource>();
    }

    public override void ActivateHero() {
        shootReady = true;
    }

    public override void Shoot() {
        anim.SetTrigger("Shoot");

        currentBulletInfo = FetchFirstBullet(true);
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Strange_Shoot);
        }
        shootReady = false;
    }

    public override void ActivateAttackSpecial() {
        // A ghost still in flight is destroyed before the special animation starts.
        RemoveCurrentGhostInstance();
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Strange_Skill_Attack);
        }
        anim.Play("AttackSpecial");
    }

    public override void ActivateSupportSpecial() {
        RemoveCurrentGhostInstance();
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Strange_Skill_Support);
        }
        anim.Play("SupportSpecial");
    }

    public void ShootBullet(int shotId) {

        if (shotId == 0) {
            PreShootInit(currentBulletInfo);

            S_Shot_GhostBullet_StrangeCreature b = ((GameObject)Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity)).GetComponent<S_Shot_GhostBullet_StrangeCreature>();
            // The reference is overwritten without destroying the previous ghost.
            _currentGhostInstance = b.gameObject;

            b.transform.localScale = Vector3.Scale(b.transform.localScale, new Vector3(attackDirection.x, 1, 1));
            // For the normal shot, scale, info and type are copied onto the ghost; the special
            // shot (id 1) copies only the scale.
            b.bulletScale = b.transform.localScale;
            b.bulletInfo = currentBulletInfo;
            b.bulletType = BulletType.NORMAL;
            b.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            b.InitializeBullet(controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
            b.StartCoroutine(b.BulletDecay(5));

        } else if (shotId == 1) {
            S_Shot_GhostBullet_StrangeCreature b = ((GameObject)Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity)).GetComponent<S_Shot_GhostBullet_StrangeCreature>();
            _currentGhostInstance = b.gameObject;

            b.transform.localScale = Vector3.Scale(b.transform.localScale, new Vector3(attackDirection.x, 1, 1));
            b.bulletScale = b.transform.localScale;
            b.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            // Special damage is _damage × attackSpecialDamageMultiplier, e.g. 30 × 2 = 60.
            b.InitializeSpecialBullet(controllerTower, _damage * attackSpecialDamageMultiplier, BulletType.SPECIAL);
            b.StartCoroutine(b.BulletDecay(5));

        } else if (shotId == 2) {
            Support();
        }
    }

    public void Support() {

        // y and z come from the transform three parents up, so the support travels at that
        // object's height while x comes from the shot spawn.
        Vector3 level = transform.parent.parent.parent.position;

        S_H_StrangeCreature_Support b = ((GameObject)Instantiate(SupportPrefab, new Vector3(transShotSpawn.position.x, level.y, level.z), Quaternion.identity)).GetComponent<S_H_StrangeCreature_Support>();

        b.transform.localScale = Vector3.Scale(b.transform.localScale, new Vector3(attackDirection.x, 1, 1));
        b.GetComponent<Rigidbody2D>().velocity = attackDirection * SupportSpeed;
        // Zero damage: its effect comes from the modifier it applies on hit.
        b.InitializeSpecialBullet(controllerTower, 0, BulletType.SPECIAL);
        b.StartCoroutine(b.BulletDecay(3));

        // Set in the same call as the spawn, so both values are in place before any trigger
        // callback can run.
        b.duration = supportSpecialDuration;
        b.damageAmplifier = supportSpecialDamageTakenMultiplier;
    }

    private void RemoveCurrentGhostInstance() {
        if(_currentGhostInstance != null) {
            Destroy(_currentGhostInstance.gameObject);
        }
    }

    public override void OnShootEnd(int shotId) {
        shootReady = true;
        UpdateShotCooldown();

        // A normal shot (id 0) leaves doingSpecial untouched.
        if (shotId == 1 || shotId == 2) {
            doingSpecial = false;
        }

        if (CanShoot) {
            Shoot();
        }
    }

    public override void OnUnitStunned() {
        // Being stunned also removes the ghost in flight.
        RemoveCurrentGhostInstance();
    }
}
