/*
 * Tracks the player's hand slots and how many of them hold a card. InitializeBattleHand stores the
 * tower control, initializes each slot one per frame, and then subscribes BattleHandChange to this
 * object's own OnBattleHandChanged. From then on, any raiser of that event moves the card count
 * and tells the tower control. Selection reparents a slot's card under transCurrentSelection, and
 * the count drives HandsEmpty and HandsFull.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_BattleHand : MonoBehaviour {
	public S_BattleHand[] battleHands;

	public Transform transCurrentSelection;

	public System.EventHandler<BattleHandChangeInfo> OnBattleHandChanged;

	private int _cardsInHand;
	private S_BattleHand _currentCardSelection;
	private C_TowerControl_Player _towerControl;

	#region Initialize
		/// <summary>
		/// The handler is attached only after every slot is initialized, so changes raised during
		/// slot setup do not reach the count.
		/// </summary>
		public IEnumerator InitializeBattleHand(C_TowerControl_Player towerControl) {
			_towerControl = towerControl;
			foreach(S_BattleHand hand in battleHands) {
				hand.Initialize(this);
				yield return null;
			}
			OnBattleHandChanged += BattleHandChange;
		}
	#endregion

	#region Counter
		/// <summary>
		/// The count moves by the signed change, for example +1 on a draw and then -1 on a play.
		/// The tower control is notified after each change.
		/// </summary>
		public void BattleHandChange(object sender, BattleHandChangeInfo args) {
			_cardsInHand += args.cardAmountChange;
			_towerControl.OnHandStateChanged();
		}

		/// <summary>
		/// Slots are scanned from index 0, so the lowest available slot gets the card with its
		/// index as the id. If no slot is available, nothing happens.
		/// </summary>
		public void AddCardToHand(S_BattleCard card) {
			for(int i = 0; i < battleHands.Length; i++) {
				if(battleHands[i].HandAvailable) {
					battleHands[i].InitHand(i, card);
					return;
				}
			}
		}

		public void ReturnCardToDeck(int handId, Transform transDeck) {
			// Only an occupied slot returns its card.
			if(!battleHands[handId].HandAvailable) battleHands[handId].ReturnBattleCardToDeck(transDeck);
		}

		public void OnBattleCardSelected(int handId) {
			battleHands[handId].SetCardTransformParent(transCurrentSelection);
			// Moves the selection holder onto the slot's anchored position, so the reparented card
			// is shown at that slot.
			transCurrentSelection.GetComponent<RectTransform>().anchoredPosition = battleHands[handId].GetComponent<RectTransform>().anchoredPosition;
		}

		public void OnBattleCardUnSelected(int handId) {
			battleHands[handId].SetCardTransformParent(battleHands[handId].transform);
		}
	#endregion

	#region Parameters
		public bool HandsEmpty 
		{
			get { return _cardsInHand == 0; }
		}

		public bool HandsFull
		{
			// Full means the count equals the number of slots, for example 4 of 4.
			get { return _cardsInHand == battleHands.Length; }
		}

		public int CardsInHand 
		{
			get { return _cardsInHand; }
		}
	#endregion
}
