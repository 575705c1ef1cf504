/*
 * Spinning projectile that, on touching an object from the other tower, damages and stuns a unit
 * or damages a battery. It then spawns an impact that lasts one second, plays a sound and removes
 * itself. Start launches an endless rotation coroutine, and the trigger callback filters by tower
 * and type before handing off to the two hit handlers, which share the same cleanup sequence.
 */
using System.Collections;
using UnityEngine;

public class S_H_SpaceMonkey_SpecialAttack : S_UnitBullet {

    [Header("Special Settings")]

    public float rotateSpeed;

    [Header("Special Settings (View Only)")]

    public float stunDuration;

    protected void Start() {
        StartCoroutine(Rotate());
    }

    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject t = other.GetComponent<S_TowerObject>();
        
        // Objects with the same towerId belong to the firing side and are ignored; bullets and
        // other types fall to default and do nothing.
        if(t != null && t.towerId != towerId) {
            switch (t.towerObjectType) {
                case TowerObjectType.UNIT:
                    OnHitUnit((S_Unit) t);
                    break;
                case TowerObjectType.BATTERY:
                    OnHitBattery((S_BattleBattery) t);
                    break;
                default:
                    break;
            }
        }
    }

    protected override void OnHitUnit(S_Unit unit) {
        unit.TakeDamage(shotDamage, true);
        // Damage is applied before the stun, in that order, for each unit hit.
        unit.StunUnit(true, stunDuration);

        GameObject impact =  (GameObject) Instantiate(impactPrefab, transform.position, Quaternion.identity);

        if(Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Attack_Impact);
        }

        Destroy(impact, 1);
        // The impact was given its own one-second lifetime above, so it outlives the projectile
        // being removed here.
        Destroy(gameObject);
        Destroy(this);
    }

    protected override void OnHitBattery(S_BattleBattery battery) {
        battery.TakeDamage(shotDamage, true);        

        GameObject impact = (GameObject) Instantiate(impactPrefab, transform.position, Quaternion.identity);

        if(Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Attack_Impact);
        }

        Destroy(impact, 1);
        Destroy(gameObject);
        Destroy(this);
    }

    /// <summary>
    /// The loop has no exit of its own and ends only when the object carrying the coroutine is
    /// destroyed.
    /// </summary>
    public IEnumerator Rotate() {
        while (true) {
            // The step scales with Time.timeScale rather than deltaTime, so it is per frame and
            // stops while timeScale is 0; e.g. rotateSpeed 5 at timeScale 1 turns 5 degrees
            // clockwise each frame.
            transform.rotation *= Quaternion.Euler(0, 0, -rotateSpeed * Time.timeScale);
            yield return null;
        }
    }
}
