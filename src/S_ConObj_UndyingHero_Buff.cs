using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timed buff that keeps one hero from the hand on the tower platform, cycling through the listed
/// heroes whenever the current one dies, then destroys itself.
/// </summary>
public class S_ConObj_UndyingHero_Buff : MonoBehaviour
{
    public C_Tower controllerTower;
    private bool _finInitHero;
    private bool _spawnedHero;

    public int buffDuration = 10;
    private int _currentTime;
    private S_Unit _heroInst;
    public int heroHealthDivisible = 2; // healthDivisible higher, more weaker

    UndyingHeroInitInfo thisUndyingInfo;
    private int currentHero;
    public GameObject heroLandImpact;
    private BulletInfo _heroBullet = new BulletInfo(3);

    private List<HeroId> allHeroesInDeck = new List<HeroId>();

    private void Update()
    {
#if UNITY_EDITOR
        if (_heroInst != null && Input.GetKeyDown(KeyCode.Y))
        {
            _heroInst.TakeDamage(1000, true);
        }
#endif
    }
    private void Start()
    {
        StartCoroutine(StartBuff());
        StartCoroutine(UpdateCoroutine());
        StartCoroutine(SpawnRandomHero());
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Undying_Impact);
            Locator.AudioManager.PlayLoopSound(GameDefine.AudioDefine.SFX_Item_Undying_Aura);
        }
    }

    private void OnDestroy()
    {
        // The looping aura sound is only stopped here when a hero is still alive.
        if (_heroInst != null)
        {
            _heroInst.OnUnitDestroyed();
            Destroy(_heroInst.gameObject);
            if (Locator.AudioManager != null)
            {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Undying_Impact);
                Locator.AudioManager.StopLoopSound();
            }
        }
    }

    public void InitUndyingBuff(UndyingHeroInitInfo undyingInfo)
    {
        thisUndyingInfo = undyingInfo;
    }
    IEnumerator UpdateCoroutine()
    {

        while (true)
        {
            // _spawnedHero is set only after the first placement callback, so a death before that
            // does not start a second spawn.
            if (_heroInst == null && _spawnedHero)
            {
                StartCoroutine(SpawnRandomHero());
            }
            else if (_heroInst != null && _finInitHero)
            {
                // Runs every frame while the hero lives, so a bullet spent after placement is
                // given back.
                AddHeroBullet(_heroInst);
            }
            yield return null;
        }
    }
    IEnumerator StartBuff()
    {
        StartCoroutine(StartTimer());
        // The loop exits once the one-second counter passes buffDuration, so a duration of 10
        // lasts about 11 seconds.
        while (buffDuration >= _currentTime)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    IEnumerator StartTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            _currentTime += 1;
            yield return null;
        }
    }

    IEnumerator SpawnRandomHero()
    {
        heroLandImpact.SetActive(false);
        // Cleared until OnPlaceCallback runs, so bullets are not added to a hero that is not
        // placed yet.
        _finInitHero = false;

        List<HeroId> allDeckHeroes = thisUndyingInfo.allHeroesInHand;
        // The id is an index into allHeroesInHand, not a HeroId itself.
        int hero = thisUndyingInfo.heroId[currentHero];
        int level = thisUndyingInfo.heroLevel[currentHero];

        currentHero += 1;
        // Wraps the index so heroes repeat in order; for example with 3 ids it goes 0, 1, 2, 0.
        currentHero %= thisUndyingInfo.heroId.Length;

        HeroStaticCardInfo heroStaticInfo = D_AllStaticDatas.GetHeroCardInfo(allDeckHeroes[hero]);
        HeroId heroId = heroStaticInfo.heroId;
        HeroType heroType = heroStaticInfo.heroType;

        HeroStats heroStat = new HeroStats();
        // Integer division, so health 250 with divisor 2 gives 125; the divisor must not be zero.
        heroStat.health = G_FormulaOne.HeroHp(level, heroStaticInfo.baseStats.health) / heroHealthDivisible;
        // Max equals the reduced health, so the hero starts at full with the smaller pool.
        heroStat.maxHealth = heroStat.health;
        heroStat.damage = (G_FormulaOne.HeroDamage(level, heroStaticInfo.baseStats.damage));
        heroStat.speed = (G_FormulaOne.HeroSpeed(level, heroStaticInfo.baseStats.speed));

        HeroCard thisHeroCard = new HeroCard(heroId, heroType, level, heroStat);

        _heroInst = controllerTower.PlaceHero(thisHeroCard, thisUndyingInfo.platformId, false, false, OnPlaceCallback, false, true);

        yield return null;

        heroLandImpact.SetActive(true);
    }
    void OnPlaceCallback(S_TowerObject objInst)
    {
        AddHeroBullet((S_Unit)objInst);

        _finInitHero = true;
        _spawnedHero = true;

    }
    void AddHeroBullet(S_Unit heroInst)
    {
        if (heroInst.HasBullet == false)
        {
            heroInst.AddBullet(_heroBullet, true);
        }
    }

}
