/*
 * A summoned unit that attacks by playing its Shoot animation with a sound; ShootBullet spawns a
 * special-type projectile that flies along the tower's attack direction and expires after 10
 * seconds.
 */
using UnityEngine;

/// <summary>
/// Robo Man Heavy unit script
/// </summary>
public class S_CU_RobomanHeavy : S_CallingUnit
{
    [Header("Calling Unit Specifics")]
    public GameObject bulletPrefab;
    public double bulletDamage;
    public float bulletTravelSpeed;

    public override void Shoot()
    {
        anim.Play("Shoot");

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_CallingCard_Shoot);
        }
    }

    public void ShootBullet()
    {
        S_CallingUnitBullet callingUnitBullet = Instantiate(bulletPrefab, transShotSpawn.position, Quaternion.identity).GetComponent<S_CallingUnitBullet>();
        // The bullet's X scale is multiplied by the negated direction X, so a direction X of 1
        // mirrors it and -1 leaves it unchanged.
        callingUnitBullet.transform.localScale = Vector3.Scale(callingUnitBullet.transform.localScale, new Vector3(attackDirection.x * -1f, 1, 1));
        callingUnitBullet.GetComponent<Rigidbody2D>().velocity = attackDirection * bulletTravelSpeed;
        callingUnitBullet.InitializeBullet(controllerTower, bulletDamage, BulletType.SPECIAL);
        // The decay coroutine runs on the bullet itself, so it keeps running if this unit is
        // destroyed first.
        callingUnitBullet.StartCoroutine(callingUnitBullet.BulletDecay(10f));
    }
}
