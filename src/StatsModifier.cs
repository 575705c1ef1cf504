/*
 * Defines timed stat modifiers. Each carries a duration, an optional effect object and an end
 * callback. The two abstract middle classes fix the stacking rule, REPLACE or ADDITIVE, and
 * DamageTakenSM and SkillGainSM add their amount and name. StatsModifierContainer counts down the
 * durations and applies the stacking rule.
 */
using System;
using UnityEngine;


public abstract class StatsModifier
{
    public int id;
    public StatsModifierName modName;
    public StatsModifierStackType stackType;

    public float statsModDuration;
    public GameObject statsModInstance;
    public Action OnStatsModEnd;

    public StatsModifier(float statsModDuration, GameObject statsModInstance, Action OnStatsModEnd)
    {
        // Random.Range with int bounds excludes the top, so ids fall between 1000 and 9998.
        this.id = UnityEngine.Random.Range(1000, 9999);
        this.statsModDuration = statsModDuration;
        this.statsModInstance = statsModInstance;
        this.OnStatsModEnd = OnStatsModEnd;
    }
}

public abstract class StatsModifierST_Replace : StatsModifier
{
    public Action OnStatsModReplaced;

    /// <summary>
    /// OnStatsModReplaced runs when a newer modifier with the same name takes this one's place in
    /// the container.
    /// </summary>
    public StatsModifierST_Replace(float statsModDuration, GameObject statsModInstance, Action OnStatsModEnd, 
        Action OnStatsModReplaced) : base(statsModDuration, statsModInstance, OnStatsModEnd)
    {
        this.stackType = StatsModifierStackType.REPLACE;
        this.OnStatsModReplaced = OnStatsModReplaced;
    }
}

 

public abstract class StatsModifierST_Additive : StatsModifier
{
    public Action OnStatsModReplaced;

    public StatsModifierST_Additive(float statsModDuration, GameObject statsModInstance, Action OnStatsModEnd) :
        base(statsModDuration, statsModInstance, OnStatsModEnd)
    {
        this.stackType = StatsModifierStackType.ADDITIVE;
    }
}

/// <summary>
/// Its amount is summed with every other active damage-taken modifier.
/// </summary>
public class DamageTakenSM : StatsModifierST_Additive
{
    public double damageTakenMod;

    public DamageTakenSM(double damageTakenMod, float statsModDuration, GameObject statsModInstance,
        Action OnStatsModEnd) :
        base(statsModDuration, statsModInstance, OnStatsModEnd)
    {
        this.modName = StatsModifierName.DAMAGE_TAKEN;
        this.damageTakenMod = damageTakenMod;
    }
}

public class SkillGainSM : StatsModifierST_Replace
{
    public int skillGainMod;

    public SkillGainSM(int skillGainMod, float statsModDuration, GameObject statsModInstance,
        Action OnStatsModEnd, Action OnStatsModReplaced) :
        base(statsModDuration, statsModInstance, OnStatsModEnd, OnStatsModReplaced)
    {
        this.modName = StatsModifierName.SKILL_GAIN;
        this.skillGainMod = skillGainMod;
    }
}
