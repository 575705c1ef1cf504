/*
 * Drives a platform's special-ammo display: a fill image that a coroutine eases toward a target, a
 * row of bar segments and a glow whose Animator runs only while its animation count is above zero.
 * OnUnitEnterPlatform colours the parts for the hero type and picks its glow sprite.
 * OnUnitLeavePlatform and ResetBarValue return the bar to empty. Initialize must run first to
 * cache the Animator and the original glow sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class S_BattlePlatformIndicator : MonoBehaviour
{
    [SerializeField]
    private int barLerpSpeed = 2;

    [SerializeField]
    private float barLerpPrecision = 0.01f;

    public SpriteRenderer platformGlow;
    public SpriteRenderer platformLight;
    public S_BattlePlatformIndicator_Bar[] specialAmmoBar;
    public Image fillImage;
    
    private Coroutine barLerpRoutine;
    private int _activeAnimCount = 0;

    private HeroType heroType;
    private Sprite originSprite;
    private Sprite glowSprite;
    private Animator anim;

    /// <summary>
    /// Every write re-runs OnActiveAnimationCountChanged, which turns the Animator on above zero
    /// and off at zero.
    /// </summary>
    public int ActiveAnimationCount
    {
        get { return _activeAnimCount; }
        set
        {
            _activeAnimCount = value;
            OnActiveAnimationCountChanged();
        }
    }

    public void Initialize()
    {
        anim = GetComponent<Animator>();
        originSprite = platformGlow.sprite;

        ResetBarValue();
    }

    public void SetBarToValue(int value)
    {
        for (int i = 0; i < specialAmmoBar.Length; i++)
        {
            // The first value segments light up, so 2 with 3 segments lights segments 0 and 1.
            if (i < value)
            {
                specialAmmoBar[i].SetBarActive(true);
					
            }
            else
            {
                specialAmmoBar[i].SetBarActive(false);
            }
        }

        
        // The GetBool checks make the count change only when the full state actually flips.
        if (value == specialAmmoBar.Length)
        {
            if (!anim.GetBool("SpecialAmmoFull"))
            {
                platformGlow.sprite = glowSprite;
                anim.SetBool("SpecialAmmoFull", true);
                ActiveAnimationCount++;
            }
        }
        else
        {
            if (anim.GetBool("SpecialAmmoFull"))
            {
                platformGlow.sprite = originSprite;
                platformGlow.color = Color.white;
                anim.SetBool("SpecialAmmoFull", false);
                ActiveAnimationCount--;
            }
            
        }
    }

    public void SetBarValue(float value)
    {
        if (barLerpRoutine != null)
        {
            // Stops any running lerp so that two coroutines do not write the fill at once.
            StopCoroutine(barLerpRoutine);
        }

        barLerpRoutine = StartCoroutine(IELerpPlatformBar(value));
    }

    public void ResetBarValue()
    {
        if (barLerpRoutine != null)
        {
            StopCoroutine(barLerpRoutine);
            barLerpRoutine = null;
        }

        if (fillImage != null)
        {
            fillImage.fillAmount = 0;
        }
    }
    
    private IEnumerator IELerpPlatformBar(float value)
    {
        // Targets near full are pushed past 1 so the bar really fills: with precision 0.01, a
        // target of 1 would stop at 0.99, but 1.01 keeps it running until the clamped fillAmount
        // reaches 1.
        if (value >= 1 - barLerpPrecision)
        {
            value = 1 + barLerpPrecision;
        }
            
        // Each frame closes barLerpSpeed * deltaTime of the remaining gap, about 3% at speed 2 and
        // 60 fps; a target below the current fill skips the loop and leaves the bar as it is.
        while (fillImage.fillAmount < value - barLerpPrecision)
        {
            fillImage.fillAmount = Mathf.Lerp(fillImage.fillAmount, value, barLerpSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public void OnUnitEnterPlatform(HeroType heroType)
    {
        Color tempColor = platformLight.color;
        // The light is made fully transparent before it is shown.
        tempColor.a = 0;
        platformLight.color = tempColor;
        platformLight.gameObject.SetActive(true);
        
        this.heroType = heroType;
        // Stored for SetBarToValue to swap in when ammo is full.
        glowSprite = D_AllStaticDatas.GetPlatformGlowSpriteByHeroType(heroType);

        Color color = D_AllStaticDatas.GetColorByHeroType(heroType);

        foreach (S_BattlePlatformIndicator_Bar element in specialAmmoBar)
        {
            element.Initialize(color);
        }

        fillImage.color = color;
        
        ResetBarValue();
    }

    public void OnUnitLeavePlatform()
    {
        platformLight.gameObject.SetActive(false);
        anim.enabled = false;
        platformGlow.sprite = originSprite;

        ResetBarValue();
    }

    public void OnActiveAnimationCountChanged()
    {
        if (_activeAnimCount == 0)
        {
            // The Animator is toggled only when its state differs from what the count calls for.
            if (anim.isActiveAndEnabled)
                anim.enabled = false;
        }
        else
        {
            if (!anim.isActiveAndEnabled)
                anim.enabled = true;
        }

    }
}
