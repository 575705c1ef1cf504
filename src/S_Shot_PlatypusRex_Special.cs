/*
 * Special bullet used by the platypus hero's support special. A unit hit stuns the unit for
 * stunDuration when stunOnContact is set, then deals shotDamage and creates an impact. Battery and
 * bullet hits are overridden to do nothing.
 */
using UnityEngine;

public class S_Shot_PlatypusRex_Special : S_UnitBullet {
    [Header("Shot Settings")]
    public bool stunOnContact;
    public float stunDuration;

    protected override void OnHitUnit (S_Unit unit)
	{
        if (stunOnContact) {
            unit.StunUnit(true, stunDuration);
        }
        unit.TakeDamage(shotDamage, true);
        CreateImpact();
    }

    protected override void OnHitBattery (S_BattleBattery battery)
	{

	}

    protected override void OnHitBullet (S_UnitBullet bullet) {

    }
}
