/*
 * Shows a chest's reward as cards: one card per hero entry, half a second apart, then one last
 * card for the gold amount. Start finds the ChestSystem on the same object, loads the hero sprite
 * and card prefab from Resources, takes the card count from itemCount and starts the spawning
 * coroutine. So itemCount and reward must already be set when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChestCardPanel : BasePanel {
    public ChestSystem chestsystem;
    public GameObject Prefab;
    private Sprite HeroCard;
    public int numcard;
    private RectTransform rectTransform;
    public Text amount;
    public int amountnum;
    public GameObject cardMove;
	// Use this for initialization
	void Start ()
    {
        
        chestsystem = transform.GetComponent<ChestSystem>();
        rectTransform = GetComponent<RectTransform>();
        HeroCard = Resources.Load<Sprite>("Card/Hero");

        Prefab = Resources.Load<GameObject>("Card/ChestItemPrefab");
        numcard = chestsystem.itemCount;
        StartCoroutine(spawnCard());

	}

    public IEnumerator spawnCard()
    {
        // Each pass reads heroget[i], so numcard must not exceed the number of hero entries in the
        // reward.
        for(int i = 0;i<numcard;i++)
        {

            GameObject card = Instantiate(Prefab, gameObject.transform, false);
            card.GetComponent<Image>().sprite = HeroCard;
            amount = card.transform.FindChild("Text").GetComponent<Text>();
            card.GetComponent<RectTransform>().localScale = Vector3.one;
            amountnum = chestsystem.reward.heroget[i].count;
            amount.text = amountnum.ToString();
            yield return new WaitForSeconds(.5f);
        }
        // The gold card is not given the hero sprite, so it keeps whatever sprite the prefab has.
        GameObject goldCard = Instantiate(Prefab, gameObject.transform, false);
        goldCard.GetComponent<RectTransform>().localScale = Vector3.one;
        amount = goldCard.transform.FindChild("Text").GetComponent<Text>();
        amountnum = chestsystem.reward.goldamount;
        amount.text = amountnum.ToString();
    }
	
}
