/*
 * Keeps the active stat modifiers of one owner and the totals derived from them. AddStatsModifier
 * inserts or replaces a modifier, and UpdateStatsModList counts durations down and drops expired
 * ones. Both end in OnStatsModifierListChanged, which recomputes the affected total and refreshes
 * statsModCount.
 */
using System.Collections.Generic;
using System;


public class StatsModifierContainer
{
    /// <summary>
    /// Cached list length used by the loops; it is refreshed at the end of
    /// OnStatsModifierListChanged, which runs after every add and after any pass that removed
    /// entries.
    /// </summary>
    int statsModCount;

    int _skillGainModValue;
    double _damageTakenModValue;
    List<StatsModifierName> _cleanerList;
    List<StatsModifier> _statsModList;

    public StatsModifierContainer()
    {
        _cleanerList = new List<StatsModifierName>();
        _statsModList = new List<StatsModifier>();
        _damageTakenModValue = 0;
    }

    public double DamageTakenModValue
    {
        get { return _damageTakenModValue; }
    }

    public int SkillGainModValue
    {
        get { return _skillGainModValue; }
    }

    public int ModCount
    {
        get { return _statsModList.Count; }
    }

    /// <summary>
    /// A REPLACE modifier overwrites any entry with the same name in place and calls the old one's
    /// OnStatsModReplaced, but not its OnStatsModEnd. When there is no match, and for additive
    /// modifiers, the new one is appended.
    /// </summary>
    public void AddStatsModifier(StatsModifier sm)
    {
        if (sm.stackType == StatsModifierStackType.REPLACE)
        {
            bool doesExist = false;
            StatsModifier currentSm = null;

            for (int i = 0; i < statsModCount; i++)
            {
                currentSm = _statsModList[i];
                if (currentSm.modName == sm.modName)
                {
                    //Execute action on replaced
                    if (((StatsModifierST_Replace)currentSm).OnStatsModReplaced != null)
                        ((StatsModifierST_Replace)currentSm).OnStatsModReplaced();

                    _statsModList[i] = sm;
                    doesExist = true;
                }
            }
            
            if (!doesExist)
            {
                _statsModList.Add(sm);
            }
        }
        else
        {
            _statsModList.Add(sm);
        }

        OnStatsModifierListChanged(sm.modName);
    }

    /// <summary>
    /// Walks backward so RemoveAt does not shift entries not yet visited. A modifier with 1.5 left
    /// and 0.5 elapsed per call is removed on the third call, when it reaches 0.
    /// </summary>
    public void UpdateStatsModList(float timeElapsed)
    {
        if (statsModCount == 0)
            return;

        StatsModifier sm = null;
        _cleanerList.Clear();
        for (int i = statsModCount - 1; i >= 0; i--)
        {
            sm = _statsModList[i];
            sm.statsModDuration -= timeElapsed;

            if (sm.statsModDuration <= 0)
            {
                _statsModList.RemoveAt(i);
                // Each expired name is listed once, so its total is recomputed once however many
                // modifiers of that name ended.
                if (!_cleanerList.Contains(sm.modName))
                {
                    _cleanerList.Add(sm.modName);
                }

                //Execute action on mod end
                if (sm.OnStatsModEnd != null)
                    sm.OnStatsModEnd();
            }
        }

        foreach (StatsModifierName type in _cleanerList)
        {
            OnStatsModifierListChanged(type);
        }
        _cleanerList.Clear();
    }

    public void OnStatsModifierListChanged(StatsModifierName modName)
    {
        switch (modName)
        {
            case StatsModifierName.DAMAGE_TAKEN:
                // Damage-taken amounts add up: 0.2 and 0.3 give 0.5.
                _damageTakenModValue = 0;
                foreach (StatsModifier sm in _statsModList)
                {
                    if (sm.modName == StatsModifierName.DAMAGE_TAKEN)
                    {
                        _damageTakenModValue += ((DamageTakenSM)sm).damageTakenMod;
                    }
                }
                break;

            case StatsModifierName.SKILL_GAIN:
                // Skill gain is assigned, not summed, so the last matching entry in the list wins.
                _skillGainModValue = 0;
                foreach (StatsModifier sm in _statsModList)
                {
                    if (sm.modName == StatsModifierName.SKILL_GAIN)
                    {
                        _skillGainModValue = ((SkillGainSM)sm).skillGainMod;
                    }
                }
                break;
                
        }
        statsModCount = _statsModList.Count;
    }
}
