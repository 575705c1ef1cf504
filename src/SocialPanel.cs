/*
 * Slides the panel in or out horizontally with LeanTween, in the direction set by a flag passed
 * through SetParams. The animation runs on a shared coroutine host after a 0.1 s delay, and
 * closing reports completion through OnEndAnimation when its tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialPanel : BasePanel
{
    [SerializeField] private LeanTweenType tweenType = LeanTweenType.easeOutCirc;
    [SerializeField] private float openUITime = 0.5f;
    [SerializeField] private Vector2 openUIPosition = new Vector2(1920, 0);
    [SerializeField] private float closeUITime = 0.2f;
    [SerializeField] private Vector2 closeUIPosition = new Vector2(-1920, 0);

    private RectTransform rectTransform;
    private Vector2 zeroPosition = new Vector2(0, 0);

    private bool isSwipeLeft = false;

    public override void SetParams(params object[] args)
    {
        // Expects args[0] to be a bool; the cast throws on any other type, and an empty args array
        // throws.
        isSwipeLeft = (bool)args[0];
    }

    protected override void OnStartAnimation(bool isShow)
    {
        // With no coroutine controller registered, no animation runs.
        if (Locator.CoroutineController != null)
            Locator.CoroutineController.StartCoroutine(DelayOnStartAnimation(isShow));
    }

    private System.Collections.IEnumerator DelayOnStartAnimation(bool isShow)
    {
        yield return new WaitForSeconds(0.1f);

        if (isShow)
        {
            // Opening with the flag set starts at x 1920 and slides to the centre; without it, the
            // panel starts at -1920.
            if (isSwipeLeft)
            {
                rectTransform.anchoredPosition = openUIPosition;

                LeanTween.move(rectTransform, zeroPosition, openUITime)
                         .setEase(tweenType);
            }
            else
            {
                rectTransform.anchoredPosition = -openUIPosition;

                LeanTween.move(rectTransform, zeroPosition, openUITime)
                         .setEase(tweenType);
            }
        }
        else
        {
            // Closing with the flag set negates closeUIPosition, so with the defaults the panel
            // leaves toward x 1920; only these closing tweens call OnEndAnimation.
            if (isSwipeLeft)
            {
                rectTransform.anchoredPosition = zeroPosition;

                LeanTween.move(rectTransform, -closeUIPosition, closeUITime)
                         .setEase(tweenType)
                         .setOnComplete(() => { OnEndAnimation(isShow); });
            }
            else
            {
                rectTransform.anchoredPosition = zeroPosition;

                LeanTween.move(rectTransform, closeUIPosition, closeUITime)
                         .setEase(tweenType)
                         .setOnComplete(() => { OnEndAnimation(isShow); });
            }
        }
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
}
