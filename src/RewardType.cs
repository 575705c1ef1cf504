/// <summary>
/// Kinds of leaderboard reward.
/// </summary>
public enum RewardType
{
    GOLD = 0,
    GEM = 1
}
