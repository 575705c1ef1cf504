/*
 * A single hand slot that holds at most one battle card. InitHand parents a card into the slot,
 * centres it and marks it drawn, and ReturnBattleCardToDeck moves it under the deck transform,
 * hides it and frees the slot. Each change raises the owning C_BattleHand's OnBattleHandChanged
 * with a card amount of +1 or -1, so Initialize must be called before either.
 */
using UnityEngine;

public class S_BattleHand : MonoBehaviour
{
    private C_BattleHand _controlllerHand = null;

    [SerializeField] private S_BattleCard _battleCard = null;

    /// <summary>
    /// Check if a hand container is available
    /// </summary>
    public bool HandAvailable
    {
        get { return _battleCard == null; }
    }

    /// <summary>
    /// One instance is reused for every notification, so a listener that keeps it sees the latest
    /// cardAmountChange.
    /// </summary>
    private BattleHandChangeInfo changeInfo = new BattleHandChangeInfo();

    void HandStateChanged()
    {
        // No-op when nothing listens to the controller's event.
        if (_controlllerHand.OnBattleHandChanged != null)
        {
            _controlllerHand.OnBattleHandChanged(this, changeInfo);
        }
    }

    /// <summary>
    /// Initialize the hand
    /// </summary>
    /// <param name="controllerHand"></param>
    public void Initialize(C_BattleHand controllerHand)
    {
        _controlllerHand = controllerHand;
    }

    /// <summary>
    /// Initialize the battle card hand
    /// </summary>
    /// <param name="battleCard"></param>
    public void InitHand(int handId, S_BattleCard battleCard)
    {
        _battleCard = battleCard;
        _battleCard.handId = handId;
        // Parenting with worldPositionStays false keeps the card's local layout, and the zero
        // anchored position then puts it on its anchors in the slot.
        _battleCard.transform.SetParent(transform, false);
        _battleCard.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _battleCard.gameObject.SetActive(true);
        _battleCard.OnCardDrawn();
        
        changeInfo.cardAmountChange = 1;
        HandStateChanged();
    }

    public void ReturnBattleCardToDeck(Transform transDeck)
    {
        _battleCard.transform.SetParent(transDeck, false);
        _battleCard.OnCardDrawEnd();
        _battleCard.gameObject.SetActive(false);
        // handId -1 marks the card as out of any hand, and clearing _battleCard makes
        // HandAvailable true again.
        _battleCard.handId = -1;
        _battleCard = null;

        changeInfo.cardAmountChange = -1;
        HandStateChanged();
    }

    public void SetCardTransformParent(Transform target) 
    {
        _battleCard.transform.SetParent(target, false);
    }
}
