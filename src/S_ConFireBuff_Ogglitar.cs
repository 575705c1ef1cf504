/*
 * Buff parented to a unit that feeds it ammo. On its first unit contact it adds a visual, disables
 * its own trigger, subscribes to the unit's bullet-buff event and distributes one batch. Each
 * later event spends one from the counter and distributes again until the counter runs out, then
 * it unsubscribes and destroys itself.
 */
using UnityEngine;

public class S_ConFireBuff_Ogglitar : S_Consumable
{
    public GameObject visualFireBuff;

    private int _currentFireBuff;
    private int _ammoCharge;

    private bool initHit;

    private Vector3 _visualPos = new Vector3(0.5f, -0.3f, 0);

    protected override void OnHitUnit(S_Unit unit)
    {
        if (!initHit) {
            GameObject instVisual = Instantiate(visualFireBuff, transform, false) as GameObject;
            instVisual.transform.localPosition = _visualPos;

            GetComponent<CircleCollider2D>().enabled = false;

            unit.OnBulletBuffHit += BulletCheck;

            controllerTower.DistributeBulletToHero(unit, _ammoCharge);

            initHit = true;
        }
    }

    public void InitFireBuff(int buffCounter, int ammoCharge)
    {
        _currentFireBuff = buffCounter;
        _ammoCharge = ammoCharge;
    }

    private void BulletCheck(S_Unit unit)
    {
        // With counter 5 and charge 3, contact gives the first batch, then four more batches of 3
        // follow before the fifth event destroys the buff.
        _currentFireBuff--;

        if(_currentFireBuff <= 0)
        {
            unit.OnBulletBuffHit -= BulletCheck;

            Destroy(gameObject);
        }
        else
        {
            controllerTower.DistributeBulletToHero(unit, _ammoCharge);
        }
    }
}
