using System;

/// <summary>
/// Energy and card-draw settings of a battle player (a class: both players share one instance).
/// </summary>
[Serializable]
public class PlayerBattleSettings
{
    public int minEnergy;
    public int maxEnergy;
    public int initialEnergy;
    public float initialDrawWaitTime;
    public float refillDrawWaitTime;
}
