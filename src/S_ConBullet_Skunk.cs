/*
 * Poison effect attached to a single unit. From Start, it damages unitToBeDmg every secondsPerTick
 * seconds. A second coroutine counts whole seconds in currentSeconds, and the damage loop runs
 * while that count is within the poison duration. When the loop ends, the End animation plays.
 * S_ConObj_Skunk sets currentSeconds back to 0 when the same unit is hit again, which extends a
 * running poison instead of adding a second one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_ConBullet_Skunk : S_Consumable
{
    public S_Unit unitToBeDmg;
    public int currentSeconds;

    [Header("Bullet Settings")]
    public int numberOfTicks;
    public int secondsPerTick;
    public float dmgPercentPerTick;

    private int _poisonDuration;

    void Start()
    {
        currentSeconds = 0;
        // The duration is measured from the first tick, hence numberOfTicks - 1: 5 ticks of 2
        // seconds give 8.
        _poisonDuration = (numberOfTicks - 1) * secondsPerTick;

        StartCoroutine(DamageUnit());
    }

    private IEnumerator DamageUnit()
    {
        // Runs alongside the damage loop, so currentSeconds advances once per second no matter how
        // long secondsPerTick is.
        StartCoroutine(StartDuration());
        while (currentSeconds <= _poisonDuration)
        {
            yield return new WaitForSeconds(secondsPerTick);
            // Damage scales with the target's maximum health: 0.05 per tick against 200 maximum
            // health deals 10.
            unitToBeDmg.TakeDamage(dmgPercentPerTick * unitToBeDmg.MaxHealth, true);

            yield return null;
        }
        GetComponent<Animator>().Play("End");
    }

    /// <summary>
    /// Empty override, so touching the poison object starts nothing of its own.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other)
    {
    }

    IEnumerator StartDuration()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            currentSeconds++;
            yield return null;
        }
    }

    protected override void OnHitUnit(S_Unit unit) { }
    protected override void OnHitBattery(S_BattleBattery battery) { }
}
