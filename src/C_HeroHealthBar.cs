using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a health bar for each hero unit, following the battle's unit events. Bars are pooled
/// under this object and follow their unit on the world-space canvas each frame.
/// </summary>
public class C_HeroHealthBar : C_GameController
{
    [Header("Prefabs")]
    public GameObject heroHealthBarPrefab;

    [Header("Settings")]
    public Vector2 barOffset;
    public float sliderDuration = 0.3f;

    private RectTransform _canvasRect;
    private List<S_HeroHealthBar> _pool = new List<S_HeroHealthBar>();
    private Dictionary<S_Unit, S_HeroHealthBar> _bars = new Dictionary<S_Unit, S_HeroHealthBar>();

    public override IEnumerator InitializeController()
    {
        _canvasRect = transform.parent.GetComponent<RectTransform>();
        _initialized = true;
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    public void InitializeHeroHealthBar(object sender, UnitStateInfo e)
    {
        // A bar is free while no unit owns it; a hidden unit (arriving, held) keeps its own.
        S_HeroHealthBar bar;
        if (!_bars.TryGetValue(e.unit, out bar)) bar = _pool.Find(b => !_bars.ContainsValue(b));
        if (bar == null)
        {
            bar = Instantiate(heroHealthBarPrefab, transform, false).GetComponent<S_HeroHealthBar>();
            bar.controllerHeroHealthBar = this;
            _pool.Add(bar);
        }

        bar.InitializeHeroHealthBar(e.unit);
        _bars[e.unit] = bar;
        FollowUnit(e.unit, bar);
    }

    public void UpdateHeroHealthBar(object sender, UnitStateInfo e)
    {
        S_HeroHealthBar bar;
        if (_bars.TryGetValue(e.unit, out bar))
        {
            bar.SetSliderToValue(bar.sliderHeroHealthBar, (int)e.unit.Health, sliderDuration);
        }
    }

    public void ResetHeroHealthBar(object sender, UnitStateInfo e)
    {
        S_HeroHealthBar bar;
        if (_bars.TryGetValue(e.unit, out bar))
        {
            _bars.Remove(e.unit);
            bar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A bar shows only while its unit is active (not during the beam); a unit removed without a
    /// destroy event (replaced on its platform) frees its bar.
    /// </summary>
    void LateUpdate()
    {
        foreach (S_Unit unit in new List<S_Unit>(_bars.Keys))
        {
            if (unit == null)
            {
                _bars[unit].gameObject.SetActive(false);
                _bars.Remove(unit);
            }
            else
            {
                FollowUnit(unit, _bars[unit]);
            }
        }
    }

    /// <summary>
    /// World position to canvas position, as the world-space UI places its damage numbers.
    /// </summary>
    void FollowUnit(S_Unit unit, S_HeroHealthBar bar)
    {
        bar.gameObject.SetActive(unit.gameObject.activeInHierarchy);

        Vector2 viewportPos = Camera.main.WorldToViewportPoint(unit.transform.position);
        bar.GetComponent<RectTransform>().anchoredPosition = new Vector2(
            viewportPos.x * _canvasRect.sizeDelta.x - (_canvasRect.sizeDelta.x * 0.5f),
            viewportPos.y * _canvasRect.sizeDelta.y - (_canvasRect.sizeDelta.y * 0.5f)) + barOffset;
    }
}
