/*
 * Base for units summoned for a tower that fire on a fixed cooldown. Awake caches the Animator and
 * marks the object as a calling unit, and Start launches ShootRoutine, which calls the overridable
 * Shoot at once and then every attackCooldown seconds while the object lives.
 * InitializeCallingUnit copies the tower's id, control type and attack direction, and Decay
 * destroys the unit after its lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_CallingUnit : S_TowerObject
{
    protected Animator anim;
    protected CallingUnitType unitType;
    protected Vector3 attackDirection;

    [Header("Calling Unit Generic Settings")]
    public Transform transShotSpawn;
    public float attackCooldown;
    public float unitLifeTime;

    protected virtual void Awake()
    {
        anim = GetComponent<Animator>();
        towerObjectType = TowerObjectType.CALLING_UNIT;
    }

    protected virtual void Start()
    {
        StartCoroutine(ShootRoutine());
    }

    public void InitializeCallingUnit(C_Tower controllerTower, CallingUnitType type)
    {
        // With a null tower only the unit type is set, leaving attackDirection at zero.
        if (controllerTower != null)
        {
            this.towerId = controllerTower.towerId;
            this.controlType = controllerTower.controlType;
            this.controllerTower = controllerTower;
            this.attackDirection = controllerTower.direction;
        }
        this.unitType = type;
    }

    //SELFDESTROY in time
    public virtual IEnumerator Decay(float lifetime)
    {
        // A lifetime of zero or less means this routine never destroys the unit.
        if (lifetime <= 0)
        {
            yield break;
        }
        yield return new WaitForSeconds(lifetime);
        // Unity's overloaded null check is false once the object was destroyed during the wait, so
        // it is not destroyed twice.
        if (this != null)
        {
            Destroy(this.gameObject);
        }
    }

    public virtual IEnumerator ShootRoutine()
    {
        while (true)
        {
            Shoot();
            yield return new WaitForSeconds(attackCooldown);
        }
    }

    /// <summary>
    /// Hooks for subclasses; the base versions do nothing.
    /// </summary>
    public virtual void Shoot() { }
    public virtual void OnShootEnd() { }
}
