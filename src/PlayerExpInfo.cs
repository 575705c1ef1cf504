using System;

/// <summary>
/// One row of the level table: the experience needed for the level.
/// </summary>
[Serializable]
public class PlayerExpInfo
{
    public int level;
    public int expNeeded;
}
