/*
 * A hero whose shots are thrown at points on the opposing side. Shoot takes the oldest queued
 * bullet and clears shootReady, and ShootBullet then acts on a shot id. Id 0 throws a normal shot
 * at the opposing unit on the same platform id, otherwise at that battery, otherwise at the bare
 * platform. Id 1 starts a coroutine that throws stunning projectiles at up to two random targets
 * with a pause between throws, and id 2 spawns the support object and starts its throw. OnShootEnd
 * resets the flags, stamps the fire time and fires again if bullets remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_H_SpaceMonkey : S_Unit
{
    [Header("Shot Settings")]
    public float projectileSpeed;

    [Header("Attack Special  Settings")]
    public float attackSpecialMultiplier;
    public float attackSpecialThrowInterval;
    public float attackSpecialStunDuration;
    public float attackSpecialProjectileSpeed;

    [Header("Support Special Settings")]
    public float SupportDuration;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject SpecialAttackPrefab;
    public GameObject SupportPrefab;
    public GameObject targetingPrefab;

    [Header("Audios")]
    public AudioClip sfxNormalShot;

    List<int> targetNo = new List<int>();

    public override void SpecificInitializeUnit()
    {

    }

    public override void ActivateHero()
    {
        shootReady = true;
    }

    public override void Shoot()
    {
        anim.SetTrigger("Shoot");


        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Support);
        }

        currentBulletInfo = FetchFirstBullet(true);
        shootReady = false;
    }

    public override void ActivateAttackSpecial()
    {
        anim.Play("AttackSpecial");


        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Attack_Throw);
        }
    }

    public override void ActivateSupportSpecial()
    {
        anim.Play("SupportSpecial");


        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Support);
        }
    }

    public void ShootBullet(int shotId)
    {
        if (shotId == 0)
        {
            PreShootInit(currentBulletInfo);

            Vector3 target;

            // Falls back from unit to battery to bare platform, each looked up by this hero's
            // platformId.
            S_TowerObject towerObject = controllerTower.GetOpponentTowerUnitAtPlatform(unitPlatform.platformId);

            if(towerObject != null)
            {
                // Aims at the unit's platform position, not at the unit's own transform.
                target = ((S_Unit)towerObject).unitPlatform.transform.position;
            }
            else
            {
                towerObject = controllerTower.GetOpponentTowerBattery(unitPlatform.platformId);
                if (towerObject != null)
                {
                    target = ((S_BattleBattery)towerObject).transform.position;
                }
                else //if no units is alive, throw it at the platform
                {
                    target = controllerTower.GetOpponentTowerPlatform(unitPlatform.platformId).transform.position;
                }
            }

            GameObject inst = Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity) as GameObject;
            S_Shot_SpaceMonkey_Normal towder = inst.GetComponent<S_Shot_SpaceMonkey_Normal>();
            // The shot carries the base damage; its damage children apply the charges once.
            towder.InitializeSpecialBullet(controllerTower, _damage, BulletType.NORMAL);
            towder.bulletInfo = currentBulletInfo;
            towder.bulletType = BulletType.NORMAL;
            // The shot's decay and its Movement toward the chosen point both run as coroutines on
            // the shot itself.
            towder.StartCoroutine(towder.BulletDecay(10));

            towder.StartCoroutine(towder.Movement(target, projectileSpeed));

            // A marker is spawned at the target point and handed to the shot through
            // targetingInst.
            GameObject targeting = Instantiate(targetingPrefab, target, Quaternion.identity);
            towder.targetingInst = targeting;
        }
        else if (shotId == 1)
        {
            StartCoroutine(RandomTargetStun());
        }
        else if (shotId == 2)
        {
            Support();
        }
    }

    public IEnumerator RandomTargetStun()
    {
        // Collects up to two distinct target positions, enemy units first, then undestroyed
        // batteries to fill any remaining slot.
        List<Vector3> target = new List<Vector3>();
        S_Unit[] enemies = controllerTower.GetOpponentTowerUnits();
        if (enemies.Length > 0)
        {
            target.Add(enemies[Random.Range(0, enemies.Length)].transform.position);
            if (enemies.Length > 1)
            {
                // Keeps drawing until two different positions are held; when a draw equals the
                // first, the first is dropped and the draw takes its place, e.g. draws A, A, B end
                // as [A, B].
                do
                {
                    target.Add(enemies[Random.Range(0, enemies.Length)].transform.position);

                    if (target[1] == target[0])
                    {
                        target.RemoveAt(0);
                    }
                } while (target.Count < 2);
            }
        }

        S_BattleBattery[] oppBatteries = controllerTower.GetOpponentTowerBatteries();
        // With two unit targets neither case matches, so no battery is added.
        switch (target.Count)
        {
            case 0:
                int firstTarget = -1;
                int secondTarget = -1;
                // Scans from a random start, wrapping past the end, for the first battery not
                // destroyed; e.g. 4 batteries, start 2, batteries 2 and 3 destroyed: 2 → 3 → 0, so
                // index 0 is chosen. Coming back round to the start means all are destroyed,
                // giving -1.
                int origin = Random.Range(0, oppBatteries.Length);

                firstTarget = origin;
                while (oppBatteries[firstTarget].BatteryStateDestroyed)
                {
                    firstTarget++;
                    if (firstTarget >= oppBatteries.Length)
                    {
                        firstTarget = 0;
                    }
                    if (firstTarget == origin)
                    {
                        firstTarget = -1;
                        break;
                    }
                }
                if (firstTarget != -1)
                {
                    target.Add(oppBatteries[firstTarget].transform.position);
                }
                else
                {
                    // No live battery at all: leaves the switch with no targets, so nothing is
                    // thrown.
                    break;
                }

                origin = Random.Range(0, oppBatteries.Length);
                secondTarget = origin;
                // The same wrap-around scan, also skipping the first pick; with only one live
                // battery it returns to its start and no second target is added.
                while (oppBatteries[secondTarget].BatteryStateDestroyed || firstTarget == secondTarget)
                {
                    secondTarget++;
                    if (secondTarget >= oppBatteries.Length)
                    {
                        secondTarget = 0;
                    }
                    if (secondTarget == origin)
                    {
                        secondTarget = -1;
                        break;
                    }
                }
                if (secondTarget != -1)
                {
                    target.Add(oppBatteries[secondTarget].transform.position);
                }
                break;

            case 1:
                // One unit was found, so one live battery chosen by the same scan fills the second
                // slot; unitTarget holds a battery index.
                int unitTarget = -1;
                origin = Random.Range(0, oppBatteries.Length);

                unitTarget = origin;
                while (oppBatteries[unitTarget].BatteryStateDestroyed)
                {
                    unitTarget++;
                    if (unitTarget >= oppBatteries.Length)
                    {
                        unitTarget = 0;
                    }
                    if (unitTarget == origin)
                    {
                        unitTarget = -1;
                        break;
                    }
                }
                if (unitTarget != -1)
                {
                    target.Add(oppBatteries[unitTarget].transform.position);
                }
                break;
        }

        Vector3 directionAngle = new Vector3(0f, 0f, attackDirection.x);
        Vector3 directionScale = new Vector3(attackDirection.x, 1f, 1f);
		// Throws at the targets in list order, waiting attackSpecialThrowInterval after each
		// throw, the last one included.
		while (target.Count > 0) 
		{
            Vector3 dir = target[0] - transShotSpawn.position;
            // x is multiplied by attackDirection.x so the angle is measured from the facing
            // direction; e.g. facing -1 with a target up-left at (-1, 1) gives 45°, and the axis
            // (0,0,-1) turns that the mirrored way to match the flipped x scale.
            float angle = Mathf.Atan2(dir.y, dir.x * attackDirection.x) * Mathf.Rad2Deg;
            // Normalized after the angle is taken, so the speed is attackSpecialProjectileSpeed
            // whatever the distance to the target.
            dir.Normalize();

            GameObject SpecialBulletObject = Instantiate(SpecialAttackPrefab, transShotSpawn.position, Quaternion.AngleAxis(angle, directionAngle)) as GameObject;
            SpecialBulletObject.transform.localScale = Vector3.Scale(SpecialBulletObject.transform.localScale, directionScale);
            SpecialBulletObject.GetComponent<Rigidbody2D>().velocity = dir * attackSpecialProjectileSpeed;
            S_H_SpaceMonkey_SpecialAttack SpecialAttack = SpecialBulletObject.GetComponent<S_H_SpaceMonkey_SpecialAttack>();
            // Special damage is base damage times attackSpecialMultiplier, e.g. 50 × 2 = 100.
            SpecialAttack.InitializeSpecialBullet(controllerTower, _damage * attackSpecialMultiplier, BulletType.SPECIAL);
            SpecialAttack.stunDuration = attackSpecialStunDuration;

            target.RemoveAt(0);
            yield return new WaitForSeconds(attackSpecialThrowInterval);
        }
    }

    public void Support()
    {
        Vector3 battlePlatformPos = controllerTower.wallSpawnPoint.position;
        
        GameObject SpecialBulletObject = Instantiate(SupportPrefab, battlePlatformPos, Quaternion.identity) as GameObject;
        SpecialBulletObject.transform.localScale = Vector3.Scale(SpecialBulletObject.transform.localScale, new Vector3(attackDirection.x, 1f, 1f));

        S_H_SpaceMonkey_Support SpecialAttack = SpecialBulletObject.GetComponent<S_H_SpaceMonkey_Support>();
        SpecialAttack.InitializeSpecialBullet(controllerTower, _damage, BulletType.SPECIAL);
        // Both values are set before the DoThrow coroutine is started.
        SpecialAttack.castPos = transform.position;
        SpecialAttack.shieldDuration = SupportDuration;

        SpecialAttack.StartCoroutine(SpecialAttack.DoThrow());
    }

    /// <summary>
    /// Moves the bullet toward a point 1.5 units from parentPos (left for an even towerId, right
    /// for an odd one) while growing it from zero scale. i rises by 0.01 every 0.01 seconds for
    /// about 100 steps, and the move step i × 5 grows with it. Because Lerp clamps, the scale is
    /// full from i = 0.2 onward.
    /// </summary>
    public IEnumerator SupportBullet(S_UnitBullet SpecialBullet, Vector3 parentPos)
    {
        float i = 0f;
        do
        {
            SpecialBullet.transform.position = Vector3.MoveTowards(SpecialBullet.transform.position, new Vector3(parentPos.x - 1.5f * Mathf.Pow(-1, towerId), parentPos.y, parentPos.z), i * 5);
            SpecialBullet.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i * 5);
            i += .01f;
            yield return new WaitForSeconds(.01f);
        }
        while (i < 1f);
    }

    public override void OnShootEnd(int shotId)
    {
        // Resets the flags set by Shoot and ActivateSpecial, records the fire time and chains the
        // next shot if one is queued.
        shootReady = true;
        doingSpecial = false;
        UpdateShotCooldown();

        if (CanShoot)
        {
            Shoot();
        }
    }
}
