/*
 * Builds one shop promotion card that shows the item, its original and discounted prices and the
 * discount, and wires the buy button to an IAP purchase. Initialize sets everything and starts
 * StartTimer, which updates the countdown once a second until the promotion's end time and then
 * destroys the card.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System;

public class S_ShopPromoContainer : MonoBehaviour
{
    private ShopPromotionInfo thisPromoInfo;
    private decimal thisPriceValue;

    [SerializeField] private Button buyButton;
    [SerializeField] private Image itemImg;
    [SerializeField] private Text itemDescription;
    [SerializeField] private Text itemPreviousPrice;
    [SerializeField] private Text itemDiscountedPrice;
    [SerializeField] private Text itemDiscountRate;
    [SerializeField] private Text saleTimeLeft;

    /// <summary>
    /// Countdown formats: days appear only while at least a day remains, and hours only while at
    /// least an hour remains.
    /// </summary>
    const string dayTimeFormat = "{0} D {1} H {2} M {3} S";
    const string hourTimeFormat = "{0} H {1} M {2} S";
    const string minuteTimeFormat = "{0} M {1} S";

    public void Initialize(ShopPromotionInfo _promoInfo, string _price, decimal _priceVal, string _prefix, string _postfix, string _iapId)
    {
        thisPromoInfo = _promoInfo;
        thisPriceValue = _priceVal;

        itemImg.sprite = _promoInfo.promoItemSprite;
        itemDescription.text = _promoInfo.description;
        itemPreviousPrice.text = _prefix + " " + GetPreviousPrice().ToString() + " " + _postfix;

        itemDiscountedPrice.text = _price;
        itemDiscountRate.text = thisPromoInfo.offerPercentage + "%";

        buyButton.onClick.AddListener(() => { IAPManager.instance.BuyProduct(_iapId); });
        StartCoroutine(StartTimer());
    }

    private decimal GetPreviousPrice()
    {
        // Scales the paid price back up by the offer percentage: with 40 percent and a price of 6,
        // 100 / 40 = 2.5, and 2.5 × 6 gives 15.
        return (new decimal(100) / thisPromoInfo.offerPercentage) * thisPriceValue;
    }

    IEnumerator StartTimer()
    {
        TimeSpan timeSpanDeduction = new TimeSpan(0, 0, 1);
        // Remaining time is the stored promotion timestamp minus the server's current time. If
        // that is already zero or less, the loop is skipped and the card is destroyed at once.
        TimeSpan timeSpan = Convert.ToDateTime(C_PlayerManager.Instance.playerData.ShopPromoInfo.timestamp).Subtract(ServerTimeGetter.singleton.GetCurrentDateTime());

        while (timeSpan.TotalSeconds > 0)
        {
            if (timeSpan.TotalDays >= 1)
            {
                saleTimeLeft.text = string.Format(dayTimeFormat, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else if (timeSpan.TotalHours >= 1)
            {
                saleTimeLeft.text = string.Format(hourTimeFormat, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                saleTimeLeft.text = string.Format(minuteTimeFormat, timeSpan.Minutes, timeSpan.Seconds);
            }

            yield return new WaitForSeconds(1.0f);

            // The span is reduced locally by one second per tick instead of reading the server
            // time again.
            timeSpan = timeSpan.Subtract(timeSpanDeduction);
        }

        Destroy(this.gameObject);
    }
}
