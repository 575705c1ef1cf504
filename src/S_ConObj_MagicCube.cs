/*
 * Activation object for the cube. On Start it plays a sound and, for a player-controlled tower
 * only, attaches an energy effect under the hand panel, or refreshes the existing one so only one
 * runs at a time. Contacts with units, batteries and bullets do nothing.
 */
using UnityEngine;
using TowerControlType = ControlPanelType;

public class S_ConObj_MagicCube : S_Consumable
{
    public GameObject energyEffect;
    public GameObject tangramEffect;

    private void Start()
    {
        ActivatePowerUp();

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_MagicCube);
        }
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

    private void ActivatePowerUp()
    {
        // Other control types get no effect, because the energy component casts its tower control
        // to the player type.
        if (controllerTower.controlType == TowerControlType.PLAYER)
        {
            // Finds an existing effect by Unity's "(Clone)" instance name.
            Transform currEffectInstTrans = ((C_TowerControl_Player)controllerTower.towerControl).panelHand.transform.Find(energyEffect.name + "(Clone)");

            if (currEffectInstTrans == null)
            {
                GameObject currEffectInst = Instantiate(energyEffect);
                currEffectInst.transform.SetParent(((C_TowerControl_Player)controllerTower.towerControl).panelHand.transform, false);
                currEffectInst.GetComponent<S_ConEnergy_MagicCube>().InitMagicCube(controllerTower);
            }
            else
            {
                currEffectInstTrans.gameObject.GetComponent<S_ConEnergy_MagicCube>().RefreshEnergyDuration();
            }

            Debug.Log("Instantiate Power up ...");
        }
    }
}
