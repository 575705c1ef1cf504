using System;

/// <summary>
/// Hours, minutes and seconds left on a chest countdown.
/// </summary>
[Serializable]
public class Timer
{
    public int hour;
    public int mins;
    public int sec;
}
