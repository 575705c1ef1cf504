/*
 * Base for dropped consumable objects. It tags itself as a consumable, and when its trigger
 * touches another tower object it dispatches on that object's type to the matching virtual
 * handler, which subclasses override. Initialize supplies the owning tower that subclasses read.
 */
using UnityEngine;
using System.Collections;

public class S_Consumable : S_TowerObject
{
    public void Initialize(C_Tower controllerTower)
    {
        this.controllerTower = controllerTower;
    }

    /// <summary>
    /// Subclasses that override Awake must call this base version, or the type tag stays unset.
    /// </summary>
    protected virtual void Awake()
    {
        towerObjectType = TowerObjectType.CONSUMABLE;
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        S_TowerObject component = other.GetComponent<S_TowerObject>();
        if (component != null)
        {
            // Each cast assumes the type tag matches the component's class. Other consumables and
            // unknown types fall to default and are ignored.
            switch (component.towerObjectType)
            {
                case TowerObjectType.UNIT:
                    OnHitUnit((S_Unit)component);
                    break;
                case TowerObjectType.BATTERY:
                    OnHitBattery((S_BattleBattery)component);
                    break;
                case TowerObjectType.BULLET:
                    OnHitBullet((S_UnitBullet)component);
                    break;
                case TowerObjectType.TILE:
                    OnHitTile((S_Tile_TowerObject)component);
                    break;
                default:
                    break;
            }
            
        }
    }

    public virtual void InitializeConsumableObject(params object[] args)
    {

    }

    public IEnumerator Decay(float duration)
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }

    protected virtual void OnHitBattery(S_BattleBattery battery)
    {

    }

    protected virtual void OnHitBullet(S_UnitBullet bullet)
    {

    }

    protected virtual void OnHitUnit(S_Unit unit)
    {
        
    }

    protected virtual void OnHitTile(S_Tile_TowerObject tile)
    {

    }
}
