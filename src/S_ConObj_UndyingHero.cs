/*
 * One-shot spawner for the undying hero buff. InitializeConsumableObject stores the activation
 * data, and Start places a buff object under the chosen platform of the owning tower, then
 * destroys itself. The buff becomes the tower's consumableInstance, and any previous one is
 * destroyed.
 */
using UnityEngine;

public class S_ConObj_UndyingHero : S_Consumable
{
    public GameObject undyingPrefab;

    private HeroStats _thisHeroStats;
    private UndyingHeroInitInfo _initInfo;

    void Start()
    {
        SpawnUndying();
        Destroy(this.gameObject);
    }

    protected override void OnHitBattery(S_BattleBattery battery) { }
    protected override void OnHitBullet(S_UnitBullet bullet) { }
    protected override void OnHitUnit(S_Unit unit) { }

    public override void InitializeConsumableObject(params object[] args)
    {
        if(args.Length > 0)
        {
            // Only the first argument is read, and it must be an UndyingHeroInitInfo or the cast
            // throws. With no arguments, _initInfo keeps its default.
            _initInfo = (UndyingHeroInitInfo)args[0];
        }
    }

    private void SpawnUndying()
    {
        // Start reads _initInfo, so InitializeConsumableObject has to be called before this
        // object's first frame.
        Transform targetPlat = controllerTower.GetTowerPlatform(_initInfo.platformId).transform;

        // Instantiate
        GameObject undying = Instantiate(undyingPrefab, targetPlat, false);
        undying.GetComponent<S_ConObj_UndyingHero_Buff>().InitUndyingBuff(_initInfo);
        // controllerTower is set after InitUndyingBuff, so the buff's initialization cannot rely
        // on it.
        undying.GetComponent<S_ConObj_UndyingHero_Buff>().controllerTower = this.controllerTower;

        // Remove old inst
        if(controllerTower.consumableInstance != null)
        {
            // A tower holds one consumable instance at a time; the new buff replaces and destroys
            // the old one.
            Destroy(controllerTower.consumableInstance.gameObject);
        }
        controllerTower.consumableInstance = undying;
    }
}
