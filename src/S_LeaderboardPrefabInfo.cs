/*
 * Fills one leaderboard row with a player's name and trophy count. A row shows either a numeric
 * rank or, for special rows, a rank image, with the number text hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_LeaderboardPrefabInfo : MonoBehaviour
{
    #region Variables
    public Text number;
    public Text playerName;
    public Text playerTrophy;

    public Image rankImage;
    #endregion

    //Initaializing leaderboard prefab with info from game scene
    public void InitLeaderboardData(int num, string pName, int pTrophy)
    {
        number.text = num.ToString();
        playerName.text = pName;
        playerTrophy.text = pTrophy.ToString();
    }

    public void InitSpecialLeaderboardData(Sprite rankSprite, string pName, int pTrophy)
    {
        number.gameObject.SetActive(false);

        rankImage.sprite = rankSprite;
        playerName.text = pName;
        playerTrophy.text = pTrophy.ToString();
    }
}
