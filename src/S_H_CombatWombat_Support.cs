/*
 * Support wall spawned by the Combat Wombat. Once armed, it destroys incoming enemy NORMAL bullets
 * without an impact effect and plays its OnHit animation. The wall's animation calls OnWallReady
 * to arm it, and every trigger contact is ignored until then. BulletDecay is overridden so that
 * expiry disarms the wall and triggers its Destroy animation instead of destroying the object
 * directly.
 */
using UnityEngine;
using System.Collections;

public class S_H_CombatWombat_Support : S_UnitBullet
{
    public bool ready = false;


    private void Start()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Support);
        }
    }
    override public void OnTriggerEnter2D(Collider2D other)
    {
        if (ready == false)
            return;
        var instance = other.GetComponent<S_TowerObject>();

        // Same-tower objects are ignored. Units, bats and batteries pass through untouched, and
        // SPECIAL bullets are not blocked.
        if (instance != null && instance.towerId != towerId)
        {
            switch (instance.towerObjectType)
            {
                case TowerObjectType.UNIT:
                    //No Effect
                    break;

                case TowerObjectType.BAT:
                    //No Effect
                    break;
                case TowerObjectType.BATTERY:
                    //No Effect
                    break;
                case TowerObjectType.BULLET:
                    {
                        S_UnitBullet bullet = (S_UnitBullet)instance;
                        if (bullet.type == BulletType.NORMAL)
                        {
                            this.OnHitBullet((S_UnitBullet)instance);
                        }
                    }
                    break;
            }
        }
    }

    protected override void OnHitBullet(S_UnitBullet bullet)
    {
        GetComponent<Animator>().Play("OnHit");
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Support_GetHit);

        }
        bullet.DestroyBulletImmediately(false);
    }

    override public IEnumerator BulletDecay(float lifetime)
    {
        yield return new WaitForSeconds(lifetime);
        // Disarmed before the Destroy animation plays so that the fading wall no longer stops
        // bullets.
        ready = false;
        GetComponent<Animator>().SetTrigger("Destroy");
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Support);
        }

    }
    /// <summary>
    /// Animation event that arms the wall; bullets pass through until it is called.
    /// </summary>
    public void OnWallReady()
    {
        ready = true;
    }
}
