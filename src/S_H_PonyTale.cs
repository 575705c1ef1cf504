/*
 * Healer hero unit. Shoot starts the animation, stores the fetched bullet info and plays a shot
 * sound. ShootBullet with id 0 launches a bullet that returns to this unit after a hit and heals
 * it. Id 1 places a special attack on the opponent's platform 2, and that attack later heals this
 * tower. Id 2 heals every other unit on this tower. OnShootEnd restores shooting and clears
 * doingSpecial after any special. After the support special it also applies a self-damage cost.
 */
using UnityEngine;

public class S_H_PonyTale : S_Unit {
    [Header("Shot Settings")]
    public float projectileSpeed;
    public float retrieveProjectileSpeed;

    [Header("Attack Special Settings")]
    public double attackSpecialHealMultiplier;
    public double attackSpecialDamageMultiplier;

    [Header("Support Special Settings")]
    public double supportSpecialHealMultiplier;
    public double supportSpecialSelfDamageMultiplier;

    [Header("Prefabs")]
    public GameObject healEffectPrefab;
    public GameObject bulletPrefab;
    public GameObject SpecialAttackPrefab;

    [Header("Audios")]
    public AudioClip sfxNormalShot;

    public override void ActivateHero() { shootReady = true; }

    public override void SpecificInitializeUnit() { }

    public override void Shoot () 
	{
        anim.SetTrigger("Shoot");
        currentBulletInfo = FetchFirstBullet(true);
        shootReady = false;

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PonyTale_Shoot);
        }
    }

    public override void ActivateAttackSpecial () {
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PonyTale_Skill_AttackSpecial);
        }

        anim.Play("AttackSpecial");
    }

    public override void ActivateSupportSpecial () {
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PonyTale_Skill_Support);
        }

        anim.Play("SupportSpecial");
    }

    /// <summary>
    /// Heals by passing a negated amount to TakeDamage; for example, healCount 30 becomes
    /// TakeDamage(-30, false). When includeSelf is false this unit is skipped. The heal effect and
    /// heal sound are produced once per healed unit.
    /// </summary>
    public void HealTowerUnits (double healCount, bool includeSelf) {
        S_Unit[] towerUnits = controllerTower.GetTowerUnits();

        foreach (S_Unit towerUnit in towerUnits) {
            if (towerUnit == this && !includeSelf) continue;
            
            towerUnit.TakeDamage(healCount * -1, false);
            // The effect is parented to the healed unit so that it follows that unit.
            Instantiate(healEffectPrefab, towerUnit.transform.position, Quaternion.identity, towerUnit.transform);

            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Heal);
            }
        }
    }

    public void ShootBullet (int shotId) {
        Vector3 attackScale = new Vector3(attackDirection.x, 1, 1);

        if (shotId == 0) {
            PreShootInit(currentBulletInfo);
            // The bullet gets the caster and the return speed so it can fly back and heal this
            // unit after a hit.
            S_Shot_PonyTale_Ghost bullet = Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity).GetComponent<S_Shot_PonyTale_Ghost>();
            bullet.transform.localScale = Vector3.Scale(bullet.transform.localScale, attackScale);
            bullet.GetComponent<Rigidbody2D>().velocity = attackDirection * projectileSpeed;
            bullet.InitializeBullet(controllerTower, _damage, currentBulletInfo, BulletType.NORMAL);
            bullet.retrieveProjectileSpeed = retrieveProjectileSpeed;
            bullet.caster = this;
            bullet.StartCoroutine(bullet.BulletDecay(5.0f));
        }
        else if (shotId == 1) {
            // The special spawns at the opponent's platform 2, not at the shot point, and receives
            // the unscaled _damage. The damage and heal multipliers are handed over and applied by
            // the special attack itself.
            Vector3 targetPlatformPos = controllerTower.GetOpponentTowerPlatform(2).transform.position;
            S_H_PonyTale_SpecialAttack bullet = Instantiate(SpecialAttackPrefab, targetPlatformPos, Quaternion.identity).GetComponent<S_H_PonyTale_SpecialAttack>();
            bullet.transform.localScale = Vector3.Scale(bullet.transform.localScale, attackScale);
            bullet.InitializeSpecialBullet(controllerTower, _damage, BulletType.SPECIAL);
            bullet.caster = this;
            bullet.healMultiplier = attackSpecialHealMultiplier;
            bullet.damageMultiplier = attackSpecialDamageMultiplier;
            bullet.StartCoroutine(bullet.BulletDecay(5.0f));
        }
        else if (shotId == 2) {
            // Heals teammates only. For example, _damage 40 with a multiplier of 1.5 heals each
            // other unit by 60.
            HealTowerUnits(_damage * supportSpecialHealMultiplier, false);
        }
    }

    public override void OnShootEnd (int shotId) {
        shootReady = true;
        UpdateShotCooldown();

        // Every special id ends doingSpecial; only the normal shot (id 0) leaves it unchanged.
        if (shotId != 0) {
            doingSpecial = false;
        }

        // The support heal costs this unit _damage * supportSpecialSelfDamageMultiplier, charged
        // when the shot ends and not when the heal happens.
        if (shotId == 2) {
            TakeDamage(_damage * supportSpecialSelfDamageMultiplier, true);
        }

        if(CanShoot) {
            Shoot();
        }
    }
}
