/*
 * Applies the energy bar effect: on Start it spawns a buff at each tower platform that holds a
 * unit, each buff decaying after 0.328 seconds, and then destroys itself. Its hit handlers are
 * empty, so hits on it do nothing.
 */
using UnityEngine;

public class S_ConObj_EnergyBar : S_Consumable {

    public GameObject buffPrefab;

    void Start(){
        SpawnBuff();
        Destroy(gameObject);
    }

    protected override void OnHitBattery(S_BattleBattery battery) {
    }

    protected override void OnHitBullet(S_UnitBullet bullet) {
    }

    protected override void OnHitUnit(S_Unit unit){
    }

    void SpawnBuff() {
        S_BattlePlatform[] t_platform = controllerTower.GetTowerPlatforms();

        foreach (var item in t_platform) {
            // Platforms without a unit get no buff.
            if (item.Unit != null) {
                S_Consumable t_buff = Instantiate(buffPrefab, item.transform.position, Quaternion.identity).GetComponent<S_Consumable>();
                t_buff.towerId = this.towerId;
                t_buff.Initialize(controllerTower);
                t_buff.StartCoroutine(t_buff.Decay(0.328f));
            }
        }
    }
}
