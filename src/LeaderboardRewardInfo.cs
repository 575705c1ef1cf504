/*
 * Leaderboard reward definitions, each with an id, type, sprite, description and amount, listed in
 * a ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LeaderboardRewardInfo
{
    public string rewardId;
    public RewardType rewardType;
    public Sprite rewardSprite;
    public string rewardDescription;
    public int rewardAmount;
}

[System.Serializable]
public class LeaderboardRewardData : ScriptableObject
{   
    public List<LeaderboardRewardInfo> leaderboardRewards;
}
