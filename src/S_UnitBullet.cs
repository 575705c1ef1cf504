/*
 * Base projectile for unit attacks. After InitializeBullet or InitializeSpecialBullet sets the
 * owner, type and damage, a 2D trigger contact with another tower's object is dispatched by its
 * towerObjectType to a virtual handler. The default unit and battery handlers deal shotDamage with
 * the stored critical flag, create the optional impact and destroy the bullet, while hits on
 * bullets do nothing unless overridden. BulletDecay destroys the bullet after its lifetime if
 * nothing else has.
 */
using System.Collections;
using UnityEngine;

public class S_UnitBullet : S_TowerObject {
	//Stats
	[Header("Bullet Stats (View Only)")]
	[SerializeField] protected double shotDamage;
	[SerializeField] protected BulletInfo info;
	[SerializeField] protected bool isCritical;

	[HideInInspector] public BulletType type;
	[HideInInspector] public GameObject visualInst;

	//Prefabs
	[Header("Prefabs")]
	public GameObject impactPrefab;

	protected virtual void Awake(){
		towerObjectType = TowerObjectType.BULLET;
	}

	/*PREFAB METHODS*/
	protected virtual void CreateImpact(){
		if (impactPrefab != null){
			Instantiate(impactPrefab,transform.position,Quaternion.identity);
		}
	}
	protected virtual void CreateImpact(Vector3 position){
		if (impactPrefab != null){
			Instantiate(impactPrefab,position,Quaternion.identity);
		}
	}
	/*END PREFAB METHODS*/

	/*BULLET METHODS*/
	virtual public void OnTriggerEnter2D (Collider2D other) {
		var instance = other.GetComponent<S_TowerObject>();

		if (instance != null && instance.towerId != towerId){
			switch (instance.towerObjectType){
			case TowerObjectType.UNIT:
				this.OnHitUnit((S_Unit) instance);
				break;
			case TowerObjectType.BATTERY:
				this.OnHitBattery((S_BattleBattery) instance);
				break;
			case TowerObjectType.BULLET:
				this.OnHitBullet((S_UnitBullet) instance);
				break;
			}
		}
	}
	virtual public void InitializeBullet(C_Tower controllerTower, double baseDamage, BulletInfo info, BulletType type){
		this.towerId = controllerTower.towerId;
		this.controllerTower = controllerTower;
		this.type = type;

		// With no info, the base damage is used uncharged and isCritical keeps its serialized value.
		if(info == null)
		{
			shotDamage = baseDamage;
			return;
		}

		//Calculate shot damage
		shotDamage = baseDamage * G_FormulaOne.GetBulletFinalDamage(info.chargeCount);
		// Four or more charges make the shot critical; three or fewer leave isCritical false.
		isCritical = (info.chargeCount > 3) ? true : false;
	}
	public void InitializeSpecialBullet(C_Tower controllerTower, double shotDamage, BulletType type){
		this.towerId = controllerTower.towerId;
		this.controllerTower = controllerTower;
		this.type = type;
		this.shotDamage = shotDamage;
		// Special bullets always count as critical hits and take their damage as given, with no
		// charge scaling.
		this.isCritical = true;
	}
    virtual public IEnumerator BulletDecay(float lifetime){
		yield return new WaitForSeconds(lifetime);

		//Destroy bullet if not exists already
		if (this != null){
			Destroy(this.gameObject);
		}
	}
	virtual public void DestroyBulletImmediately(bool createImpact){
		if (createImpact){
			this.CreateImpact();
		}

		Destroy(this.gameObject);
		Destroy(this);
	}


	virtual protected void OnHitUnit(S_Unit unit) {
		//Deal damage
		unit.TakeDamage(shotDamage,isCritical);
		//Create FX & Destroy gameobject
		CreateImpact();

		Destroy(this.gameObject);
		Destroy(this);
	}
	/// <summary>
	/// Overload that deals the given damage with no impact and no self-destruction; the trigger
	/// dispatch does not call it.
	/// </summary>
	virtual protected void OnHitUnit(S_Unit unit,int dmgTaken) {
		//Deal damage
		unit.TakeDamage(dmgTaken, isCritical);
	}
	virtual protected void OnHitBattery(S_BattleBattery battery){
		battery.TakeDamage(shotDamage, isCritical);
		CreateImpact();

		Destroy(this.gameObject);
		Destroy(this);
	}
	virtual protected void OnHitBullet (S_UnitBullet bullet){}
	/*END BULLET METHODS*/
}
