/*
 * Explosion whose trigger stays live for 0.1 seconds. In that window it damages every unit and
 * battery it touches by a fraction of their maximum health, with no tower check. Afterwards it
 * waits for the particle system to finish before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class S_ConObj_JollyBomb : S_Consumable
{
    public ParticleSystem particleSys;

    [SerializeField]
    private float unitPercentDeduction = 0.5f;

    [SerializeField]
    private float towerPercentDeduction = 0.1f;

    private void Start()
    {
        StartCoroutine(DestroyObj());

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_JollyBomb);
        }
    }

    protected override void OnHitBattery(S_BattleBattery battery)
    {
        battery.TakeDamage(towerPercentDeduction * battery.BatteryMaxHealth);
    }

    protected override void OnHitBullet(S_UnitBullet bullet) { }

    protected override void OnHitUnit(S_Unit unit)
    {
        // At 0.5, a unit with 200 max health takes 100 damage.
        unit.TakeDamage(unitPercentDeduction * unit.MaxHealth);
    }

    private IEnumerator DestroyObj()
    {
        yield return new WaitForSeconds(0.1f);

        GetComponent<CircleCollider2D>().enabled = false;

        while (particleSys.IsAlive())
        {
            yield return null;
        }

        Destroy(gameObject);
    }
}
