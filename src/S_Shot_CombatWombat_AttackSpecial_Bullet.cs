/*
 * Offensive special hit for the Combat Wombat. It deals shotDamage as critical damage to enemy
 * units and batteries without destroying itself or creating an impact, and it exposes sound hooks
 * for its animation.
 */
using UnityEngine;

public class S_Shot_CombatWombat_AttackSpecial_Bullet : S_UnitBullet {

    protected override void OnHitUnit(S_Unit unit){
        unit.TakeDamage(shotDamage,true);
    }

    protected override void OnHitBattery(S_BattleBattery battery){
        battery.TakeDamage(shotDamage,true);
    }


    public void PlaySFX()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Skill_Offense_Target);
        }
    }
    public void ExplosionSFX()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Wombat_Impact);
        }
        print("Got");

    }


}
