/*
 * Claw hook animation, started by InitTheClaw in one of two modes. Pull mode descends from above,
 * grabs, then rises, dragging the target unit with it, and finally destroys that unit. Drop mode
 * carries the unit down from above, sets it at its original position, then rises and destroys
 * itself. Heights are measured from the hook's position when the routine starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_ConObj_TheClaw_Hook : MonoBehaviour
{
    public float startingOffsetY;
    public float pullYDistance;
    public float pullSpeed;
    public float dropSpeed;

    private S_Unit _targetUnit;

    /// <summary>
    /// Needs a target unit, and the hook's current position must already be where the grab or drop
    /// happens, because both routines read it as their origin.
    /// </summary>
    public void InitTheClaw(S_Unit thisUnit, bool isPull)
    {
        _targetUnit = thisUnit;

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Claw_Move);
        }

        if (isPull)
        {
            StartCoroutine(PullRoutine());
        }
        else
        {
            StartCoroutine(DropRoutine());
        }
    }

    private IEnumerator DropRoutine()
    {
        // original size
        float originY = this.transform.position.y;
        // startY already includes originY, so it is the absolute start height.
        float startY = originY + startingOffsetY;
        float targetY = this.transform.position.y + pullYDistance;
        // The hook-to-unit offset is measured once, so the unit follows the hook at a fixed
        // distance during the move.
        Vector3 unitPosOffset = this.transform.position - _targetUnit.transform.position;
        Vector3 targetOriginPos = _targetUnit.transform.position;

        Vector3 tempPos = this.transform.position;
        tempPos.y = startY;
        this.transform.position = tempPos;

        // animate down
        Vector3 targetEndPos = this.transform.position;
        // In drop mode the unit is moved up with the hook before the descent, so it appears to
        // arrive with the claw.
        _targetUnit.transform.position = this.transform.position;
        while (this.transform.position.y > originY)
        {
            yield return null;
            // Falls at dropSpeed units per second: a startingOffsetY of 5 at a dropSpeed of 10
            // reaches the origin in about half a second.
            targetEndPos.y -= dropSpeed * Time.deltaTime;
            this.transform.position = targetEndPos;
            if (_targetUnit != null) { _targetUnit.transform.position = targetEndPos - unitPosOffset; }
        }

        // parent to unit being lifted
        if (_targetUnit != null) { _targetUnit.transform.position = targetOriginPos; }
        // Both are snapped to the unit's position from before the animation, which undoes any
        // overshoot from the last frame.
        this.transform.position = targetOriginPos;

        // animation event playcd
        this.GetComponent<Animator>().Play("ACl_ClawEnd");

        // Drop unit sound
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Claw_Place);
        }

        // wait for a sec
        yield return new WaitForSeconds(0.5f);

        // animate up
        while (this.transform.position.y < targetY)
        {
            yield return null;
            // The rise continues from the last descent height and ends once the hook passes origin
            // height plus pullYDistance.
            targetEndPos.y += pullSpeed * Time.deltaTime;
            this.transform.position = targetEndPos;
        }

        // destroy self
        Destroy(this.gameObject);
        yield return null;
    }

    private IEnumerator PullRoutine()
    {
        // return if unit destroyed
        if (_targetUnit == null) { yield break; }

        // original size
        float originY = this.transform.position.y;
        float startY = originY + startingOffsetY;
        float targetY = this.transform.position.y + pullYDistance;
        // Measured at the start, so the lifted unit keeps this offset from the hook.
        Vector3 unitPosOffset = this.transform.position - _targetUnit.transform.position;
        Vector3 targetOriginPos = _targetUnit.transform.position;

        Vector3 tempPos = this.transform.position;
        tempPos.y = startY;
        this.transform.position = tempPos;

        // animate down
        Vector3 targetEndPos = this.transform.position;
        while (this.transform.position.y > originY)
        {
            yield return null;
            // Only the hook descends here; the unit stays put until the grab.
            targetEndPos.y -= pullSpeed * Time.deltaTime;
            this.transform.position = targetEndPos;
        }

        // animation event playcd
        this.transform.position = targetOriginPos;
        // The hook is placed at the unit's position before the grab animation starts.
        this.GetComponent<Animator>().Play("ACl_ClawStart");

        // Grab Unit
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Claw_Grab);
        }

        // wait for a sec
        yield return new WaitForSeconds(0.5f);

        // animate up
        while (this.transform.position.y < targetY)
        {
            yield return null;
            targetEndPos.y += pullSpeed * Time.deltaTime;
            // The hook and unit rise together at pullSpeed until the hook passes origin height
            // plus pullYDistance.
            this.transform.position = targetEndPos;

            // parent to unit being lifted
            if(_targetUnit != null) { _targetUnit.transform.position = targetEndPos - unitPosOffset; }
        }

        // destroy unit
        if (_targetUnit != null)
        {
            // CALL THIS METHOD BEFORE DESTROYING
            _targetUnit.OnUnitDestroyed();
            // When the hook is a child of this unit, as S_ConObj_TheClaw creates it, destroying
            // the unit also removes the hook.
            Destroy(_targetUnit.gameObject);
        }
    }
}
