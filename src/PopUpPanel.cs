/*
 * Base class for pop-up panels that appear with a short bounce and disappear at once. Showing
 * activates the object and tweens its scale past uiScale, below it and back. Hiding zeroes the
 * scale and deactivates the object.
 */
using UnityEngine;


[RequireComponent(typeof(RectTransform))]
public class PopUpPanel : BasePanel
{
    private RectTransform rectTransform;

    public Vector2 uiScale = new Vector2(1f, 1f);
    public Vector2 smallScale = new Vector2(0.99f, 0.99f);
    public Vector2 bigScale = new Vector2(1.01f, 1.01f);
    public LeanTweenType tweenType = LeanTweenType.easeSpring;
    public float openUITime = 0.07f;

    Vector2 zeroVector = new Vector2(0f, 0f);

    protected override void OnStartAnimation(bool isShow)
    {
        // Fetched on first use and then reused.
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        if (isShow)
        {
            transform.gameObject.SetActive(true);
            BounceAnim();
        }
        else
        {
            transform.localScale = zeroVector;
            transform.gameObject.SetActive(false);
        }
    }

    void BounceAnim()
    {
        rectTransform.localScale = uiScale;

        // Three chained tweens of openUITime each go 1 → 1.01 → 0.99 → 1, taking 0.21 s in all
        // with the defaults.
        var sequence = LeanTween.sequence();
        sequence.append(LeanTween.scale(rectTransform, bigScale, openUITime));
        sequence.append(LeanTween.scale(rectTransform, smallScale, openUITime));
        sequence.append(LeanTween.scale(rectTransform, uiScale, openUITime));
    }
}
