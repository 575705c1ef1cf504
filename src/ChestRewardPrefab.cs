/*
 * A single reward card: Awake caches its name text, image and animator. While enabled, the card
 * plays its PopUp trigger and listens to ChestRewardPanel.SkipAnim to play StopPopUp.
 * InitializeThisReward fills in the amount text and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestRewardPrefab : MonoBehaviour
{
    Text _rewardName;
    Image _rewardImage;

    Animator _thisAnimator;

    public void Awake()
    {
        _rewardName = transform.GetComponent<Text>("NameText");
        _rewardImage = transform.GetComponent<Image>("Image");
        _thisAnimator = transform.GetComponent<Animator>();
    }

    void OnEnable()
    {
        ChestRewardPanel.SkipAnim += SkipAnimation;
        _thisAnimator.SetTrigger("PopUp");
    }
    void OnDisable()
    {
        // The card collapses to zero scale when disabled; the PopUp animation plays again from
        // that scale on the next enable.
        transform.localScale = new Vector2(0, 0);
        ChestRewardPanel.SkipAnim -= SkipAnimation;
    }

    public void InitializeThisReward(string rewardName, Sprite rewardSprite)
    {
        _rewardName.text = rewardName;
        _rewardImage.sprite = rewardSprite;
    }

    void SkipAnimation()
    {
        _thisAnimator.SetTrigger("StopPopUp");
    }
}
