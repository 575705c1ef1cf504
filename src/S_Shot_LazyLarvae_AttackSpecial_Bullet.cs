/*
 * A larva projectile that damages any unit or battery it touches, creates an impact and plays a
 * sound. It destroys itself on contact only when destroyOnContact is set. Accelerate copies
 * targetVelocity onto its rigidbody.
 */
using UnityEngine;

public class S_Shot_LazyLarvae_AttackSpecial_Bullet : S_UnitBullet
{
	public bool destroyOnContact;
	[HideInInspector]
	public Vector3 targetVelocity;

	protected override void OnHitUnit (S_Unit unit)
	{
		unit.TakeDamage (shotDamage, true);

		CreateImpact (unit.transform.position);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Impact);
		}
		// With destroyOnContact false the shot keeps moving and can damage several targets in
		// turn.
		if (destroyOnContact) {
			Destroy (gameObject);
			Destroy (this);
		}
	}

	protected override void OnHitBattery (S_BattleBattery battery)
	{
		battery.TakeDamage (shotDamage, true);

		CreateImpact (battery.transform.position);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Impact);
		}
		if (destroyOnContact) {
			Destroy (gameObject);
			Destroy (this);
		}
	}

	public void Accelerate ()
	{
		GetComponent<Rigidbody2D> ().velocity = targetVelocity;
	}
}
