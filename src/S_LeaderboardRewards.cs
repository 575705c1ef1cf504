/*
 * Shows one leaderboard reward and, when OK is pressed, asks C_PlayFabManager to grant it,
 * destroying this object on either the success or the failure callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_LeaderboardRewards : MonoBehaviour {
    LeaderboardRewardInfo thisRewardInfo;
    string thisRewardItemInst;
    [SerializeField] Image rewardImg;
    [SerializeField] Text rewardDescription;
    [SerializeField] Button okBtn;

	public void Initialize(LeaderboardRewardInfo _rewardInfo, string _itemInstId)
    {
        // Sprite and text come straight from the reward info, and the item instance id is captured
        // by the click handler rather than stored.
        rewardImg.sprite = _rewardInfo.rewardSprite;
        rewardDescription.text = _rewardInfo.rewardDescription;
        okBtn.onClick.AddListener( () => {
            C_PlayFabManager.Instance.GiveLeaderboardRewards(_itemInstId, DestroyThisObj, DestroyThisObj);
        });
    }

    void DestroyThisObj()
    {
        Debug.Log("Destroy gameobject...");
        Destroy(this.gameObject);
    }

}
