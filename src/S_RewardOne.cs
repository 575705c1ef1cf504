/*
 * Fills one summary slot with a reward sprite and a count label prefixed by a plus.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_RewardOne : MonoBehaviour
{
	[Header("References")]
	public Image imgRewardIcon;
	public Text txtRewardCount;
	
	public void InitializeReward(Sprite icon, int count)
	{
		imgRewardIcon.sprite = icon;
		txtRewardCount.text = "+" + count;
	}
}
