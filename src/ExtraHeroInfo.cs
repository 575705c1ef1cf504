/*
 * Holds the flags and back-reference that a card passes as the third argument to the hero detail
 * panel. The two-argument constructor leaves IsInUse false and CollectionCardPrefab null.
 */
using UnityEngine;

public class ExtraHeroInfo {
    public bool IsUpgradable;

    public bool IsInUse;

    public CollectionCardPrefab CollectionCardPrefab;

    public CurrentCardPrefab CurrentCardPrefab;

    public ExtraHeroInfo(bool isUpgradable, bool isInUse, CollectionCardPrefab collectionCardPrefab) {
        IsUpgradable = isUpgradable;
        IsInUse = isInUse;
        CollectionCardPrefab = collectionCardPrefab;
    }

    public ExtraHeroInfo(bool isUpgradable, CurrentCardPrefab currentCardPrefab) {
        IsUpgradable = isUpgradable;
        CurrentCardPrefab = currentCardPrefab;
    }
}
