/*
 * Buffs every unit standing on the tower's platforms at once. Each unit gets a fire-buff child,
 * created if missing, which is then set to 5 uses of 3 ammo each. An existing buff is reset rather
 * than duplicated.
 */
using UnityEngine;

public class S_ConObj_Ooglitar : S_Consumable
{
    public GameObject fireBuff;

    private int _ammoCharge = 3;
    private int _bulletsCount = 5;

    private void Start()
    {
        OnFireBuffSpawn();

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Ooglitar);
        }
    }

    public override void InitializeConsumableObject(params object[] args)
    {
        // direction.x mirrors the object horizontally for towers facing the other way.
        Vector3 flipAxis = new Vector3(controllerTower.direction.x, 1, 1);
        transform.localScale = Vector3.Scale(transform.localScale, flipAxis);
    }

    protected override void OnHitBattery(S_BattleBattery battery)
    {

    }

    protected override void OnHitBullet(S_UnitBullet bullet)
    {

    }

    protected override void OnHitUnit(S_Unit unit)
    {

    }

    /// <summary>
    /// Requires controllerTower to be set before Start, since both the platform list and the new
    /// buffs' tower come from it.
    /// </summary>
    private void OnFireBuffSpawn()
    {
        S_Unit[] pickableUnits = controllerTower.GetTowerUnits();
        S_BattlePlatform[] pickablePlatforms = controllerTower.GetTowerPlatforms();

        foreach(S_BattlePlatform platform in pickablePlatforms)
        {
            if(platform.Unit != null)
            {
                GameObject instance;

                // Looked up by Unity's "(Clone)" name under the unit, so a second use finds the
                // first buff.
                Transform currInstTrans = platform.Unit.transform.Find(fireBuff.name + "(Clone)");

                if (currInstTrans == null)
                {
                    instance = Instantiate(fireBuff, platform.transform.position, Quaternion.identity) as GameObject;
                    instance.transform.SetParent(platform.Unit.transform);

                    S_Consumable cons = instance.GetComponent<S_Consumable>();
                    cons.towerId = towerId;
                    cons.Initialize(controllerTower);
                }
                else
                {
                    // Reusing a buff skips its first-contact payout, because that buff has already
                    // been hit; only its counter and charge reset below.
                    instance = currInstTrans.gameObject;
                }

                instance.GetComponent<S_ConFireBuff_Ogglitar>().InitFireBuff(_bulletsCount, _ammoCharge);
            }
        }
    }
}
