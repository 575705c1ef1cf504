/*
 * A support shield that, once OnShieldReady has run and until destroying is set, destroys enemy
 * NORMAL bullets entering its trigger and plays a hit animation and sound; other bullet types and
 * non-bullet objects pass through.
 */
using UnityEngine;

public class S_H_SonicBeluga_Support : S_UnitBullet
{
    public bool destroying;
    /// <summary>
    /// Stays false until OnShieldReady, so bullets entering while the shield is starting up are
    /// ignored.
    /// </summary>
    public bool shieldReady = false;

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if(!destroying)
        {
            S_TowerObject towerObject = other.GetComponent<S_TowerObject>();
            if (towerObject != null && towerObject.towerId != towerId)
            {
                TowerObjectType type = towerObject.towerObjectType;

                switch (type)
                {
                    case TowerObjectType.BULLET:
                        OnHitBullet((S_UnitBullet)towerObject);
                        break;
                }
            }
        }
    }

    protected override void OnHitBullet(S_UnitBullet bullet)
    {
        if (shieldReady && bullet.type == BulletType.NORMAL)
        {
            GetComponent<Animator>().Play("OnHit");
            
            if (Locator.AudioManager != null)
            {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Beluga_Skill_Support_GetHit);
            }

            Destroy(bullet.gameObject);
        }
    }

    public void OnShieldReady()
    {
        shieldReady = true;
    }
}
