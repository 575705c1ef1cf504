/*
 * Combat Wombat ghost projectile. When it hits an enemy unit or battery, it stops, enables its
 * Animator and plays ReadySpawn instead of spawning at once. SpawnBullet creates actualShot with
 * the ghost's scale applied, so a ghost mirrored by the hero yields a mirrored shot. It then arms
 * each Damage_i child through InitializeBullet with the ghost's bulletInfo, so charges scale each
 * child's damage.
 */
using UnityEngine;

public class S_Shot_GhostBullet_CW : S_UnitBullet {
    public BulletType bulletType;
    public BulletInfo bulletInfo;

    public GameObject actualShot;

    public void SpawnBullet()
    {
        GameObject inst = Instantiate(actualShot, transform.position, Quaternion.identity) as GameObject;

        // The scales multiply component by component: a ghost with an x scale of -1 flips the
        // shot's x scale too.
        inst.transform.localScale = Vector3.Scale(inst.transform.localScale, this.transform.localScale);

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Impact);
        }

        int childCount = inst.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            inst.transform.FindChild("Damage_" + i).GetComponent<S_UnitBullet>().InitializeBullet(this.controllerTower, this.shotDamage, this.bulletInfo, bulletType);
            inst.transform.FindChild("Damage_" + i).GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    override protected void OnHitUnit(S_Unit unit)
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Shoot);
        }
        // Enabling the Animator is also what the hero's ghost-removal check looks at; once it is
        // enabled, specials and stuns no longer destroy this ghost.
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().Play("ReadySpawn");
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
    }
    override protected void OnHitBattery(S_BattleBattery battery)
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Shoot);
        }
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().Play("ReadySpawn");
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
    }
}
