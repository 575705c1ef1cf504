/*
 * Runs a chest-opening reward panel. OpenChest stores the chest and plays the intro animation.
 * Animation events then start OpenChestRoutine, which shows gold, then gems if there are any, then
 * each hero card and each consumable, one at a time. For each reward it waits for an animation
 * event (OnCardOut raising OnCardVomit) before counting the shown value up. It then waits for a
 * click (OnCancellerClicked raising OnCancellerClick, which runs ToggleReady and clears _ready)
 * before moving on. ClosingChestRoutine lays the collected rewards out in two rows, and ResetPanel
 * restores flags, delegates, positions and animator states so the panel can be opened again.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class S_OpenChest : MonoBehaviour
{
	/// <summary>
	/// Set by OnCardVomitOut when a hero or consumable card's animation event fires. The card loops
	/// wait on it and then clear it, so each card needs its own event.
	/// </summary>
	private bool _nextCard;
	/// <summary>
	/// True while a reward's count-up is on screen. ToggleReady clears it on a click, which
	/// releases the wait loops in OpenChestRoutine and CloseChestPanelRoutine.
	/// </summary>
	private bool _ready;
	private bool _goldReady;
	private bool _gemReady;
	/// <summary>
	/// Cards the current hero needs to upgrade. OnHeroCardCountUpdated compares each animated count
	/// with it to switch between the normal and upgradable looks.
	/// </summary>
	private int _heroRequiredToUpgrade;
	/// <summary>
	/// Start and end of the count-up. The gem stage reuses these two fields as well as the gold
	/// stage.
	/// </summary>
	private int currentGoldValue;
	private int endGoldValue;
	/// <summary>
	/// Last value passed to a count-update callback, so RewardBar_PopUp plays only when the shown
	/// number really changes.
	/// </summary>
	private int _currentPopCount;
	/// <summary>
	/// Captured in Awake and written back in ResetPanel, which undoes the x shift that
	/// ClosingChestRoutine applies to the rows.
	/// </summary>
	private Vector2 chestObjOriginPos = default(Vector2);
	private Vector2 rewardRowOneOriginPos = default(Vector2);
	private Vector2 rewardRowTwoOriginPos = default(Vector2);
	/// <summary>
	/// Handle of the running slider tween, kept so that a new tween can stop the old one first.
	/// </summary>
	private Coroutine _currentSliderRoutine;
	/// <summary>
	/// The ValueChangeRoutine started by the current addition routine. OpenChestRoutine stops it
	/// after a click so the text stops changing.
	/// </summary>
	private Coroutine _currentVCRoutine;
	/// <summary>
	/// Raised by OnCardOut. OpenChestRoutine swaps its handler for each stage: GoldReady, then
	/// GemReady, then OnCardVomitOut.
	/// </summary>
	private System.Action OnCardVomit;
	/// <summary>
	/// Raised by OnCancellerClicked. Handlers added in this class are ToggleReady and CancelShake.
	/// </summary>
	private System.Action OnCancellerClick;
	/// <summary>
	/// Sprite and count pairs in the order they were shown, read by ClosingChestRoutine to fill the
	/// summary slots.
	/// </summary>
	private List<OpenChestRewardPack> rewardList;

	[HideInInspector] public C_OpenChest controllerOpenChest;
	[HideInInspector] public Chest currentChestData;
	/// <summary>
	/// OpenChest clears this and then waits until it is set to true from outside this class.
	/// </summary>
	public bool initialAnimDone;

	/// <summary>
	/// Seconds between steps of ValueChangeRoutine; it is also the length of each slider tween in
	/// SetHeroCardState.
	/// </summary>
	[Header("Settings")] public float valueChangeInterval;
	public float valueChangeDuration;

	[Header("References")] 
	public wackwack ahWack = null;
	public Animator animMain;
	public Animator animChestObj;
	public Image imgRewardCardIcon;
	public Text txtRewardTitle;
	public Text txtRewardCount;
	public Image imgRewardBorder;
	public Text txtRewardCurrentCount;
	public Slider sliderCurrentCountNormal;
	public Slider sliderCurrentCountUpgradable;
	public GameObject effectObj;
	public GameObject contRewardCard;
	public GameObject contRewardHeaderInfo;
	public GameObject contRewardInfo;
	public GameObject objBGFake;
	public GameObject objRewardIconCoin;
	public GameObject objRewardIconGem;
	public GameObject objRewardIconHeroCardNormal;
	public GameObject objRewardIconHeroCardUpgradable;
	public GameObject objRewardBorderNormal;
	public GameObject objRewardBorderUpgradable;
	public GameObject objRewardIconConsCard;
	public GameObject rewardRowOneParent;
	public GameObject rewardRowTwoParent;
	/// <summary>
	/// Summary slots counted as one sequence: indices past the end of rewardRowOne continue into
	/// rewardRowTwo.
	/// </summary>
	public S_RewardOne[] rewardRowOne;
	public S_RewardOne[] rewardRowTwo;

	/// <summary>
	/// Starts at -1 so that the first GetNextReward call lands on index 0.
	/// </summary>
	private int _currentRewardIndex = -1;

	/// <summary>
	/// Callers can yield on this. It ends only once initialAnimDone becomes true after InitialAnim
	/// starts.
	/// </summary>
	public IEnumerator OpenChest(Chest chest)
	{
		InitializeChestOpening(chest);
		initialAnimDone = false;
		animMain.Play("InitialAnim");
		while (!initialAnimDone)
		{
			yield return null;
		}
	}

	private void Awake()
	{
		chestObjOriginPos = animChestObj.GetComponent<RectTransform>().anchoredPosition;
		rewardRowOneOriginPos = rewardRowOneParent.GetComponent<RectTransform>().anchoredPosition;
		rewardRowTwoOriginPos = rewardRowTwoParent.GetComponent<RectTransform>().anchoredPosition;
	}

	public void blerp()
	{
		StartCoroutine(OpenChestRoutine());
	}

	/// <summary>
	/// Lerps the slider from its value at the start toward the target, using frame time. The loop
	/// stops before t reaches 1, so the final assignment snaps to the exact target.
	/// </summary>
	public IEnumerator SliderIncrementRoutine(Slider slider, float value, float duration)
	{
		float initialValue = slider.value;
		float currentTime = 0.0f;
		while (currentTime < duration)
		{
			slider.value = Mathf.Lerp(initialValue, value, currentTime / duration);
			currentTime += Time.deltaTime;
			yield return null;
		}

		slider.value = value;
		// Clearing the handle lets SetSliderToValueInPart know that no tween is left to stop.
		_currentSliderRoutine = null;
	}

	public void SetSliderToValueInPart(Slider slider, int value, float duration)
	{
		// Only one tween runs at a time, so two routines never write to slider values together.
		if (_currentSliderRoutine != null)
		{
			StopCoroutine(_currentSliderRoutine);
			_currentSliderRoutine = null;
		}
		_currentSliderRoutine = StartCoroutine(SliderIncrementRoutine(slider, value, duration));
	}

	/// <summary>
	/// Builds a fixed rare chest with gold, gems, four heroes and three consumables.
	/// </summary>
	public Chest GetTestChest()
	{
		Chest testChest = new Chest();
		testChest.chestInfo = new ChestDistribution();
		testChest.chestInfo.chestType = ChestType.RARE;
		
		testChest.goldamount = 1;
		testChest.gemAmount = 324;
		testChest.AddHeroToList(HeroId.SQUARREL, 2);
		testChest.AddHeroToList(HeroId.COMBATWOMBAT, 10);
		testChest.AddHeroToList(HeroId.SONICBELUGA, 7);
		testChest.AddHeroToList(HeroId.PLATYPUSREX, 32);
		testChest.AddConsToList(ConsumableType.ENERGY_BAR, 1);
		testChest.AddConsToList(ConsumableType.JOLLY_BOMB, 4);
		testChest.AddConsToList(ConsumableType.OOGLITAR, 42);

		return testChest;
	}

	public void GoldReady()
	{
		_goldReady = true;
	}
	
	public void GemReady()
	{
		_gemReady = true;
	}

	/// <summary>
	/// Only ever clears the flag. As an OnCancellerClick handler, a click ends whichever _ready
	/// wait is running.
	/// </summary>
	public void ToggleReady()
	{
		if (_ready)
		{
			_ready = false;
		}
	}

	/// <summary>
	/// Walks row one and then row two as one sequence. For example, with 5 slots in row one, index
	/// 5 maps to rewardRowTwo[0]. The slot is activated before it is returned.
	/// </summary>
	public S_RewardOne GetNextReward()
	{
		_currentRewardIndex ++;

		S_RewardOne returnObj = null;

		if (_currentRewardIndex < rewardRowOne.Length)
		{
			returnObj = rewardRowOne[_currentRewardIndex];
		}
		else if(_currentRewardIndex < rewardRowTwo.Length + rewardRowOne.Length)
		{
			returnObj = rewardRowTwo[_currentRewardIndex - rewardRowOne.Length];
		}
		returnObj.gameObject.SetActive(true);
		return returnObj;
	}

	public void InitializeChestOpening(Chest chestData)
	{
		currentChestData = chestData;
		ahWack.Initialize(chestData.chestInfo.chestType);
	}

	public void ResetPanel()
	{
		// Back to -1 so GetNextReward starts at slot 0 again.
		_currentRewardIndex = -1;
		_nextCard = false;
		_ready = false;
		_goldReady = false;
		_gemReady = false;
		_heroRequiredToUpgrade = 0;
		currentGoldValue = 0;
		endGoldValue = 0;
		_currentSliderRoutine = null;
		_currentVCRoutine = null;
		
		// Removing every entry of the invocation list empties the delegate, so handlers from an
		// earlier opening do not fire in the next one.
		if (OnCardVomit != null)
		{
			foreach (var act in OnCardVomit.GetInvocationList())
			{
				OnCardVomit -= (System.Action)act;
			}
		}
		if (OnCancellerClick != null)
		{
			foreach (var act in OnCancellerClick.GetInvocationList())
			{
				OnCancellerClick -= (System.Action)act;
			}
		}

		// Hides every slot. ClosingChestRoutine turns on only as many as there are rewards.
		for (int i = 0; i < rewardRowOneParent.transform.childCount; i++)
		{
			rewardRowOneParent.transform.GetChild(i).gameObject.SetActive(false);
		}
		for (int i = 0; i < rewardRowTwoParent.transform.childCount; i++)
		{
			rewardRowTwoParent.transform.GetChild(i).gameObject.SetActive(false);
		}
		// The fake background is left active but fully transparent.
		objBGFake.GetComponent<Image>().color = new Color(1,1,1,0);
		objBGFake.SetActive(true);
		contRewardCard.SetActive(false);
		contRewardHeaderInfo.SetActive(false);
		contRewardInfo.SetActive(false);
		objRewardIconConsCard.SetActive(false);
		effectObj.SetActive(true);
		rewardRowOneParent.GetComponent<CanvasGroup>().alpha = 1;
		rewardRowTwoParent.GetComponent<CanvasGroup>().alpha = 1;
		animChestObj.GetComponent<CanvasGroup>().alpha = 1;
		contRewardCard.GetComponent<CanvasGroup>().alpha = 1;
		contRewardHeaderInfo.GetComponent<CanvasGroup>().alpha = 1;
		contRewardInfo.GetComponent<CanvasGroup>().alpha = 1;
		effectObj.GetComponent<RectTransform>().localScale = Vector2.one;
		animChestObj.GetComponent<RectTransform>().anchoredPosition = chestObjOriginPos;
		rewardRowOneParent.GetComponent<RectTransform>().anchoredPosition = rewardRowOneOriginPos;
		rewardRowTwoParent.GetComponent<RectTransform>().anchoredPosition = rewardRowTwoOriginPos;
		animMain.Play("Idle");
		animMain.Play("RewardBar_Idle");
		animMain.Play("Ending_Idle");
		animChestObj.Play("Empty");
		ahWack.ResetWack();
	}

	public IEnumerator OpenChestRoutine()
	{
		// Index passed to PlayRewardSounds. It rises once per reward, so each reward plays the
		// next sound in turn.
		int rewardCounter = 0;
		// Stays subscribed for the whole reward sequence and is removed just before Closing.
		OnCancellerClick += ToggleReady;
		rewardList = new List<OpenChestRewardPack>();
		// The gold stage runs whatever the amount, even zero; the gem stage runs only when
		// gemAmount > 0.
		InitializeInfoToGold(currentChestData.goldamount);
		animMain.Play("VomitReward");
		PlayRewardSounds(rewardCounter);
		rewardCounter++;
		OnCardVomit += GoldReady;
		// Cleared before the wait, so only an event raised after this point can release it.
		_goldReady = false;
		while (!_goldReady)
		{
			yield return null;
		}

		// The click may arrive before the count-up ends, so both this routine and the inner
		// _currentVCRoutine are stopped once _ready clears.
		Coroutine routine = StartCoroutine(GoldAdditionRoutine(currentChestData.goldamount));
		_ready = true;
		while (_ready)
		{
			yield return null;
		}
		StopCoroutine(routine);
		StopCoroutine(_currentVCRoutine);
		// imgRewardCardIcon holds the coin sprite here, set by InitializeInfoToGold.
		rewardList.Add(new OpenChestRewardPack()
		{
			rewardSprite = imgRewardCardIcon.sprite,
			rewardCount = currentChestData.goldamount
		});
		OnCardVomit -= GoldReady;
		objRewardIconCoin.SetActive(false);

		if (currentChestData.gemAmount > 0)
		{
			InitializeInfoToGem(currentChestData.gemAmount);
			animMain.Play("VomitReward");
			PlayRewardSounds(rewardCounter);
			rewardCounter++;
			OnCardVomit += GemReady;
			_gemReady = false;
			while (!_gemReady)
			{
				yield return null;
			}

			routine = StartCoroutine(GemAdditionRoutine(currentChestData.gemAmount));
			_ready = true;
			while (_ready)
			{
				yield return null;
			}
			StopCoroutine(routine);
			StopCoroutine(_currentVCRoutine);
			rewardList.Add(new OpenChestRewardPack()
			{
				rewardSprite = objRewardIconGem.GetComponent<Image>().sprite,
				rewardCount = currentChestData.gemAmount
			});
			OnCardVomit -= GemReady;
			objRewardIconGem.SetActive(false);
		}

		objRewardBorderUpgradable.SetActive(false);
		
		// From here on, cards signal through OnCardVomitOut and _nextCard instead of the gold and
		// gem flags. This handler stays until ResetPanel clears the delegate.
		OnCardVomit += OnCardVomitOut;
		int heroDataCardCount = 0;
		foreach (var heroReward in currentChestData.heroget)
		{
			PD_HeroData heroData = C_PlayerManager.Instance.playerData.GetHeroDataByHeroId(heroReward.heroidget);
			InitializeInfoToHeroCard(heroReward, heroData);
			_heroRequiredToUpgrade = 
				G_FormulaOne.CardRequiredToUpgrade(
					D_AllStaticDatas.GetHeroCardInfo(heroReward.heroidget).rarity, 
					heroData.heroLevel);
			// Player data already includes this reward, so subtracting it gives the count before
			// the chest. Example: 12 held, reward 7, need 10. The count starts at 5, below 10, so
			// the normal state is shown; the count-up later crosses 10 and turns upgradable.
			heroDataCardCount = heroData.heroCardCount - heroReward.count;
			if (heroDataCardCount < _heroRequiredToUpgrade)
			{
				SetHeroCardState(true, heroDataCardCount);
			}
			else
			{
				SetHeroCardState(false, heroDataCardCount);
			}
			animMain.Play("VomitReward");
			PlayRewardSounds(rewardCounter);
			rewardCounter++;
			while (!_nextCard)
			{
				yield return null;
			}
			// Cleared so that the next card has to wait for its own OnCardVomitOut.
			_nextCard = false;
			
			routine = StartCoroutine(HeroCardAdditionRoutine(heroReward, heroData));
			_ready = true;
			while (_ready)
			{
				yield return null;
			}
			StopCoroutine(routine);
			StopCoroutine(_currentVCRoutine);
			rewardList.Add(new OpenChestRewardPack()
			{
				rewardSprite = D_AllStaticDatas.GetHeroCardInfo(heroReward.heroidget).heroSprite,
				rewardCount = heroReward.count
			});
		}

		// Switches the card panel from the hero look to the consumable look before the consumable
		// loop.
		objRewardBorderNormal.SetActive(true);
		objRewardBorderUpgradable.SetActive(false);
		objRewardIconHeroCardNormal.SetActive(false);
		objRewardIconHeroCardUpgradable.SetActive(false);
		sliderCurrentCountNormal.gameObject.SetActive(false);
		sliderCurrentCountUpgradable.gameObject.SetActive(false);
		objRewardIconCoin.SetActive(false);
		objRewardIconConsCard.SetActive(true);

		PD_Consumables consumablesData = C_PlayerManager.Instance.playerData.PlayerConsumables;

		foreach (var consReward in currentChestData.consumableGains)
		{
			InitializeInfoToConsumable(consReward, consumablesData);
			animMain.Play("VomitReward");
			PlayRewardSounds(rewardCounter);
			rewardCounter++;
			while (!_nextCard)
			{
				yield return null;
			}
			_nextCard = false;
			
			routine = StartCoroutine(ConsCardAdditionRoutine(consReward, consumablesData));
			_ready = true;
			while (_ready)
			{
				yield return null;
			}
			StopCoroutine(routine);
			StopCoroutine(_currentVCRoutine);
			rewardList.Add(new OpenChestRewardPack()
			{
				rewardSprite = D_AllStaticDatas.GetConsumableStaticInfo(consReward.consId).consumableSprite,
				rewardCount = consReward.count
			});
		}
		// Removed here; CloseChestPanelRoutine subscribes ToggleReady again for the final click.
		OnCancellerClick -= ToggleReady;
		yield return null;
		animMain.Play("Closing");
	}

	public IEnumerator ClosingChestRoutine()
	{
		rewardRowOneParent.SetActive(true);
		rewardRowTwoParent.SetActive(true);
		// Turns on one slot per reward, row one first, so the scan below finds active children.
		for (int i = 0; i < rewardList.Count; i++)
		{
			if (i >= rewardRowOne.Length)
			{
				rewardRowTwo[i - rewardRowOne.Length].gameObject.SetActive(true);
			}
			else
			{
				rewardRowOne[i].gameObject.SetActive(true);
			}
		}
		// rowOneDepth is a slot index across both rows; rowO and rowT count the slots filled in
		// each row.
		int rowOneDepth = 0;
		int rowO = 0;
		int rowT = 0;
		for (int i = 0; i < rewardList.Count; i++)
		{
			if (rowOneDepth < rewardRowOne.Length)
			{
				bool rowOneSkipper = false;
				// Skips inactive children of row one. If the scan passes the end of row one, i is
				// stepped back and the loop continues, so the same reward is placed in row two on
				// the next pass.
				while (!rewardRowOneParent.transform.GetChild(rowOneDepth).gameObject.activeSelf)
				{
					rowOneDepth ++;
					if(rowOneDepth>=rewardRowOne.Length)
					{
						i--;
						rowOneSkipper = true;
						break;
					}
				}
				if (rowOneSkipper)
				{
					continue;
				}
				rewardRowOneParent.transform.GetChild(rowOneDepth).GetComponent<S_RewardOne>().InitializeReward(
					rewardList[i].rewardSprite, rewardList[i].rewardCount);
				rowOneDepth ++;
				rowO++;
			}
			else
			{
				// Child index in row two is the combined index minus row one's length. For
				// example, row one length 4 and rowOneDepth 5 give child 1.
				while (!rewardRowTwoParent.transform.GetChild(rowOneDepth - rewardRowOne.Length).gameObject.activeSelf)
				{
					rowOneDepth ++;

					if (rowOneDepth >= rewardRowOne.Length + rewardRowTwo.Length)
					{
						break;
					}
				}
				rewardRowTwoParent.transform.GetChild(rowOneDepth - rewardRowOne.Length).GetComponent<S_RewardOne>().InitializeReward(
					rewardList[i].rewardSprite, rewardList[i].rewardCount);
				rowOneDepth ++;
				rowT ++;
			}
		}
		// A row that holds an even number of rewards, zero included, gets x = -145 and keeps its
		// y. An odd count keeps the position saved in Awake.
		if (rowO % 2 == 0)
		{
			rewardRowOneParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-145, rewardRowOneParent.GetComponent<RectTransform>().anchoredPosition.y);
		}
		if (rowT % 2 == 0)
		{
			rewardRowTwoParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-145, rewardRowTwoParent.GetComponent<RectTransform>().anchoredPosition.y);
		}
		yield break;
	}

	/// <summary>
	/// Counts the text from currentValue to endValue, one step every valueChangeInterval,
	/// truncating each step to int. Example: 10→20 over 1 s at 0.25 s shows 12, 15, 17, 20, then
	/// the final line writes 20. The callback gets every step value.
	/// </summary>
	public IEnumerator ValueChangeRoutine(int currentValue, int endValue, Text textObj, string preFix, string postFix,
		float duration, System.Action<int> OnValueChanged = null)
	{
		int initialValue = currentValue;
		int incrementValue = 0;
		int incrementedValue = endValue - currentValue;
		float currentTime = 0f;
		while (currentTime < duration)
		{
			// Time moves forward by the fixed interval, not by measured time, so the step count is
			// about duration divided by interval, rounded up.
			currentTime += valueChangeInterval;
			incrementValue = (int) Mathf.Lerp(0, incrementedValue, currentTime / duration);
			currentValue = initialValue + incrementValue;
			textObj.text = preFix + currentValue + postFix;
			if (OnValueChanged != null)
			{
				OnValueChanged(currentValue);
			}
			yield return new WaitForSeconds(valueChangeInterval);
		}

		textObj.text = preFix + endValue + postFix;
	}

	public void CloseOpenChestPanel()
	{
		animMain.Play("DestroyThis");
	}

	/// <summary>
	/// Truncation can repeat a value across steps, so the pop animation plays only when the number
	/// really changes.
	/// </summary>
	public void OnGoldCountUpdated(int currentValue)
	{
		if (_currentPopCount != currentValue)
		{
			animMain.Play("RewardBar_PopUp");
		}
		_currentPopCount = currentValue;
	}

	public void InitializeInfoToGold(int addition)
	{
		// The count runs from the balance before the last increment up to the current balance. The
		// addition argument is used only in the "+N" label.
		currentGoldValue = C_PlayerManager.Instance.playerData.PlayerGold - C_PlayerManager.Instance.playerData.LastGoldIncrement;
		endGoldValue = C_PlayerManager.Instance.playerData.PlayerGold;
		imgRewardCardIcon.sprite = objRewardIconCoin.GetComponent<Image>().sprite;
		txtRewardTitle.text = ScriptLocalization.Get("Common/Currency/Gold");
		objRewardIconCoin.SetActive(true);
		objRewardBorderNormal.SetActive(true);
		objRewardBorderUpgradable.SetActive(false);
		txtRewardCount.text = "+" + addition;
		txtRewardCurrentCount.text = currentGoldValue.ToString();
	}

	public IEnumerator GoldAdditionRoutine(int addition)
	{
		// Seeded with the start value, so the first callback plays the pop only if the value has
		// already moved.
		_currentPopCount = currentGoldValue;
		_currentVCRoutine = StartCoroutine(ValueChangeRoutine(currentGoldValue, endGoldValue, txtRewardCurrentCount, 
			string.Empty, string.Empty, valueChangeDuration, OnGoldCountUpdated));
		// Yielding the Coroutine makes this routine finish when the count-up does.
		yield return _currentVCRoutine;
	}

	public void OnGemCountUpdated(int currentValue)
	{
		if (_currentPopCount != currentValue)
		{
			animMain.Play("RewardBar_PopUp");
		}
		_currentPopCount = currentValue;
	}
	
	public void InitializeInfoToGem(int addition)
	{
		// Reuses the gold fields for the gem balance before and after the increment.
		currentGoldValue = C_PlayerManager.Instance.playerData.PlayerGems - C_PlayerManager.Instance.playerData.LastGemIncrement;
		endGoldValue = C_PlayerManager.Instance.playerData.PlayerGems;
		imgRewardCardIcon.sprite = objRewardIconGem.GetComponent<Image>().sprite;
		txtRewardTitle.text = ScriptLocalization.Get("Common/Currency/Gem");
		objRewardIconCoin.SetActive(false);
		objRewardIconGem.SetActive(true);
		objRewardBorderNormal.SetActive(true);
		objRewardBorderUpgradable.SetActive(false);
		txtRewardCount.text = "+" + addition;
		txtRewardCurrentCount.text = currentGoldValue.ToString();
	}

	public IEnumerator GemAdditionRoutine(int addition)
	{
		_currentPopCount = currentGoldValue;
		_currentVCRoutine = StartCoroutine(ValueChangeRoutine(currentGoldValue, endGoldValue, txtRewardCurrentCount, 
			string.Empty, string.Empty, valueChangeDuration, OnGoldCountUpdated));
		yield return _currentVCRoutine;
	}

	/// <summary>
	/// Switches to the upgradable look once the animated count reaches _heroRequiredToUpgrade.
	/// Below it, the normal state also tweens the slider.
	/// </summary>
	public void OnHeroCardCountUpdated(int currentValue)
	{
		if (currentValue >= _heroRequiredToUpgrade)
		{
			SetHeroCardState(false, currentValue);
		}
		else
		{
			SetHeroCardState(true, currentValue);
		}
		if (_currentPopCount != currentValue)
		{
			animMain.Play("RewardBar_PopUp");
		}
		_currentPopCount = currentValue;
	}

	public void SetHeroCardState(bool isNormal, int heroCount)
	{
		if (isNormal)
		{
			objRewardIconHeroCardNormal.SetActive(true);
			objRewardBorderNormal.SetActive(true);
			objRewardIconHeroCardUpgradable.SetActive(false);
			objRewardBorderUpgradable.SetActive(false);
			sliderCurrentCountNormal.gameObject.SetActive(true);
			sliderCurrentCountUpgradable.gameObject.SetActive(false);
			
			// The slider's maximum is the upgrade threshold, so the bar fills as the count nears
			// it.
			sliderCurrentCountNormal.maxValue = _heroRequiredToUpgrade;
			// Tweens only when the shown integer differs, and each tween lasts one count step.
			if ((int) sliderCurrentCountNormal.value != heroCount)
			{
				SetSliderToValueInPart(sliderCurrentCountNormal, heroCount, valueChangeInterval);
			}
		}
		else
		{
			// The upgradable branch changes visibility only and leaves slider values as they are.
			objRewardIconHeroCardUpgradable.SetActive(true);
			objRewardBorderUpgradable.SetActive(true);
			objRewardIconHeroCardNormal.SetActive(false);
			objRewardBorderNormal.SetActive(false);
			sliderCurrentCountUpgradable.gameObject.SetActive(true);
			sliderCurrentCountNormal.gameObject.SetActive(false);
		}
	}

	public void InitializeInfoToHeroCard(Hero heroReward, PD_HeroData heroData)
	{
		HeroStaticCardInfo data = D_AllStaticDatas.GetHeroCardInfo(heroReward.heroidget);
		txtRewardTitle.text = D_AllStaticDatas.GetHeroDataTranslation(heroReward.heroidget);
		imgRewardCardIcon.sprite = data.heroSprite;
		txtRewardCount.text = "x" + heroReward.count;
		// Shown as cards before the chest over cards required, e.g. 5/10.
		txtRewardCurrentCount.text = (heroData.heroCardCount - heroReward.count) +
		                         "/" + G_FormulaOne.CardRequiredToUpgrade(data.rarity, heroData.heroLevel);
	}

	public IEnumerator HeroCardAdditionRoutine(Hero heroReward, PD_HeroData heroData)
	{
		HeroStaticCardInfo info = D_AllStaticDatas.GetHeroCardInfo(heroReward.heroidget);
		int currentCardCount = heroData.heroCardCount - heroReward.count;
		// This equals heroData.heroCardCount, the count that already includes the reward.
		int endCardCount = currentCardCount + heroReward.count;
		_currentPopCount = currentCardCount;
		string postFix = "/" +
		                   G_FormulaOne.CardRequiredToUpgrade(info.rarity, heroData.heroLevel);
		_currentVCRoutine = StartCoroutine(ValueChangeRoutine(currentCardCount, endCardCount, 
			txtRewardCurrentCount, string.Empty, 
			postFix, valueChangeDuration, OnHeroCardCountUpdated));
		yield return _currentVCRoutine;
	}
	
	public void OnConsCardCountUpdated(int currentValue)
	{
		if (_currentPopCount != currentValue)
		{
			animMain.Play("RewardBar_PopUp");
		}
		_currentPopCount = currentValue;
	}

	public void InitializeInfoToConsumable(ConsumableGain consReward, PD_Consumables consData)
	{
		ConsumableStaticInfo data = D_AllStaticDatas.GetConsumableStaticInfo(consReward.consId);
		txtRewardTitle.text = D_AllStaticDatas.GetConsumableDataTranslation(consReward.consId);
		imgRewardCardIcon.sprite = data.consumableSprite;
		txtRewardCount.text = "x" + consReward.count;
		txtRewardCurrentCount.text = (consData.GetInfo(consReward.consId).consumableAmount - consReward.count).ToString();
	}

	public IEnumerator ConsCardAdditionRoutine(ConsumableGain consReward, PD_Consumables consData)
	{
		ConsumableStaticInfo info = D_AllStaticDatas.GetConsumableStaticInfo(consReward.consId);
		// Player data already holds the gain, so the count starts from the amount before the
		// chest.
		int currentCardCount = consData.GetInfo(consReward.consId).consumableAmount - consReward.count;
		int endCardCount = currentCardCount + consReward.count;
		_currentPopCount = currentCardCount;
		_currentVCRoutine = StartCoroutine(ValueChangeRoutine(currentCardCount, endCardCount, 
			txtRewardCurrentCount, string.Empty, 
			string.Empty, valueChangeDuration, OnConsCardCountUpdated));
		yield return _currentVCRoutine;
	}
	
	#region ANIMATION_EVENTS

	/// <summary>
	/// A click during the intro plays EpicChest_GoOpen. The handler then unsubscribes itself, so it
	/// runs once per opening.
	/// </summary>
	public void CancelShake()
	{
		animChestObj.Play("EpicChest_GoOpen");
		OnCancellerClick -= CancelShake;
	}

	public void OnCardVomitOut()
	{
		_nextCard = true;
	}

	/// <summary>
	/// Passes the animation event to whichever stage handler is subscribed at the moment.
	/// </summary>
	public void OnCardOut()
	{
		OnCardVomit?.Invoke();
	}

	public void OnCancellerClicked()
	{
		OnCancellerClick?.Invoke();
	}

	public void OnChestClosingStart()
	{
		StartCoroutine(ClosingChestRoutine());
	}

	public void OnChestClosingEnd()
	{
		ahWack.CloseChest();
		StartCoroutine(CloseChestPanelRoutine());
	}

	/// <summary>
	/// After closing, the panel stays until one more click clears _ready; then DestroyThis plays.
	/// </summary>
	public IEnumerator CloseChestPanelRoutine()
	{
		OnCancellerClick += ToggleReady;
		_ready = true;
		while (_ready)
		{
			yield return null;
		}
		CloseOpenChestPanel();
	}

	/// <summary>
	/// Turns the main animator back on after OnChestInitialOpenRealDone switched it off, then
	/// starts the reward sequence.
	/// </summary>
	public void OnChestInitialOpenDone()
	{
		animMain.enabled = true;
		blerp();
	}

	public void OnChestInitialOpenStarting()
	{
		objBGFake.SetActive(false);
		// Lets a click during the intro run CancelShake.
		OnCancellerClick += CancelShake;
	}

	public void OnChestInitialOpenRealDone()
	{
		// The main animator stays off while the chest animator plays the initial open.
		animMain.enabled = false;
		animChestObj.Play("EpicChest_InitialOpen");
	}

	public void OnChestRealDone()
	{
		controllerOpenChest.OnChestOpenDone();
	}
	
	
	#endregion


	/// <summary>
	/// Picks one of nine sounds by reward index; index 8 and above all play the ninth. It returns
	/// without sound when no audio manager is registered.
	/// </summary>
	private void PlayRewardSounds(int _counter)
	{
		if (Locator.AudioManager == null)
		{
			return;
		}
		switch (_counter)
		{
			
			case 0:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_1); break;
			case 1:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_2); break;
			case 2:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_3); break;
			case 3:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_4); break;
			case 4:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_5); break;
			case 5:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_6); break;
			case 6:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_7); break;
			case 7:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_8); break;
			
			case 8:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_9); break;
			default:
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Chest_Reward_9); break;
		}
	}
}
