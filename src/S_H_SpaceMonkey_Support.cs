/*
 * Support shield: DoThrow flies every banana from castPos out to where it stood when the throw
 * began, then forms the shield by playing its animation, enabling the collider and scheduling
 * DestroyShield. Once the collider is on, NORMAL bullets from the other tower that touch it are
 * destroyed with a sound, while other bullet types pass. DestroyShield waits shieldDuration, plays
 * a break sound and fires the animator's "Destroy" trigger.
 */
using System.Collections;
using UnityEngine;

public class S_H_SpaceMonkey_Support : S_UnitBullet {

    [Header("Special Settings")]
    public float shieldDuration;
    public float tossDuration;

    [HideInInspector]
    public Vector3 castPos;

    public GameObject[] bananas;

    public override void OnTriggerEnter2D(Collider2D other) {
        S_TowerObject t = other.GetComponent<S_TowerObject>();

        // Only bullets from the other tower are handled; units and batteries touching the shield
        // are ignored.
        if(t != null && t.towerId != towerId) {
            switch (t.towerObjectType) {
                case TowerObjectType.BULLET:
                    OnHitBullet((S_UnitBullet)t);
                    break;                
            }
        }
    }    

    protected override void OnHitBullet(S_UnitBullet bullet) {
        if(bullet.type == BulletType.NORMAL) {

            if(Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Support_GetHit);
            }

            Destroy(bullet.gameObject);
        }
    }

    public IEnumerator DoThrow() {

        // Current banana positions are recorded as destinations, because the first Lerp step at t
        // = 0 moves every banana to castPos.
        Vector3[] bananaTargetPos = new Vector3[bananas.Length];
        for (int i = 0; i < bananaTargetPos.Length; i++) {
            bananaTargetPos[i] = bananas[i].transform.position;
        }

        float duration = tossDuration;
        int counter = 0;

        // t grows by deltaTime until it passes tossDuration, so t / duration runs from 0 up to at
        // most 1; e.g. tossDuration 0.5 with a last frame at t = 0.49 leaves each banana at 98% of
        // its path.
        for (float t = 0; t <= 1f * duration; t += Time.deltaTime) {

            counter = 0;
            while (counter < bananas.Length) {
                // Spin is 10 degrees per frame scaled by timeScale, not by frame time.
                bananas[counter].transform.rotation *= Quaternion.Euler(0, 0, -10 * Time.timeScale);
                bananas[counter].transform.position = Vector3.Lerp(castPos, bananaTargetPos[counter], t / duration);
                counter++;
            }

            yield return 0;
        }

        counter = 0;
        while (counter < bananas.Length) {
            // Spin is reset so the shield forms with upright bananas.
            bananas[counter].transform.rotation = Quaternion.identity;

            counter++;
        }

        GetComponent<Animator>().Play("FormShield");
        // The collider is enabled only after the toss, so OnTriggerEnter2D can block bullets only
        // from this point.
        GetComponent<BoxCollider2D>().enabled = true;

        StartCoroutine(DestroyShield(shieldDuration));
    }

    public IEnumerator DestroyShield(float duration) {
        yield return new WaitForSeconds(duration);

        if (Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Monkey_Skill_Support_Break);
        }

        // This method does not destroy the object itself; it only sets the animator trigger.
        GetComponent<Animator>().SetTrigger("Destroy");
    }
}
