/*
 * Undying hero card. On initialization it gathers hero ids from both towers' decks into
 * allHeroInDeck. On drop, it finds the platform closest to the pointer and rolls a reordered index
 * list plus a random level for each hero. Only when the drop is outside the return border and that
 * platform is free does it send this data to the tower control and spend one card.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class S_ConCard_UndyingHero : S_ConsumableCard
{
    public GameObject undyingInst;
    public int minHeroLevel = 1;
    public int maxHeroLevel = 5;

    public List<HeroId> allHeroInDeck = new List<HeroId>();

    private int _platformId;

    public override void SpecificCardInitialize()
    {
        // GetHeroesInDeck appends to allHeroInDeck without clearing it first, so it relies on this
        // running once.
        GetHeroesInDeck();
    }

    public override void OnCardDragBegin(UnityEngine.EventSystems.PointerEventData eventData)
    {
        
    }

    public override void OnCardDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
        // The platform is picked from the world point under the pointer; it can be null, which
        // GotEmptyPlatform rejects.
        S_BattlePlatform platform = _towerControl.controllerTower.GetClosestPlatform(pos);

        // temp heroes
        List<int> heroLevel = new List<int>();
        List<int> allSuffled = new List<int>();
        for(int i = 0; i < allHeroInDeck.Count; i++)
        {
            // One entry per hero: index i here and a level in heroLevel[i]. Random.Range with ints
            // excludes its maximum, so the + 1 makes maxHeroLevel reachable (1 to 5 with the
            // defaults).
            allSuffled.Add(i);

            // temp level count
            heroLevel.Add(Random.Range(minHeroLevel, maxHeroLevel + 1));
        }
        // Example with three heroes: [0,1,2] may come back as [2,0,1], while heroLevel stays
        // aligned with the deck order, for instance [3,1,5].
        allSuffled = ListHelper.SuffleList<int>(allSuffled);
        int level = Random.Range(minHeroLevel, maxHeroLevel + 1);
        int startId = Random.Range(0, allHeroInDeck.Count);

        // Get Distance between Slot
        if (CardInSlotReturnBorder() == false && GotEmptyPlatform(pos, platform))
        {
            // heroId holds indices into allHeroesInHand, not HeroId values. allHeroesInHand is the
            // same list object as allHeroInDeck.
            _towerControl.OnConsumableCardActivated(this, new UndyingHeroInitInfo()
            {
                platformId = this._platformId,
                allHeroesInHand = allHeroInDeck,
                heroId = allSuffled.ToArray(),
                heroLevel = heroLevel.ToArray()
            });

            IncrementConsumableCount(-1);
        }
    }

    private void GetHeroesInDeck()
    {
        // Tower 1
        HeroId[] newPlayerHeroDeck = _towerControl.controllerTower.controllerBattle.controllerTowerPlayers[0].towerControl.GetHeroIdsFromDeck();
        // Tower 1's ids are added as they come, duplicates included.
        foreach (HeroId id in newPlayerHeroDeck)
        {
            allHeroInDeck.Add(id);
        }

        // Tower 2: its deck from the battle board, as only a player's tower control holds a deck
        if (_towerControl.controllerTower.controllerBattle.controllerTowerPlayers[1].controlType != ControlPanelType.NONE)
        {
            foreach (CardInfo card in _towerControl.controllerTower.controllerBattle.battleBoardData.players[1].playerDeck.cards)
            {
                HeroId id = card.heroId;
                // Tower 2's heroes are skipped when their id is already in the list, so a hero
                // shared by both decks appears once from this pass.
                if (allHeroInDeck.Contains(id) == true)
                {
                    continue;
                }
                allHeroInDeck.Add(id);
            }
        }
    }

    private bool GotEmptyPlatform(Vector3 pos, S_BattlePlatform platform)
    {
        // A platform counts only when it exists, is available and holds no unit. Its id is kept
        // for the activation info.
        if (platform != null && platform.PlatformAvailable && platform.UnitExists == false)
        {
            _platformId = platform.platformId;
            return true;
        }
        return false;
    }
}
