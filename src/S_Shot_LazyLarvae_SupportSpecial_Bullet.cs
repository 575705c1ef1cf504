/*
 * A web that lifts a stunned unit, drops it and then damages it. PullUp starts PullRoutine, which
 * moves the web and its target up by pullYDistance at pullSpeed, back down at dropSpeed, puts the
 * unit back where it started, clears its immunity and applies shotDamage before playing the end
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_Shot_LazyLarvae_SupportSpecial_Bullet : S_UnitBullet
{
	public float stunDuration;
	public float pullYDistance;
	public float pullSpeed;
	public float dropSpeed;
	public Transform targetUnit;

	/// <summary>
	/// All hit callbacks are empty, so the web deals no contact damage; its damage lands only at
	/// the end of the pull.
	/// </summary>
	protected override void OnHitUnit (S_Unit unit){}
	protected override void OnHitBattery (S_BattleBattery battery){}
	protected override void OnHitBullet (S_UnitBullet bullet){}
	IEnumerator PullRoutine ()
	{
		// Without a target the web goes straight to its end animation.
		if (targetUnit == null) {
			GetComponent<Animator>().Play("SupportSpecial_End");
			yield break;
		}

		float originY = transform.position.y;
		float targetY = transform.position.y + pullYDistance;

		Vector3 targetEndPos = transform.position;
		// Keeping this offset holds the unit in the same place relative to the web while both
		// move.
		Vector3 unitPosOffset = transform.position - targetUnit.position;
		Vector3 targetOriginPos = targetUnit.position;

		// Example: pullYDistance 3 and pullSpeed 6 lift for about 0.5 seconds; a pullYDistance of
		// 0 or less skips the lift.
		while (transform.position.y < targetY) {
			yield return null;

			// Each step is taken after a frame wait, so the web can pass targetY by up to one
			// frame's movement.
			targetEndPos.y += pullSpeed * Time.deltaTime;
			transform.position = targetEndPos;

			// A target destroyed mid-pull stops moving while the web finishes its motion.
			if(targetUnit != null)
				targetUnit.position = targetEndPos - unitPosOffset;
		}

		// The drop can also end up to one frame's movement below originY.
		while (transform.position.y > originY) {
			yield return null;

			targetEndPos.y -= dropSpeed * Time.deltaTime;
			transform.position = targetEndPos;

			if(targetUnit != null)
				targetUnit.position = targetEndPos - unitPosOffset;
		}

		if (targetUnit != null) {
			// Snapping to the recorded start position undoes any overshoot from the frame-sized
			// steps.
			targetUnit.position = targetOriginPos;
			// Immunity is cleared before the damage is applied.
			targetUnit.GetComponent<S_Unit> ().SetUnitImmunity (false);
			targetUnit.GetComponent<S_Unit>().TakeDamage(shotDamage, true);
		}


		GetComponent<Animator>().Play("SupportSpecial_End");
	}

	public void PullUp ()
	{
		StartCoroutine (PullRoutine());
	}

	public void PlaySFX()
	{
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Skill_Support_Trap);
		}	
	}
	public void DropSFX()
	{
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Larva_Skill_Support_Drop);
		}			
	}
}
