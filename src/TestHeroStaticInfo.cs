/*
 * Builds a lookup from hero id to static card info out of the HeroStaticDatas resource in Start,
 * and answers queries from it, returning null for unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestHeroStaticInfo : MonoBehaviour
{
    private Dictionary<HeroId, HeroStaticCardInfo> _heroStaticCardInfoDict;

    private void Start()
    {
        _heroStaticCardInfoDict = new Dictionary<HeroId, HeroStaticCardInfo>();
        HeroStaticCardData heroStaticCardData = Resources.Load<HeroStaticCardData>("99_StaticDatas/HeroStaticDatas");

        foreach (var heroStaticCardInfo in heroStaticCardData.heroStaticCardInfo)
        {
            // Add throws on a repeated heroId, so each hero may appear only once in the asset.
            _heroStaticCardInfoDict.Add(heroStaticCardInfo.heroId, heroStaticCardInfo);
        }
    }

    public HeroStaticCardInfo GetHeroStaticCardInfo(HeroId heroId)
    {
        if (!_heroStaticCardInfoDict.ContainsKey(heroId))
        {
            return null;
        }
             
        return _heroStaticCardInfoDict[heroId];
    }
}
