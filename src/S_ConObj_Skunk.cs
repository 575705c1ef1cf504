/*
 * Skunk cloud spawned by the tower. Its collider is active only for the first 0.1 seconds, and any
 * unit touched in that window gets a poison child object (S_ConBullet_Skunk). A unit already
 * carrying one has its timer restarted instead. The sprite is mirrored to face the owning tower's
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_ConObj_Skunk : S_Consumable
{
    public GameObject poisonBullet;
    private S_ConBullet_Skunk _skunkBullet;

    // Use this for initialization 
    void Start()
    {
        // After 0.1 seconds the collider is turned off, so only units overlapping the cloud right
        // after it appears are hit.
        StartCoroutine(DisableCollider());
        StartCoroutine(Decay(2.3f));

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Skunk);
        }
    }

    public override void InitializeConsumableObject(params object[] args)
    {
        // Only x is scaled, by the tower direction: a direction.x of -1 mirrors the object
        // horizontally.
        Vector3 changedScale = new Vector3(controllerTower.direction.x, 1, 1);
        transform.localScale = Vector3.Scale(transform.localScale, changedScale);
    }

    protected override void OnHitBattery(S_BattleBattery battery) { }
    protected override void OnHitBullet(S_UnitBullet bullet) { }
    protected override void OnHitUnit(S_Unit unit)
    {
        // Unity names instantiated copies after the prefab plus "(Clone)", so this finds a poison
        // already parented to the unit.
        Transform childBullet = unit.transform.Find(poisonBullet.name + "(Clone)");
        if (childBullet == null)
        {
            // The poison is placed at the unit's platform and parented with its world position
            // kept, so it then moves with the unit.
            Vector3 newPos = unit.unitPlatform.transform.position;
            _skunkBullet = Instantiate(poisonBullet, newPos,Quaternion.identity).GetComponent<S_ConBullet_Skunk>();
            _skunkBullet.transform.SetParent(unit.transform, true);
            // Mirrored by the hit unit's own tower direction rather than the cloud's.
            _skunkBullet.transform.localScale=Vector3.Scale(_skunkBullet.transform.localScale, new Vector3(unit.ControllerTower.direction.x, 1, 1));
            _skunkBullet.unitToBeDmg = unit;
        }
        else
        {
            // Restarting the count makes a repeat hit extend the existing poison instead of
            // stacking a second one.
            childBullet.GetComponent<S_ConBullet_Skunk>().currentSeconds = 0;
        }
    }

    private IEnumerator DisableCollider()
    {
        yield return new WaitForSeconds(0.1f);
        this.transform.GetComponent<Collider2D>().enabled = false;
    }
}
