/*
 * Popup that shows what a gem-priced chest can contain and then buys it. SetParams receives the
 * chest distribution and its price, fills the labels through InitThisUI and enables the buy button
 * only when the player can afford it. PurchaseChest spends the gems, rolls the chest through
 * ChestSystem and credits gold, gems, hero cards and consumables to the player data. It then
 * notifies other panels through their static delegates, saves, and opens the reward panel. Awake
 * caches every UI reference, so it must have run before SetParams writes into them.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;

public class BuyChestPanel : PopUpPanel
{
	/// <summary>
	/// Fetched from this panel's own GameObject in Awake; it turns the distribution into concrete
	/// rewards.
	/// </summary>
	private ChestSystem _chestSystem;
	private Button XButton;
	[Header("References")]
	public Transform starShinerTransform;
	private Button _buyButton;
	private Image _chestImage;
	private Text _priceText, _dimensionText, _goldChanceText, _cardChanceText, _rareCardText, _epicCardText;

	private ChestDistribution _thisChestDist;
	/// <summary>
	/// Built from the distribution's rarity and area and passed to ChestRewardPanel together with
	/// the generated chest.
	/// </summary>
	private PD_OwnedChestInfo _thisChestInfo;
	private int _thisChestPrice;

	private CanvasGroup canvasGroup;

	public override void SetParams(params object[] args)
	{
		// args[0] must be a ChestDistribution and args[1] a boxed int; any other types make the
		// casts throw.
		this._thisChestDist = (ChestDistribution)args[0];
		this._thisChestPrice = (int)args[1];
		this._thisChestInfo = new PD_OwnedChestInfo(_thisChestDist.rarity, _thisChestDist.area);
		
		InitThisUI();
		SetActiveButton();
	}

	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		XButton = GetComponent<Button>(transform, "Panel/XButton");
		XButton.onClick.AddListener(OnXButton);

		_goldChanceText = GetComponent<Text>(transform, "Panel/GoldPart/ValueText");
		_cardChanceText = GetComponent<Text>(transform, "Panel/CardPart/ValueText");
		_rareCardText = GetComponent<Text>(transform, "Panel/HowManyRarePart/AmountText");
		_epicCardText = GetComponent<Text>(transform, "Panel/HowManyEpicPart/AmountText");
		_buyButton = GetComponent<Button>(transform, "Panel/BuyButton");
		_chestImage = GetComponent<Image>(transform, "Panel/ChestImage");
		_priceText = GetComponent<Text>(transform, "Panel/BuyButton/CostText");
		_dimensionText = GetComponent<Text>(transform, "Panel/DimensionText");
		_chestSystem = transform.GetComponent<ChestSystem>();
	}

	private void Start()
	{
		_buyButton.onClick.AddListener(PurchaseChest);

	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnXButton ();
		}
	}

	private void PurchaseChest()
	{
		// Locks the whole panel for 1.5 seconds so rapid taps cannot start overlapping purchases;
		// the lock applies even when the gem check below fails.
		canvasGroup.interactable = false;
		LeanTween.delayedCall(1.5f, () => { canvasGroup.interactable = true; });
		if (C_PlayerManager.Instance.playerData.PlayerGems >= this._thisChestPrice)
		{
			C_GameManager.Instance.ButtonSFX();
			if (Locator.AudioManager != null) 
			{
				Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_OpenChest);
			}
			// Gems are taken before the roll, and any gems the chest yields are added back just
			// below, so a 100-gem chest granting 10 gems nets minus 90.
			C_PlayerManager.Instance.playerData.PlayerGems -= this._thisChestPrice;
			var thisChest = this._chestSystem.GenerateChest(this._thisChestDist);
			C_PlayerManager.Instance.playerData.PlayerGold += thisChest.goldamount;
			C_PlayerManager.Instance.playerData.PlayerGems += thisChest.gemAmount;

			foreach (var heroReward in thisChest.heroget)
			{
				//HERO - IS STORED STATUS chenck
				if (G_FormulaOne.GetThisHeroData(heroReward.heroidget) == null)
				{
					//NEW CARD POPUP PANEL
					C_PlayerManager.Instance.AddCardToCollection(heroReward.heroidget, heroReward.count);
					// Runs when GetThisHeroData returned null, meaning the hero was not stored
					// yet; stats are refreshed after AddCardToCollection so the refresh sees the
					// new card.
					C_PlayerManager.Instance.RefreshThisHeroStats(heroReward.heroidget);
					if (BottomMainMenuPanel.SetNewHeroCard != null)
					{
						BottomMainMenuPanel.SetNewHeroCard(heroReward.heroidget);
					}
				}
				else
				{
					C_PlayerManager.Instance.AddCardToCollection(heroReward.heroidget, heroReward.count);
				}
				// The card UI refresh runs for every hero reward, new or already owned.
				if(BottomMainMenuPanel.RefreshHeroCardUI != null)
				{
					BottomMainMenuPanel.RefreshHeroCardUI(heroReward.heroidget);
				}
			}

			foreach (var consReward in thisChest.consumableGains)
			{
				C_PlayerManager.Instance.AddPlayerConsumables(consReward.consId, consReward.count, true);
			}

			if (MainMenuPanel.RefreshPlayerUI != null)
			{
				MainMenuPanel.RefreshPlayerUI(false);
			}

			if(ShopPanel.RefreshShopButtons != null)
			{
				ShopPanel.RefreshShopButtons();
			}

			// Rechecks affordability against the reduced gem total, so the button greys out once
			// gems fall below the price.
			SetActiveButton();

			// The reward panel opens only from the first callback given to SaveChestRewards; the
			// second callback is empty.
			C_PlayerManager.Instance.SaveChestRewards(false,()=>{
				Locator.UIManager.OpenPanel<ChestRewardPanel>(thisChest, _thisChestInfo);
			},()=>{

			});
		}
	}

	private void InitThisUI()
	{
		//Label Level & CardsDistribution
		var thisLv = C_PlayerManager.Instance.PlayerLevel;

		//Centered Chest
		this._chestImage.sprite = this._thisChestDist.chestSprite;
		this._priceText.text = this._thisChestPrice.ToString();

		this._dimensionText.text = D_AllStaticDatas.GetChestDataTranslation(_thisChestDist.area, _thisChestDist.rarity, 1);
		// Calls with 0 and 1 as the second argument give the two ends of the gold range, shown as
		// "low - high"; both depend on the player's level.
		this._goldChanceText.text = G_FormulaOne.GetChestGoldRewardCount(_thisChestDist.chestType, 0, thisLv).ToString() + " - " + G_FormulaOne.GetChestGoldRewardCount(_thisChestDist.chestType, 1, thisLv).ToString();
		this._cardChanceText.text = "X " + _thisChestDist.GetTotalCardNum().ToString();
		
		// Destroy takes effect at the end of the frame, so indexing up to childCount still visits
		// every old effect before the new one is added.
		for (int i = 0; i < starShinerTransform.childCount; i++)
		{
			Destroy(starShinerTransform.GetChild(i).gameObject);
		}

		// Chest types other than these four leave the star effect holder empty.
		switch (_thisChestDist.chestType)
		{
			case ChestType.COMMON:
			Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Common"),starShinerTransform, false);
				break;
			case ChestType.RARE:
			Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Rare"),starShinerTransform, false);
				break;
			case ChestType.EPIC:
			Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Epic"),starShinerTransform, false);
				break;
			case ChestType.CELL:
			Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Cell"),starShinerTransform, false);
				break;
		}

		// The totals merge the guaranteed hero and consumable packs, and other rarities are
		// ignored; e.g. hero packs RARE 2 and EPIC 1 plus a consumable pack RARE 1 show 3 rare and
		// 1 epic.
		var rareCounts = 0;
		var epicCounts = 0;

		HeroRaritySet _thisHeroSet = G_FormulaOne.GetGuaranteedHeroCards(_thisChestDist.chestType, thisLv);
		ConsumableRaritySet _thisConsSet = G_FormulaOne.GetGuaranteedConsCards(_thisChestDist.chestType, thisLv);

		foreach (HeroRarityIntPack thisPack in _thisHeroSet.packs)
		{
			if (thisPack.heroRarity == HeroRarity.RARE)
			{
				rareCounts += thisPack.value;
			}
			else if (thisPack.heroRarity == HeroRarity.EPIC)
			{
				epicCounts += thisPack.value;
			}
		}
		foreach (ConsumableRarityIntPack thisPack in _thisConsSet.packs)
		{
			if (thisPack.consRarity == ConsumableRarity.RARE)
			{
				rareCounts += thisPack.value;
			}
			else if (thisPack.consRarity == ConsumableRarity.EPIC)
			{
				epicCounts += thisPack.value;
			}
		}

		this._rareCardText.text = rareCounts.ToString();
		this._epicCardText.text = epicCounts.ToString();
	}

	private void SetActiveButton()
	{
		// A gem total equal to the price still enables the button, matching the >= check in
		// PurchaseChest.
		if (C_PlayerManager.Instance.playerData.PlayerGems < this._thisChestPrice)
		{
			this._buyButton.interactable = false;
		}
		else
		{
			this._buyButton.interactable = true;
		}
	}

	private void OnXButton()
	{
		// Escape in Update also ends up here; the panel broadcasts false on the popup event and
		// plays the close sound if an audio manager is registered.
		Locator.UIManager.ClosePanel(GetType());
		EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Button_Close);
		}
	}
}
