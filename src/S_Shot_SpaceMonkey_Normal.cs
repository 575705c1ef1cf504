/*
 * Lobbed shell. Movement flies it from its current position to a target along a sine-shaped hop
 * while spinning it. SpawnRealBullet then spawns the impact prefab, arms its children named
 * Damage_0, Damage_1 and so on with this shell's damage, info and type, and removes the shell
 * together with its targeting marker.
 */
using System.Collections;
using UnityEngine;

public class S_Shot_SpaceMonkey_Normal : S_UnitBullet {

    public BulletType bulletType;
    public BulletInfo bulletInfo;

    public GameObject targetingInst;

    public void SpawnRealBullet() {
        GameObject impact = (GameObject) Instantiate(impactPrefab, transform.position, Quaternion.identity);
        // The impact takes on the shell's scale, so it mirrors with the shot.
        impact.transform.localScale = Vector3.Scale(impact.transform.localScale, transform.localScale);

        int count = impact.transform.childCount;
        Transform trans;

        // Names Damage_0 up to Damage_(childCount−1) are tried; absent names are skipped, and
        // children named otherwise are never armed.
        for(int i = 0; i < count; i++) {
            trans = impact.transform.FindChild("Damage_" + i);

            if(trans != null) {

                S_UnitBullet bullet = trans.GetComponent<S_UnitBullet>();
                bullet.InitializeBullet(controllerTower, shotDamage, bulletInfo, bulletType);

                trans.GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        Destroy(impact, 1f);

        DestroyBulletImmediately(true);
    }

    public override void DestroyBulletImmediately(bool createImpact) {
        Destroy(targetingInst);
        // Always passes false, so the base creates no second impact on top of the one spawned
        // above.
        base.DestroyBulletImmediately(false);
    }

    public IEnumerator Movement(Vector3 target, float shotSpeed) {
        Vector3 startPos = transform.position;
        Vector3 endPos = target;

        // Peak height is distance / 1.5; e.g. distance 6 at shotSpeed 3 gives a duration of 2 s
        // and a 4-unit peak at t = 1 s.
        float maxAlt = Mathf.Abs(Vector3.Magnitude(startPos - endPos));
        float duration = Mathf.Abs(Vector3.Magnitude(startPos - endPos) / shotSpeed);

        for (float t = 0; t <= 1f * duration; t += Time.deltaTime) {
            float curAlt = Mathf.Sin((t / duration) * Mathf.PI) * maxAlt / 1.5f;

            transform.rotation *= Quaternion.Euler(0, 0, -10 * Time.timeScale);
            // Both Lerp ends are raised by the same curAlt, so the shell sits curAlt above the
            // straight line between start and target.
            transform.position = Vector3.Lerp(startPos + (Vector3.up * curAlt), endPos + (Vector3.up * curAlt), t / duration);
            yield return 0;
        }

        SpawnRealBullet();
    }
}
