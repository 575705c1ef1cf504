/*
 * Projectile for the psychic cat's attack special. Start plays a portal sound, then starts two
 * coroutines: one repeats a channel sound every 2.2 seconds and one destroys the object after 13.2
 * units of horizontal travel. Each unit or battery hit spawns an impact and deals shotDamage, but
 * the impact sound plays once per projectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_H_B_PsychicChat : S_UnitBullet {
    public bool playedSound;

    private void Start () {
        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PsychicCat_AttackSpecial_Portal);
        }

        // SoundLoopRoutine has no exit, so it runs until this object is destroyed, which also
        // stops coroutines started on it.
        StartCoroutine(SoundLoopRoutine(2.2f));
        StartCoroutine(DistanceRoutine(13.2f));
    }

    public IEnumerator SoundLoopRoutine (float waitTime) {
        while (true) {
            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PsychicCat_AttackSpecial_Channel);
            }

            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Adds the absolute x change of each frame, so movement in either direction counts. For
    /// example, a move of +0.2 and then -0.1 adds 0.3.
    /// </summary>
    public IEnumerator DistanceRoutine (float distance) {
        float lastX = transform.position.x;
        float distanceCovered = 0.0f;

        while (true) {
            distanceCovered += Mathf.Abs(transform.position.x - lastX);
            lastX = transform.position.x;

            // The check comes before the yield, so the object is destroyed in the same frame the
            // total reaches the distance.
            if (distanceCovered >= distance)
                break;

            yield return null;
        }

        Destroy(gameObject);
    }

    protected override void OnHitUnit (S_Unit unit) {
        // playedSound limits the impact sound to the first hit, while damage is still applied on
        // every hit.
        if (!playedSound) {
            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PsychicCat_AttackSpecial_Impact);
            }

            playedSound = true;
        }

        CreateImpact(unit.transform.position);
        unit.TakeDamage(shotDamage, true);
    }

    protected override void OnHitBattery (S_BattleBattery battery) {
        if (!playedSound) {
            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_PsychicCat_AttackSpecial_Impact);
            }

            playedSound = true;
        }

        CreateImpact(battery.transform.position);
        battery.TakeDamage(shotDamage, true);
    }
}
