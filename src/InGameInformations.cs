/*
 * Defines the payload classes, mostly EventArgs subclasses, that battle code passes with events
 * and shows in the inspector: damage, unit, energy, card, core, timer, regen and result
 * information. Two of them, BatteryState and EnergyState, keep their value clamped to a fixed
 * range and start full. BattleResult also carries key tags that can be looked up by name, and
 * PlayHeroInfo can be rebuilt from a flat int array.
 */
using System;
using UnityEngine;

[Serializable]
public class TooltipInfo
{
    public TooltipObject tooltipType;
    /// <summary>
    /// The TextArea attribute gives the inspector a box of one to eight lines for the tip.
    /// </summary>
    [TextArea(1, 8)]
    public string tipText;
}

[Serializable]
public class ConsumableSelectionInfo : EventArgs
{
    public ConsumableType consType;
}

 

[Serializable]
public class DamageInfo : EventArgs
{
    public S_TowerObject towerObj;
    public double damage;
    public bool isCritical;

    public DamageInfo(double damage, S_TowerObject towerObject, bool isCritical)
    {
        this.damage = damage;
        this.towerObj = towerObject;
        this.isCritical = isCritical;
    }
}

[Serializable]
public class UnitStateInfo : EventArgs
{
    public S_Unit unit;

    public UnitStateInfo(S_Unit unit)
    {
        this.unit = unit;
    }
}

[Serializable]
public class EnergyDeductInfo : EventArgs
{
    public Vector3 pos;
    public int count;

    public EnergyDeductInfo(int count, Vector3 pos)
    {
        this.count = count;
        this.pos = pos;
    }
}

/// <summary>
/// Every write through Value clamps to the range minValue to maxValue and recomputes the normalized
/// value. With a range of 0 to 200, setting 250 stores 200 and normalizes to 1, and setting 50
/// gives 0.25.
/// </summary>
[Serializable]
public class BatteryState : EventArgs
{
    /// <summary>
    /// Serialized so the inspector shows the private backing fields.
    /// </summary>
    [SerializeField]
    double _value;
    [SerializeField]
    double _normalizedValue;
    public readonly double minValue;
    public readonly double maxValue;

    public BatteryState(double minValue, double maxValue)
    {
        this.minValue = minValue;
        this.maxValue = maxValue;
        // Goes through the setter, so the normalized value is 1 from the start.
        Value = maxValue;
    }

    public double Value
    {
        get { return _value; }
        set
        {
            _value = value;
            if (_value > maxValue)
            {
                _value = maxValue;
            }
            else if (_value < minValue)
            {
                _value = minValue;
            }

            _normalizedValue = (_value - minValue)/(maxValue - minValue);
        }
    }

    public double NormalizedValue
    {
        get { return _normalizedValue; }
    }
}

public class CollisionInfo : EventArgs
{
}
 

[Serializable]
public class BattleCardInfo : EventArgs
{
    public HeroId heroId;
    public int level;
    public int energyCost;
}

public class BattleHandChangeInfo : EventArgs
{
    public int cardAmountChange;
}

/// <summary>
/// Integer counterpart of BatteryState without a normalized value; with a range of 0 to 10, setting
/// -3 stores 0.
/// </summary>
[Serializable]
public class EnergyState : EventArgs
{
    [SerializeField]
    int _value;
    public readonly int minValue;
    public readonly int maxValue;

    public EnergyState(int minValue, int maxValue)
    {
        this.minValue = minValue;
        this.maxValue = maxValue;
        Value = maxValue;
    }

    public int Value
    {
        get { return _value; }
        set
        {
            _value = value;
            if (_value > maxValue)
            {
                _value = maxValue;
            }
            else if (_value < minValue)
            {
                _value = minValue;
            }
        }
    }

    /// <summary>
    /// True only when the clamped value sits exactly at maxValue.
    /// </summary>
    public bool EnergyFull
    {
        get { return Value == maxValue; }
    }
}

public class PlayHeroInfo : EventArgs
{
    public int platformId;
    public int energyCost;
    public int heroLevel;
    public int heroId;

    public PlayHeroInfo(HeroCard cardInfo, int platformId)
    {
        this.platformId = platformId;
        this.energyCost = cardInfo.energyCost;
        this.heroLevel = cardInfo.level;
        // Stored as an int, matching the int array constructor.
        this.heroId = (int)cardInfo.heroId;
    }

    /// <summary>
    /// Expects at least four entries in the order platformId, energyCost, heroLevel, heroId, the
    /// same fields the card constructor fills; a shorter array throws IndexOutOfRangeException.
    /// </summary>
    public PlayHeroInfo(int[] data)
    {
        this.platformId = data[0];
        this.energyCost = data[1];
        this.heroLevel = data[2];
        this.heroId = data[3];
    }
}

[Serializable]
public class SpecialBulletState : EventArgs
{
    public int count;
    public int specialMaxAmmo;

    public SpecialBulletState(int initialCount, int specialMax)
    {
        this.count = initialCount;
        this.specialMaxAmmo = specialMax;
    }
}

[Serializable]
public class CoreStateChangeInfo : EventArgs
{
    public int towerId;
    public int coreCount;

    public CoreStateChangeInfo(int towerId, int coreCount)
    {
        this.towerId = towerId;
        this.coreCount = coreCount;
    }
}

[Serializable]
public class GameTimeInfo : EventArgs
{
    public float timeLeft;
}

[Serializable]
public class RegenInfo : EventArgs
{
    public int towerId;
    public double regenAmount;
}

[Serializable]
public class BattleResult : EventArgs
{
    public bool chestGranted;
    public int winnerId;
    public AreaId areaId;
    public PlayerBattleScore playerLeft;
    public PlayerBattleScore playerRight;
    public BattleReward reward;
    public BattlePenalty penalty;
    public KeyTag[] tags;

    /// <summary>
    /// An area of NONE is stored as DIMENSION_1, so a result never keeps NONE; chestGranted starts
    /// false.
    /// </summary>
    public BattleResult(int winnerId, AreaId areaId, PlayerBattleScore playerLeft, PlayerBattleScore playerRight, BattleReward reward, BattlePenalty penalty, KeyTag[] tags)
    {
        this.winnerId = winnerId;
        this.areaId = areaId;
        if (this.areaId == AreaId.NONE)
        {
            this.areaId = AreaId.DIMENSION_1;
        }
        this.playerLeft = playerLeft;
        this.playerRight = playerRight;
        this.reward = reward;
        this.penalty = penalty;
        this.tags = tags;
        this.chestGranted = false;
    }

    /// <summary>
    /// Searches the tags in order; a null or empty array gives false.
    /// </summary>
    public bool ContainsTag(string value)
    {
        if (tags == null)
        {
            return false;
        }

        if (tags.Length <= 0)
        {
            return false;
        }

        foreach (KeyTag tag in tags)
        {
            if (tag.tagName == value)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the value of the first tag whose name matches, or null when tags are null, empty or
    /// have no match.
    /// </summary>
    public string GetTagValue(string value)
    {
        if (tags == null)
        {
            return null;
        }
        if (tags.Length <= 0)
        {
            return null;
        }
        foreach (KeyTag tag in tags)
        {
            if (tag.tagName == value)
            {
                return tag.tagValue;
            }
        }
        return null;
    }
}

[Serializable]
public class TowerFlag : EventArgs
{
    public int towerId;
    public bool value;

    public TowerFlag(int towerId, bool value)
    {
        this.towerId = towerId;
        this.value = value;
    }
}
