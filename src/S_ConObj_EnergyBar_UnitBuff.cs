/*
 * Pickup that, on touching a unit of its own tower, attaches an aura visual to that unit, gives it
 * a timed skill-gain modifier and removes itself. Units of other towers, batteries and bullets are
 * ignored.
 */
using UnityEngine;

public class S_ConObj_EnergyBar_UnitBuff : S_Consumable {
    [Header("Consumable Setting")]
    public int skillGainIncrement;
    public float duration;

    public GameObject visualPrefab;

    protected override void OnHitBattery(S_BattleBattery battery) { }
    protected override void OnHitBullet(S_UnitBullet bullet) { }
    protected override void OnHitUnit(S_Unit unit) {
        if(unit.towerId == towerId) {
            if (Locator.AudioManager != null)
            {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Energybar);
            }

            GameObject visualInst = Instantiate(visualPrefab, transform.position, Quaternion.identity);
            // Passing true keeps the spawn point's world position while making the aura follow the
            // unit.
            visualInst.transform.SetParent(unit.transform, true);

            Vector3 direction = controllerTower.direction;

            // Multiplying the x scale by the tower's direction.x mirrors the aura when that
            // component is negative.
            visualInst.transform.localScale = Vector3.Scale(visualInst.transform.localScale, new Vector3(direction.x, 1f, 1f));

            visualInst.GetComponent<Animator>().SetInteger("AuraColorCode", (int)unit.heroType);

            // Both callbacks play the aura's End state.
            unit.AddStatsModifier(new SkillGainSM(skillGainIncrement, duration, null
                , delegate ()
                {
                    visualInst.GetComponent<Animator>().Play("End");
                }
                , delegate ()
                {
                    visualInst.GetComponent<Animator>().Play("End");
                }));

            Destroy(gameObject);
        }
    }
}
