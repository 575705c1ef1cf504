/*
 * Popup for buying copies of one hero card with gold from a limited shop stock. SetParams takes
 * the hero's static info, the player's stored hero data (null when not owned) and the shop entry.
 * It then prices the single and ten-card purchases, draws the card-progress bar and sets the buy
 * buttons. Each purchase spends gold, lowers the shop's remaining count, adds cards and notifies
 * other panels through static delegates. Because the unit price depends on how many cards remain,
 * pricing, display and button checks all rerun after each purchase, and the shop entry is saved
 * last.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;
using I2.Loc;

public class CardBuyPanel : PopUpPanel
{
	//For Closing Up
	private Button XButton;
	private Text NameText;
	private Slider ProgressLevel;
	private Text ProgressText, ProgressText2;
	private GameObject ProgressSliderGO;
	private GameObject ProgressGlow;
	private GameObject ProgressUp;
	private GameObject ProgressDown;
	/// <summary>
	/// Fill sprite once owned cards reach the upgrade requirement; BlueBar is used otherwise.
	/// </summary>
	public Sprite GreenBar;
	public Sprite BlueBar;
	private Image BarComponent;
	private Image CardImage;
	private Image CardImage1;
	private Image CardImage2;
	private Image CardImage3;
	private Image CardImage4;

	private Text CardsLeftText;
	private Button Buy10Button;
	private Button Buy1Button;
	private Text _singleCostText;
	private Text _bundleCostText;

	private int singlePurchaseCost;
	private int bundlePurchaseCost;

	/// <summary>
	/// Null while the player does not own this hero; PurchaseThisCard fills it in after the first
	/// card is bought.
	/// </summary>
	private PD_HeroData _heroStoredInfo;
	private HeroStaticCardInfo _heroStaticCardInfo;
	private ShopHeroData _thisShopHeroData;

	[SerializeField]
	private Localize _heroNameLocInst;

	public override void SetParams(params object[] args)
	{
		// Arguments must arrive in this order and with these types, or the casts throw.
		this._heroStaticCardInfo = (HeroStaticCardInfo)args[0];
		this._heroStoredInfo = (PD_HeroData)args[1];
		this._thisShopHeroData = (ShopHeroData)args[2];

		NameText.text = _heroStaticCardInfo.name;
		C_LocalizationManager.instance.LocalizeHeroName(_heroStaticCardInfo.heroId, _heroNameLocInst);
		InitCardPurchaseCost();
		RefreshThisUI();
		SetActiveButton();
	}

	private void Awake()
	{
		//Closing Up
		XButton = GetComponent<Button>(transform, "Panel/XButton");
		XButton.onClick.AddListener(OnXButton);

		//Generate Properties
		NameText = GetComponent<Text>(transform, "Panel/NameText");
		ProgressLevel = GetComponent<Slider>(transform, "Panel/ProgressLevel");
		ProgressText = GetComponent<Text>(transform, "Panel/ProgressLevel/ProgressText");
		ProgressText2 = GetComponent<Text>(transform, "Panel/ProgressLevel/ProgressText2");
		ProgressSliderGO = transform.Find("Panel/ProgressLevel").gameObject;
		ProgressGlow = transform.Find("Panel/ProgressLevel/Glow").gameObject;
		ProgressUp = transform.Find("Panel/ProgressLevel/UpIcon").gameObject;
		ProgressDown = transform.Find("Panel/ProgressLevel/DownIcon").gameObject;
		BarComponent = transform.Find("Panel/ProgressLevel/Fill Area/Fill").gameObject.GetComponent<Image>();
		CardImage = GetComponent<Image>(transform, "Panel/Panel/CardImage");
		CardImage1 = GetComponent<Image>(transform, "Panel/Panel/CardImage(1)");
		CardImage2 = GetComponent<Image>(transform, "Panel/Panel/CardImage(2)");
		CardImage3 = GetComponent<Image>(transform, "Panel/Panel/CardImage(3)");
		CardImage4 = GetComponent<Image>(transform, "Panel/Panel/CardImage(4)");
		CardsLeftText = GetComponent<Text>(transform, "Panel/Panel/CardsLeftText");
		Buy10Button = GetComponent<Button>(transform, "Panel/Panel/Buy10Button");
		Buy10Button.onClick.AddListener(OnBuy10Button);
		Buy1Button = GetComponent<Button>(transform, "Panel/Panel/Buy1Button");
		Buy1Button.onClick.AddListener(OnBuy1Button);
		_singleCostText = GetComponent<Text>(transform, "Panel/Panel/Buy1Button/Cost");
		_bundleCostText = GetComponent<Text>(transform, "Panel/Panel/Buy10Button/Cost");
	}

	private void Start()
	{
		// If Start runs while the shop entry is still null, the costs keep their current values
		// and only a debug line is logged.
		InitCardPurchaseCost();
	}
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnXButton ();
		}
	}

	private void OnBuy1Button()
	{
		// The animation and click sound play even when PurchaseThisCard refuses the purchase.
		this.PurchaseThisCard(1);
		C_GameManager.Instance.ButtonSFX ();
		GameObject.FindWithTag("BuyCard").GetComponent<Animator>().Play("BuyCard");
	}

	private void OnBuy10Button()
	{
		this.PurchaseThisCard(10);
		C_GameManager.Instance.ButtonSFX ();
		GameObject.FindWithTag("BuyCard").GetComponent<Animator>().Play("BuyCard");
	}

	private void OnXButton()
	{
		Locator.UIManager.ClosePanel(GetType());
		EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
		if (Locator.AudioManager != null) 
		{
			Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_Button_Close);
		}
	}

	private void PurchaseThisCard(int amount)
	{
		int _thisCost;
		// An amount of 1 or less uses the single price; any larger amount uses the ten-card bundle
		// price.
		if (amount <= 1)
		{
			_thisCost = singlePurchaseCost;
		}
		else
		{
			_thisCost = bundlePurchaseCost;
		}

		// Requires both enough gold and enough stock; a refused purchase changes nothing and gives
		// no feedback.
		if (C_PlayerManager.Instance.playerData.PlayerGold >= _thisCost && _thisShopHeroData.cardRemaining >= amount)
		{
			C_GameManager.Instance.ButtonSFX();
			if (Locator.AudioManager != null) 
			{
				Locator.AudioManager.PlaySound (GameDefine.AudioDefine.SOUND_SFX_OpenChest);
			}

			C_PlayerManager.Instance.playerData.PlayerGold -= _thisCost;
			// Lowering the stock changes the unit price, which is why InitCardPurchaseCost reruns
			// below.
			_thisShopHeroData.cardRemaining -= amount;
			C_PlayerManager.Instance.AddCardToCollection(this._heroStaticCardInfo.heroId,amount);

			//NEW CARD POPUP PANEL
			if (this._heroStoredInfo == null && BottomMainMenuPanel.SetNewHeroCard != null)
			{
				BottomMainMenuPanel.SetNewHeroCard(this._heroStaticCardInfo.heroId);
				
				// Read back after AddCardToCollection so the data includes the hero just added;
				// from now on RefreshThisUI takes the owned branch instead of the starter bar.
				this._heroStoredInfo = G_FormulaOne.GetThisHeroData(_heroStaticCardInfo.heroId);
				C_PlayerManager.Instance.RefreshThisHeroStats(this._heroStoredInfo);
				
			}
			
			//REFRESEH CARDS
			if(BottomMainMenuPanel.RefreshHeroCardUI != null)
			{
				BottomMainMenuPanel.RefreshHeroCardUI(this._heroStaticCardInfo.heroId);
			}
			if(MainMenuPanel.RefreshPlayerUI != null)
			{
				MainMenuPanel.RefreshPlayerUI(false);
			}
			if(ShopPanel.RefreshCardPriceUI != null)
			{
				ShopPanel.RefreshCardPriceUI(this._thisShopHeroData.heroId, this._thisShopHeroData.cardRemaining);
			}
			
			if(ShopPanel.RefreshShopButtons != null)
			{
				ShopPanel.RefreshShopButtons();
			}

			// Costs are recomputed first so SetActiveButton compares gold against the new prices.
			this.InitCardPurchaseCost();
			this.RefreshThisUI();
			this.SetActiveButton();

			C_PlayerManager.Instance.SaveShopHeroCard();
		}
	}

	private void RefreshThisUI()
	{
		//Refresh Progress Level

		if (this._heroStoredInfo != null)
		{
			// The bar runs from 0 to the card total in the hero's stats; e.g. 12 cards against 10
			// required fills it and selects the upgrade branch below.
			int _thisCardNum = this._heroStoredInfo.heroCardCount;
			int _thisRequireNum = this._heroStoredInfo.heroStats.totalCard;
			ProgressLevel.maxValue = _thisRequireNum;
			ProgressLevel.value = _thisCardNum;
			ProgressText.text = _thisCardNum + "";
			ProgressText2.text = "/" + _thisRequireNum;

			//Display the "Upgrade Hint" thingy.
			if (this._heroStoredInfo.heroCardCount >= this._heroStoredInfo.heroStats.totalCard)
			{

				ProgressSliderGO.GetComponent<Animator>().enabled = true;
				ProgressUp.SetActive(true);
				ProgressDown.SetActive(false);
				ProgressGlow.SetActive(true);
				BarComponent.sprite = GreenBar;
			}
			else
			{
				ProgressSliderGO.GetComponent<Animator>().enabled = false;
				ProgressUp.SetActive(false);
				ProgressDown.SetActive(true);
				ProgressGlow.SetActive(false);
				BarComponent.sprite = BlueBar;
			}
		}
		else
		{
			// A hero that is not owned shows an empty bar against the cards its rarity needs at
			// level 1.
			var _thisStartNum = G_FormulaOne.CardRequiredToUpgrade(this._heroStaticCardInfo.rarity, 1);
    
			ProgressSliderGO.GetComponent<Animator>().enabled = false;
			ProgressUp.SetActive(false);
			ProgressDown.SetActive(true);
			ProgressGlow.SetActive(false);
			BarComponent.sprite = BlueBar;

			ProgressLevel.maxValue = _thisStartNum;
			ProgressLevel.value = 0;
			ProgressText.text = "0";
			ProgressText2.text = "/" + _thisStartNum;
		}

		//Refresh Price
		this.CardsLeftText.text = "  " + _thisShopHeroData.cardRemaining;

		//Refresh Sprite
		this.CardImage.sprite = this._heroStaticCardInfo.heroSprite;
		this.CardImage1.sprite = this._heroStaticCardInfo.heroSprite;
		this.CardImage2.sprite = this._heroStaticCardInfo.heroSprite;
		this.CardImage3.sprite = this._heroStaticCardInfo.heroSprite;
		this.CardImage4.sprite = this._heroStaticCardInfo.heroSprite;
	}

	private void SetActiveButton()
	{
		// A single buy needs at least one card in stock and a bundle needs ten; with 9 left and
		// enough gold, only the single button is enabled.
		if (this._thisShopHeroData.cardRemaining <= 0 || C_PlayerManager.Instance.playerData.PlayerGold < singlePurchaseCost)
		{
			Buy1Button.interactable = false;
		}
		else
		{
			Buy1Button.interactable = true;
		}

		if (this._thisShopHeroData.cardRemaining < 10 || C_PlayerManager.Instance.playerData.PlayerGold < bundlePurchaseCost) 
		{
			Buy10Button.interactable = false;
		}
		else
		{
			Buy10Button.interactable = true;
		}
	}

	private void InitCardPurchaseCost()
	{
		if (_thisShopHeroData != null)
		{
			// The unit price depends on rarity and on the current stock.
			this.singlePurchaseCost = G_FormulaOne.ShopHeroSinglePrice(_heroStaticCardInfo.rarity, _thisShopHeroData.cardRemaining);

			this.bundlePurchaseCost = 0;
			int _tempCardRemaining = _thisShopHeroData.cardRemaining;
			// The bundle cost sums ten unit prices while counting the stock down; e.g. with 25
			// left it adds the prices at 25, 24 and so on down to 16.
			for (int i = 0; i < 10; i++)
			{
				bundlePurchaseCost += G_FormulaOne.ShopHeroSinglePrice(this._heroStaticCardInfo.rarity, _tempCardRemaining);
				_tempCardRemaining--;
			}
		}
		else
		{
			Debug.Log("shyt happened");
		}



		// Labels are written even when the shop entry is null, showing whatever costs were stored
		// before.
		_singleCostText.text = singlePurchaseCost.ToString();
		_bundleCostText.text = bundlePurchaseCost.ToString();
	}
}
