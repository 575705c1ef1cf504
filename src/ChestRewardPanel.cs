/*
 * Hands an opened chest to the C_OpenChest controller and then destroys its own GameObject. It
 * also holds a coroutine that reveals rewards one at a time into pre-built child slots under a
 * Content transform: gold first, then heroes, then consumables. Each reveal waits for its card's
 * animation length, and a click or Escape cuts that wait short. Closing is possible only after
 * _finDisplayReward has been set at the end of the reveal, and a pointer down, click or Escape
 * then closes the panel once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChestRewardPanel : PopUpPanel, IPointerDownHandler
{
    /// <summary>
    /// Static event that each enabled ChestRewardPrefab subscribes to, so firing it would stop
    /// every visible card's pop-up animation.
    /// </summary>
    public static System.Action SkipAnim;

    public Sprite goldSprite;
    public Image imgChest;
    public Text txtChestName;

    private float secondsToWait;
    /// <summary>
    /// Ends ActivateRewardCard's wait loop when set. Update sets it on input to skip the rest of
    /// the current card's wait.
    /// </summary>
    private bool _waitForFlag = false;
    /// <summary>
    /// Becomes true once all rewards are shown or the slots run out. OnXButton acts only while it
    /// is true.
    /// </summary>
    private bool _finDisplayReward = false;

    private Vector2 zeroVector = new Vector2(0, 0);

    Button XButton;
    Transform _parent;

    RectTransform rectTransform;
    Chest _thisChestReward;

    protected override void OnDisable()
    {
        base.OnDisable();
        // Each disable of this panel advances the tutorial by one step.
        Framework.Common.Event.EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");
    }

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // GameObject.Find searches the whole scene by this path and only finds active objects; its
        // children are the reward slots.
        _parent = GameObject.Find("Panel/BackFrame/ScrollRect/Content").transform;
    }

    protected override void OnStartAnimation(bool isShow)
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        if (isShow)
        {
            // The show animation goes from uiScale to bigScale, then smallScale, then back to
            // uiScale, each taking openUITime, for a bounce that lasts three times openUITime.
            rectTransform.localScale = uiScale;
            LTSeq seq = LeanTween.sequence(true);
            seq.append(LeanTween.scale(rectTransform, bigScale, openUITime));
            seq.append(LeanTween.scale(rectTransform, smallScale, openUITime));
            seq.append(LeanTween.scale(rectTransform, uiScale, openUITime));
        }
        else
        {
            transform.localScale = zeroVector;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Setting the flag ends the current card's wait, so the next reward appears on the
            // following frame; OnXButton then closes only if the reveal has finished.
            _waitForFlag = true;
            if(SkipAnim != null)
            {
                if(!_waitForFlag)
                    SkipAnim();
            }
            OnXButton();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnXButton();
    }

    public override void SetParams(params object[] args)
    {
        _thisChestReward = (Chest)args[0];
        // The chest is passed on to the open-chest controller, and this panel removes itself right
        // away.
        C_GameManager.Instance.currentScreenManager.GetGameController<C_OpenChest>().StartOpenChest(_thisChestReward);

        Destroy(gameObject);
    }


    IEnumerator DisplayChestReward(Chest thisChest)
    {
        int childCounter = 0;
        int maxChildCount = _parent.transform.childCount;

        // All slots are hidden first, so only the rewards of this chest become visible.
        for (int i = 0; i < maxChildCount; i++)
        {
            _parent.GetChild(i).gameObject.SetActive(false);
        }

        txtChestName.text = thisChest.chestInfo.areaName;
        imgChest.sprite = thisChest.chestInfo.chestSprite;

        if (maxChildCount < 0)
        {
            yield break;
        }

        //Check goldamount...
        if (thisChest.goldamount > 0)
        {
            string goldReward = "x" + thisChest.goldamount;
            yield return StartCoroutine(ActivateRewardCard(childCounter, goldReward, goldSprite));
            PlayRewardSounds(childCounter);
            childCounter++;
        }

        //Check heroes
        foreach (Hero heroes in thisChest.heroget)
        {
            // Hero and consumable rewards stop once the counter reaches the slot count. With 5
            // slots, gold fills slot 0, heroes fill slots 1 to 4, and the sixth hero and all
            // consumables are left out after a 1 second pause.
            if (RewardLimitReached(childCounter, maxChildCount))
            {
                yield return new WaitForSeconds(1);
                _finDisplayReward = true;
                yield break;
            }
            HeroStaticCardInfo thisHeroStaticInfo = D_AllStaticDatas.GetHeroCardInfo(heroes.heroidget);
            string cardReward = "x" + heroes.count;
            yield return StartCoroutine(ActivateRewardCard(childCounter, cardReward, thisHeroStaticInfo.heroSprite));
            PlayRewardSounds(childCounter);
            childCounter++;
        }
        // Check consumables
        foreach (ConsumableGain cons in thisChest.consumableGains)
        {
            if (RewardLimitReached(childCounter, maxChildCount))
            {
                yield return new WaitForSeconds(1);
                _finDisplayReward = true;
                yield break;
            }
            ConsumableStaticInfo thisConStaticInfo = D_AllStaticDatas.GetConsumableStaticInfo(cons.consId);
            string consReward = "x" + cons.count;
            yield return StartCoroutine(ActivateRewardCard(childCounter, consReward, thisConStaticInfo.consumableSprite));
            PlayRewardSounds(childCounter);
            childCounter++;
        }

        // Reached only when every reward fitted into a slot.
        _finDisplayReward = true;
    }

    bool RewardLimitReached(int currentCounter, int maxCounter)
    {
        if (currentCounter >= maxCounter)
        {
            return true;
        }
        return false;
    }

    void PlayRewardSounds(int _counter)
    {
        if (Locator.AudioManager == null)
        {
            return;
        }

        // Reward indices 0 to 7 each get their own sound; index 8 and above repeat the eighth
        // sound.
        switch (_counter)
        {
            case 0:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_1);
                break;
            case 1:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_2);
                break;
            case 2:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_3);
                break;
            case 3:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_4);
                break;
            case 4:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_5);
                break;
            case 5:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_6);
                break;
            case 6:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_7);
                break;
            case 7:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_8);
                break;
            default:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_8);
                break;
        }
    }

    IEnumerator ActivateRewardCard(int childIndex, string rewardAmount, Sprite rewardSprite)
    {
        float tempTimer = 0;
        // The flag is cleared before the wait, so an earlier skip doesn't carry over to this card.
        _waitForFlag = false;
        _parent.GetChild(childIndex).gameObject.SetActive(true);
        ChestRewardPrefab prefab = _parent.GetChild(childIndex).GetComponent<ChestRewardPrefab>();
        prefab.InitializeThisReward(rewardAmount, rewardSprite);
        // The wait time is the length of the current state on animator layer 0 at the moment the
        // card is enabled.
        secondsToWait = prefab.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        // Time accumulates one frame at a time until it reaches the animation length, or until
        // Update sets the flag first.
        while (!_waitForFlag)
        {
            tempTimer += Time.deltaTime;
            if (tempTimer >= secondsToWait)
            {
                _waitForFlag = true;
            }
            else
            {
                yield return null;
            }
        }
        yield break;
    }

    void OnXButton()
    {
        if (_finDisplayReward)
        {
            Framework.Common.Event.EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
            Locator.UIManager.ClosePanel(GetType(), false);
            if (Locator.TutorialUIManager != null)
            {
                Debug.Log("Next step...");
                Framework.Common.Event.EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");
            }
            // The flag is cleared so repeated input can't close the panel or advance the tutorial
            // twice.
            _finDisplayReward = false;
        }
    }

    public void ResetPanel()
    {
    }
}
