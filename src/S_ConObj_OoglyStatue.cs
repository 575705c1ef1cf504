/*
 * Statue dropped on the grid. Initialization mirrors it to the tower's facing and plays a sound.
 * Each tile of its own tower that it touches is cleared, and the first such tile's grid is
 * remembered. OnDropDone then refills that grid once and plays the impact sound.
 */
using UnityEngine;

public class S_ConObj_OoglyStatue : S_Consumable
{
    private C_Grid _controllerGrid;

    public override void InitializeConsumableObject(params object[] args)
    {
        Vector3 flipAxis = new Vector3(controllerTower.direction.x, 1, 1);
        transform.localScale = Vector3.Scale(transform.localScale, flipAxis);

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_OoglyStatue);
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

    protected override void OnHitTile(S_Tile_TowerObject tile)
    {
        // Tiles of other towers are ignored.
        if(tile.towerId == towerId)
        {
            S_Tile targetTile = tile.GetComponent<S_Tile>();
            targetTile.controllerGrid.ClearTile(targetTile.XInfo, targetTile.YInfo, false, true);

            if(_controllerGrid == null)
            {
                _controllerGrid = targetTile.controllerGrid;
            }
        }
    }

    public void OnDropDone()
    {
        // If no own tile was touched, no grid is known and no refill happens.
        if (_controllerGrid != null)
        {
            _controllerGrid.DoFill();
        }

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_OoglyStatue_Impact);
        }
    }
}
