/*
 * Ghost bullet that stops on contact. On a unit, it splits its damage between that unit and the
 * opposing battery on the unit's platform while the battery stands; on a battery, it hits for full
 * damage. Either hit spawns impacts and removes the bullet.
 */
using UnityEngine;

public class S_Shot_GhostBullet_StrangeCreature : S_UnitBullet {

    /// <summary>
    /// These three fields are set by the shooter after spawning.
    /// </summary>
    public Vector3 bulletScale;
    public BulletType bulletType;
    public BulletInfo bulletInfo;

    protected override void OnHitUnit(S_Unit unit) {

        gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        S_BattleBattery battery = controllerTower.GetOpponentTowerBattery(unit.unitPlatform.platformId);

        // Battery standing: shotDamage 100 gives 75 to the unit and 25 to the battery; once the
        // battery is destroyed, the unit takes the full 100.
        if (!battery.BatteryStateDestroyed) {
            unit.TakeDamage(shotDamage * 0.75, false);
            battery.TakeDamage(shotDamage * 0.25, false);

            Instantiate(impactPrefab, unit.transform.position, Quaternion.identity);
            Instantiate(impactPrefab, battery.transform.position, Quaternion.identity);
        } else {
            unit.TakeDamage(shotDamage, false);
            Instantiate(impactPrefab, unit.transform.position, Quaternion.identity);
        }
        
        Destroy(gameObject);
    }

    protected override void OnHitBattery(S_BattleBattery battery) {

        gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        battery.TakeDamage(shotDamage, false);
        Instantiate(impactPrefab, battery.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
