/*
 * Drives a deck-editing screen: it builds one card per slot of the player's current deck, and a
 * collection of every other hero grouped into three dimension containers, then lets a collection
 * card be swapped into a deck slot. Awake finds the child transforms, loads the card prefabs and
 * starts two coroutines that build both card sets over several frames. Picking a collection card
 * (OnSelectedPanel) hides the collection and shows a preview; tapping a deck card
 * (MoveCardToCurrent) writes that hero id into the deck at the slot's index, saves, and sends the
 * displaced hero back to its dimension container. Handlers are reached through named
 * EventDispatcher events, registered in AddListener and removed in RemoveListener, and tutorial
 * events change raycaster and sibling state.
 */
using System.Collections;
using System.Collections.Generic;
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.UI;

public class DeckPanel : BasePanel {

	private Transform selectedPanelContent;
	private CurrentCardPrefab selectedPanelCard;
	private Transform CurrentDeckPanel;
	private Transform CollectionPanel;
	private Transform CollectionPanelContent;
	private ScrollRect ScrollRect;
	private Scrollbar CollectionPanelScrollbar;
	/// <summary>
	/// Collection card waiting to be placed into a deck slot; null when nothing is picked, which
	/// makes MoveCardToCurrent a no-op.
	/// </summary>
	private CollectionCardPrefab _selectedCard;
	private GameObject collectionCardPrefabResource;
	private Vector3 defaultScale = new Vector3(1f, 1f, 1f);
	private List<CollectionCardPrefab> collectionCardPrefabList = new List<CollectionCardPrefab>();
	/// <summary>
	/// Filled in deck order, one card per deck entry, so a card's index here equals its index in
	/// currentDeckHeroes.
	/// </summary>
	private List<CurrentCardPrefab> currentCardPrefabList = new List<CurrentCardPrefab>();
	private Vector2 zeroPosition = new Vector2(0f, 0f);
	/// <summary>
	/// Counts heroes given a locked placeholder card in InitCollectionDeck because they had no
	/// saved data.
	/// </summary>
	private int _noHeroesLocked;
	private D_PlayerData _playerData;
	private bool isShow = false;
	/// <summary>
	/// One holder per dimension container; index 0 is dimension 1, so a card's holder is at
	/// belongToDimension - 1.
	/// </summary>
	private List<Transform> dimensionTransformList = new List<Transform> ();
	/// <summary>
	/// Set in InitCurrentDeck only when a deck slot holds SQUARREL; stays null otherwise.
	/// </summary>
	private GameObject tutorialCurrentCardPrefab;

	public Transform SelectedPanel{ get; set; }

	public override void AddListener ()
	{
		EventDispatcher.AddListener ("TutorialEvent.OnCustomConfiguration", OnCustomConfiguration);
		EventDispatcher.AddListener<string> ("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
		EventDispatcher.AddListener<bool> ("TutorialEvent.OnRestoreUiState", OnRestoreUiState);
		// ScrollRect is assigned in Awake, so Awake has to have run before this; each registration
		// scrolls the list back to the top.
		ScrollRect.verticalNormalizedPosition = 1;
		EventDispatcher.AddListener<CollectionCardPrefab>("DeckPanelEvent.OnSelectedPanel",  OnSelectedPanel);
		EventDispatcher.AddListener ("DeckPanelEvent.DisableCollectionAndCurrentCardsButtons", DisableCollectionAndCurrentCardsButtons);
		EventDispatcher.AddListener<CurrentCardPrefab> ("DeckPanelEvent.MoveCardToCurrent", MoveCardToCurrent);
		EventDispatcher.AddListener ("DeckPanelEvent.CancelMoveCard", CancelMoveCard);
	}

	public override void RemoveListener ()
	{
		EventDispatcher.RemoveListener ("TutorialEvent.OnCustomConfiguration", OnCustomConfiguration);
		EventDispatcher.RemoveListener<string> ("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
		EventDispatcher.RemoveListener<bool> ("TutorialEvent.OnRestoreUiState", OnRestoreUiState);
		SelectedPanel.gameObject.SetActive(false);
		// Raised while its own listener is still registered, so every collection and deck card
		// resets its buttons before the listener is removed.
		EventDispatcher.TriggerEvent ("DeckPanelEvent.DisableCollectionAndCurrentCardsButtons");
		EventDispatcher.RemoveListener<CollectionCardPrefab>("DeckPanelEvent.OnSelectedPanel",  OnSelectedPanel);
		EventDispatcher.RemoveListener ("DeckPanelEvent.DisableCollectionAndCurrentCardsButtons", DisableCollectionAndCurrentCardsButtons);
		EventDispatcher.RemoveListener<CurrentCardPrefab> ("DeckPanelEvent.MoveCardToCurrent", MoveCardToCurrent);
		EventDispatcher.RemoveListener ("DeckPanelEvent.CancelMoveCard", CancelMoveCard);
	}

	/// <summary>
	/// Tutorial hook: tutorialCurrentCardPrefab is set only when the deck holds SQUARREL, so this
	/// needs that hero in the deck. The card count is filled to totalCard, and a Canvas plus a
	/// disabled GraphicRaycaster are added to the card.
	/// </summary>
	private void OnCustomConfiguration(){
		var thisCurrentCardPrefab = tutorialCurrentCardPrefab.GetComponent<CurrentCardPrefab> ();
		var savedInfo = thisCurrentCardPrefab.thisSavedInfo;
		savedInfo.heroCardCount = savedInfo.heroStats.totalCard;
		var canvas = tutorialCurrentCardPrefab.AddComponent<Canvas> ();
		canvas.overrideSorting = false;
		canvas.sortingOrder = 1;
		var graphicRaycaster = tutorialCurrentCardPrefab.AddComponent<UnityEngine.UI.GraphicRaycaster> ();
		graphicRaycaster.enabled = false;
	}

	private void OnSetAsLastSibling(string path){
		var theTransform = transform.Find (path);
		// The whole panel stops taking raycasts, and the found child is moved last so it draws
		// above its siblings.
		GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = false;
		theTransform.SetAsLastSibling ();
	}

	private void OnRestoreUiState(bool isOn){
		GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = isOn;
		// Raised on every menu open, also for a deck without SQUARREL.
		if (tutorialCurrentCardPrefab != null)
			tutorialCurrentCardPrefab.GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = isOn;
	}

	/// <summary>
	/// The collection panel is shown again in every case, including when nothing was selected.
	/// </summary>
	private void MoveCardToCurrent (CurrentCardPrefab currentCardPrefab){
		CollectionPanel.gameObject.SetActive (true);
		// A deck card tapped with no collection card selected moves nothing.
		if (_selectedCard == null) {
			return;
		}
		var wasThisSavedInfo = currentCardPrefab.thisSavedInfo;
		var wasThisStaticInfo = currentCardPrefab.thisStaticInfo;
		if (wasThisSavedInfo.heroId != _selectedCard.thisSavedInfo.heroId) {
			// The tapped slot's own entry is replaced (several empty slots hold the same id), before
			// the save below writes it.
			_playerData.CurrentDeck.currentDeckHeroes [currentCardPrefabList.IndexOf (currentCardPrefab)] = _selectedCard.thisSavedInfo.heroId;
			// currentCardPrefabList and currentDeckHeroes share indexes, so IndexOf gives the deck
			// position; e.g. tapping the third deck card writes index 2.
			InitDeckCostTxt (_playerData.CurrentDeck.currentDeckHeroes);
			C_PlayerManager.Instance.SaveCurrentDeck (false);

			// Reactivate the holder icon
			if (wasThisSavedInfo.heroId == HeroId.HERO_ID_NOHERO) {
				// Empty slots had their Cost object hidden in InitCurrentDeck, so it is shown
				// again once a hero fills the slot.
				currentCardPrefab.transform.Find ("Cost").gameObject.SetActive (true);
			}

			// Replace stored and static info in current card prefab
			currentCardPrefab.thisSavedInfo = _selectedCard.thisSavedInfo;
			currentCardPrefab.thisStaticInfo = _selectedCard.thisStaticInfo;

			// Delete collection card
			collectionCardPrefabList.Remove (_selectedCard);
			GameObject.Destroy (_selectedCard.gameObject);

			// Return swapped card back to collection from which dimension
			if (wasThisSavedInfo.heroId != HeroId.HERO_ID_NOHERO && (int)wasThisStaticInfo.belongToDimension >= 1) {
				// The displaced hero goes to its dimension's holder; e.g. belongToDimension 2 uses
				// dimensionTransformList[1], the container built for DIMENSION_1. Empty slots and
				// heroes with no dimension below 1 are not returned.
				var returnedCardPrefab = GameObject.Instantiate (collectionCardPrefabResource,
					dimensionTransformList [(int)wasThisStaticInfo.belongToDimension - 1], false) as GameObject;
				// Placed ahead of the holder's other children, including the consumable items
				// added after the heroes.
				returnedCardPrefab.transform.SetAsFirstSibling ();
				var returnedCollectionCardPrefab = returnedCardPrefab.GetComponent<CollectionCardPrefab> ();
				returnedCollectionCardPrefab.thisStaticInfo = wasThisStaticInfo;
				returnedCollectionCardPrefab.thisSavedInfo = wasThisSavedInfo;
				collectionCardPrefabList.Add (returnedCollectionCardPrefab);
				C_GameManager.Instance.ButtonSFX ();
			}
			// Clearing the selection means a later swap needs a fresh OnSelectedPanel first.
			_selectedCard = null;
		} else {
			print ("Identical Hero");
		}
		// Forces layout to be rebuilt now, after cards were destroyed and created.
		Canvas.ForceUpdateCanvases ();
	}

	private void CancelMoveCard(){
		// Toggle panel states
		_selectedCard.OnSelectedCancel ();
		_selectedCard = null;
		CollectionPanel.gameObject.SetActive (true);
	}

	// Disables collection panel, and makes selected panel active,
	// so that the appropriate controls become available
	private void OnSelectedPanel(CollectionCardPrefab collectionCardPrefab){
		CollectionPanel.gameObject.SetActive (false);
		SelectedPanel.gameObject.SetActive (true);
		// The preview card only receives copies of the info references and is redrawn; the
		// collection card itself stays in place until a swap destroys it.
		selectedPanelCard.thisSavedInfo = collectionCardPrefab.thisSavedInfo;
		selectedPanelCard.thisStaticInfo = collectionCardPrefab.thisStaticInfo;
		selectedPanelCard.DisplayDataToUI ();
		_selectedCard = collectionCardPrefab;		
	}

	private void DisableCollectionAndCurrentCardsButtons(){
		// Resets every collection card first, then every deck card.
		ResetAllCollectionCardPrefabs ();
		ResetAllCurrentCardPrefabs ();
	}
		
	public void ResetAllCollectionCardPrefabs(){
		var count = collectionCardPrefabList.Count;
		for (var i = 0; i < count; i++) {
			collectionCardPrefabList [i].ResetButtons ();
		}
	}

	public void ResetAllCurrentCardPrefabs(){
		var count = currentCardPrefabList.Count;
		for (var i = 0; i < count; i++) {
			currentCardPrefabList [i].ResetButton ();
		}
	}

	void Awake () {
		// Runs before the coroutines below, which read the deck list captured here and the
		// transforms found here.
		_playerData = C_PlayerManager.Instance.playerData;
		SelectedPanel = transform.Find("SelectedPanel");

		selectedPanelContent = SelectedPanel.Find ("Content");
		CurrentDeckPanel = transform.Find ("ScrollRect/Viewport/Content/CurrentDeckPanel/BGFor6/Content");
		var currentCard = Resources.Load<GameObject> ("UI/CurrentCardPrefab");
		CollectionPanel = transform.Find ("ScrollRect/Viewport/Content/CollectionPanel");
		CollectionPanelContent = CollectionPanel.Find ("CardLayout");
		ScrollRect = transform.GetComponent<ScrollRect> ("ScrollRect");
		collectionCardPrefabResource = Resources.Load<GameObject> ("UI/CollectionCardPrefab");

		// The preview card is made from the deck-card prefab but made non-interactable so it can't
		// be tapped like a deck slot, and its hero image is forced visible.
		selectedPanelCard = GameObject.Instantiate (currentCard, selectedPanelContent, false).GetComponent<CurrentCardPrefab> ();
		if (selectedPanelCard.GetComponent<Button>().interactable == true) {
			selectedPanelCard.GetComponent<Button>().interactable = false;
		}
		if (selectedPanelCard.transform.Find ("Image/HeroImage").gameObject.activeInHierarchy == false) {
			selectedPanelCard.transform.Find ("Image/HeroImage").gameObject.SetActive (true);
		}
		// Both coroutines first yield to the end of the frame, so SelectedPanel is hidden below
		// before any card exists.
		StartCoroutine(InitCurrentDeck (currentCard, _playerData.CurrentDeck.currentDeckHeroes, CurrentDeckPanel));
        StartCoroutine(InitCollectionDeck (collectionCardPrefabResource, _playerData.CurrentDeck.currentDeckHeroes, CollectionPanelContent));
		SelectedPanel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Builds a card for each deck entry, including empty ones, then updates the deck cost once the
	/// frame has finished.
	/// </summary>
	public IEnumerator InitCurrentDeck(GameObject currentCard, List<HeroId> myCurrentDeck, Transform parent){
		yield return new WaitForEndOfFrame ();
		foreach (var heroId in myCurrentDeck) {
			var storeData = G_FormulaOne.GetThisHeroData (heroId);
			var statData = D_AllStaticDatas.GetHeroCardInfo (heroId);
			var current = GameObject.Instantiate (currentCard, parent, false) as GameObject;
			var currentPrefab = current.GetComponent<CurrentCardPrefab> ();
			// Gives each deck card a back reference to this panel.
			currentPrefab.DeckPanel = this;

			// Store all the current  cards in a list
			currentCardPrefabList.Add (currentPrefab);
			// No saved hero data means the slot is treated as empty: its id becomes HERO_ID_NOHERO
			// and its level, progress and cost objects are hidden.
			if (storeData != null) {
				currentPrefab.thisSavedInfo = storeData;
				currentPrefab.thisStaticInfo = statData;

				if (currentPrefab.thisStaticInfo.heroId == HeroId.SQUARREL) {
					tutorialCurrentCardPrefab = current;
				}
			} else {
				currentPrefab.thisSavedInfo.heroId = HeroId.HERO_ID_NOHERO;
				current.transform.Find ("Image/ColorPanel/LevelText").gameObject.SetActive (false);
				current.transform.Find ("ProgressSlider").gameObject.SetActive (false);
				current.transform.Find ("Cost").gameObject.SetActive (false);
			}

		}
		yield return new WaitForEndOfFrame ();
		InitDeckCostTxt (myCurrentDeck);

	}

	public IEnumerator InitCollectionDeck(GameObject collectionCard, List<HeroId> myCurrentDeck, Transform parent){
		// Heroes already in the deck are left out, so each hero appears either in the deck or in
		// the collection.
		List<HeroId> heroCollectionCard = FilterCollectionCards (myCurrentDeck, D_AllStaticDatas.GetAllHeroCardInfo ());
        HeroStaticCardInfo thisStaticInfo = new HeroStaticCardInfo();
        PD_HeroData thisStoredInfo = new PD_HeroData();
        GameObject collectionPrefab = Resources.Load<GameObject>("UI/CollectionPrefab");
		GameObject collectionItemPrefab = Resources.Load<GameObject>("UI/CollectionItemPrefab");
		List<ConsumableStaticInfo> consumableStaticInfoList = D_AllStaticDatas.GetAllConsumablesInfo ();
        
        // i runs 1 to 3 and maps to DIMENSION_0, DIMENSION_1 and DIMENSION_2; i also stands for
        // the dimension number compared with belongToDimension and consumable dimension.
        for (var i = 1; i < 4; i++) {
            AreaId whatAreaId;
            switch (i) {
            case 2:
                whatAreaId = AreaId.DIMENSION_1;
                break;
            case 3:
                whatAreaId = AreaId.DIMENSION_2;
                break;
            default:
                whatAreaId = AreaId.DIMENSION_0;
                break;
            }

            GameObject collectionGO = GameObject.Instantiate(collectionPrefab, CollectionPanelContent);
			collectionGO.transform.localScale = defaultScale;

			collectionGO.GetComponent<S_CollectionPrefab>().Initialize(whatAreaId);
            Transform dimensionTransform = collectionGO.transform.Find("Image/DimensionPrefab");
            // Added in i order, which keeps index i - 1 matching dimension i for
            // MoveCardToCurrent.
            dimensionTransformList.Add(dimensionTransform);

			foreach (HeroId heroId in heroCollectionCard) {
			thisStaticInfo = D_AllStaticDatas.GetHeroCardInfo (heroId);

				// Heroes whose dimension is not 1, 2 or 3 get no collection card.
				if ((int)(thisStaticInfo.belongToDimension) == i) {
					GameObject go = GameObject.Instantiate (collectionCard, dimensionTransform) as GameObject;
					go.transform.localScale = defaultScale;

					thisStoredInfo = G_FormulaOne.GetThisHeroData (heroId);
					var collectionCardPrefab = go.GetComponent<CollectionCardPrefab> ();
					collectionCardPrefabList.Add (collectionCardPrefab);
					if (thisStoredInfo != null) {
						collectionCardPrefab.thisSavedInfo = thisStoredInfo;
						collectionCardPrefab.thisStaticInfo = thisStaticInfo;
					} else {
						collectionCardPrefab.thisStaticInfo = (thisStaticInfo);
						var newHeroStaticData = collectionCardPrefab.thisSavedInfo;
						newHeroStaticData.heroId = thisStaticInfo.heroId;
						newHeroStaticData.heroLevel = 1;
						newHeroStaticData.heroStats.totalCard = G_FormulaOne.CardRequiredToUpgrade (thisStaticInfo.rarity, newHeroStaticData.heroLevel);
						newHeroStaticData.heroStats.dmg = G_FormulaOne.HeroDamage (newHeroStaticData.heroLevel, thisStaticInfo.baseStats.damage);
						newHeroStaticData.heroStats.speed = G_FormulaOne.HeroSpeed (newHeroStaticData.heroLevel, thisStaticInfo.baseStats.speed);
						newHeroStaticData.heroStats.hp = G_FormulaOne.HeroHp (newHeroStaticData.heroLevel, thisStaticInfo.baseStats.health);
						newHeroStaticData.heroStats.expGain = G_FormulaOne.ExpGainFromCard (thisStaticInfo.rarity, newHeroStaticData.heroLevel);
						newHeroStaticData.heroStats.upgradeGold = G_FormulaOne.GoldRequiredToUpgrade (thisStaticInfo.rarity, newHeroStaticData.heroLevel);
						newHeroStaticData.isLocked = true;
						_noHeroesLocked++;
						collectionCardPrefab.DisplayDataToUI ();
					}
				}
			}

			// Initializes consumable items
			var consumableStaticInfoListCount = consumableStaticInfoList.Count;
			var rarityIndex = 0;

			// Items are added by rarity 0, 1, then 2, and within one rarity in list order, so each
			// container lists heroes first and items sorted by rarity.
			for (rarityIndex = 0; rarityIndex < 3; rarityIndex++) {
				for (var ii = 0; ii < consumableStaticInfoListCount; ii++) {
					if ((int)(consumableStaticInfoList[ii].dimension) == i
						&& (int)(consumableStaticInfoList[ii].rarity) == rarityIndex) {
						var go = GameObject.Instantiate (collectionItemPrefab, dimensionTransform) as GameObject;
						go.transform.localScale = defaultScale;
						go.GetComponent<CollectionItemPrefab> ().Initialize (consumableStaticInfoList [ii]);
						Canvas.ForceUpdateCanvases ();

					}
				}
			}
			// One dimension container is built per frame.
			yield return new WaitForEndOfFrame ();

		}

		yield return new WaitForEndOfFrame ();
		// Runs after all three containers, when _noHeroesLocked holds its final count.
		InitCardFoundTxt ();
	}

	private void InitDeckCostTxt (List<HeroId> currentDeck){
	}

	private void InitCardFoundTxt(){
		var totalHeroesCount = D_AllStaticDatas.AllStaticHeroCount();
		// E.g. 12 heroes in the static data with 4 built as locked gives 8 found.
		var foundHeroesCount = totalHeroesCount - _noHeroesLocked;
	}
		
	/// <summary>
	/// Returns every static hero id, in key enumeration order, minus the empty placeholder and
	/// minus the deck heroes.
	/// </summary>
	private List<HeroId> FilterCollectionCards(List<HeroId> myCurrentDeck, Dictionary<HeroId, HeroStaticCardInfo> allHeroes){
		var listAllHeroId = new List<HeroId> ();
		foreach (HeroId item in allHeroes.Keys) {
			listAllHeroId.Add (item);
		}
		// The empty-slot id is never offered as a collection card.
		listAllHeroId.Remove (HeroId.HERO_ID_NOHERO);
		foreach (HeroId heroId in myCurrentDeck) {
			if (D_AllStaticDatas.GetHeroCardInfo (heroId) != null) {
				// Keys are unique, so one Remove per deck hero is enough; duplicate or unknown ids
				// in the deck change nothing further.
				listAllHeroId.Remove (heroId);
			}

		}
		return listAllHeroId;
	}
				
}
