/*
 * One-shot spawner. On Start it plays a sound, then either creates the barrier under the tower's
 * wall spawn point or refreshes the timer of a barrier already there, and destroys itself in the
 * same frame.
 */
using UnityEngine;

public class S_ConObj_HoneycombBarrier : S_Consumable {

    public GameObject barrierPrefab;

    private void Start()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Honeycomb);
        }
        SpawnBarrier();

        Destroy(gameObject);
    }

    protected override void OnHitBattery(S_BattleBattery battery) {
        
    }

    protected override void OnHitBullet(S_UnitBullet bullet) {
        
    }

    protected override void OnHitUnit(S_Unit unit) {

    }

    private void SpawnBarrier() {
        // The lookup relies on Unity naming instances "<prefab>(Clone)". A breaking barrier
        // renames itself, so it is not found here and a fresh barrier spawns instead.
        Transform instTrans = controllerTower.wallSpawnPoint.transform.FindChild(barrierPrefab.name + "(Clone)");

        if(instTrans == null) {

            Vector3 flipAxis = new Vector3(controllerTower.direction.x, 1, 1);

            GameObject barrierInst = Instantiate(barrierPrefab, controllerTower.wallSpawnPoint.transform, false);
            barrierInst.transform.localScale = Vector3.Scale(barrierInst.transform.localScale, flipAxis);

            barrierInst.GetComponent<S_ConObj_HoneycombBarrier_Buff>().Initialize(controllerTower);
        } else {
            instTrans.GetComponent<S_ConObj_HoneycombBarrier_Buff>().RefreshBarrierTime();
        }
    }
}
