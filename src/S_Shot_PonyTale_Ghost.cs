/*
 * Returning bullet for the pony hero. Its ghost sprite is hidden on Awake. On hitting an enemy
 * unit or battery it deals shotDamage and switches to ghost mode. It then moves back toward caster
 * each frame, and on arrival it sets the ShotEnd animator trigger and heals the caster by
 * shotDamage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_Shot_PonyTale_Ghost : S_UnitBullet {
    [HideInInspector] public float retrieveProjectileSpeed;
    [HideInInspector] public S_H_PonyTale caster;
    
    [Header("Bullet Settings")]
    public SpriteRenderer ghostSpriteRenderer;

    protected override void Awake () {
        base.Awake();

        // Hidden so that only the outgoing look shows until a hit occurs.
        ghostSpriteRenderer.enabled = false;
    }

    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject towerObject = other.GetComponent<S_TowerObject>();

        if (towerObject == null) return;
        if (towerObject.towerId == towerId) return;

        switch (towerObject.towerObjectType) {
            case TowerObjectType.UNIT:
            OnHitUnit((S_Unit)towerObject);
            break;
            case TowerObjectType.BATTERY:
            OnHitBattery((S_BattleBattery)towerObject);
            break;
            case TowerObjectType.BULLET:
            OnHitBullet((S_UnitBullet)towerObject);
            break;
        }
    }

    protected override void OnHitUnit (S_Unit unit) {
        unit.TakeDamage(shotDamage, false);

        StartCoroutine(MoveToHero(caster));
        // Ghost mode disables the box collider, so later trigger contacts do not start another
        // return.
        GoToGhostMode();
    }

    protected override void OnHitBattery (S_BattleBattery battery) {
        battery.TakeDamage(shotDamage, false);
        
        StartCoroutine(MoveToHero(caster));
        GoToGhostMode();
    }

    public IEnumerator MoveToHero (S_Unit unit) {
        Vector3 targetPos = transform.position;

        // Each axis moves independently by up to retrieveProjectileSpeed * deltaTime. For example,
        // speed 10 at a deltaTime of 0.02 allows 0.2 per axis, so diagonal travel covers more than
        // that per frame.
        while (transform.position != unit.transform.position) {
            targetPos.x = Mathf.MoveTowards(transform.position.x, unit.transform.position.x, retrieveProjectileSpeed * Time.deltaTime);
            targetPos.y = Mathf.MoveTowards(transform.position.y, unit.transform.position.y, retrieveProjectileSpeed * Time.deltaTime);
            transform.position = targetPos;
            yield return null;

            //safety in case the caster is killed while the ghost bullet is moving
            if (unit == null) {
                KillSelf();
                yield break;
            }
        }

        // Only sets the animator trigger, so the heal below still runs on this object.
        KillSelf();
        HealUnit();
    }

    private void GoToGhostMode () {
        ghostSpriteRenderer.enabled = true;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    private void HealUnit () {
        // Heals the caster by the same amount the hit dealt, and parents the effect to the caster.
        caster.TakeDamage(shotDamage * -1, false);
        Instantiate(caster.healEffectPrefab, base.transform.position, Quaternion.identity, caster.transform);

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Heal);
        }
    }

    public void KillSelf () {
        GetComponent<Animator>().SetTrigger("ShotEnd");
    }
}
