/*
 * A Button that, on each pointer press while interactable, tweens its RectTransform up to scaleBig
 * and, once that tween completes, back to the scale recorded in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("Custom UI/BouncingButton")]
public class BouncingButton : Button {

    private RectTransform rectTransform;
    private Vector2 defaultScale;

    [SerializeField] private Vector2 scaleBig = new Vector2(1.05f, 1.05f);
    [SerializeField] private float scaleBigTime = 0.1f;
    [SerializeField] private float scaleSmallTime = 0.1f;

    protected override void Start() {
        rectTransform = GetComponent<RectTransform>();
        defaultScale = rectTransform.localScale;
    }

    public override void OnPointerDown(PointerEventData eventData) {
        // Base press handling runs first and regardless of interactable; only the scale pulse is
        // gated.
        base.OnPointerDown(eventData);

        if (interactable) {
            LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
                LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
            });
        }
        
    }

}
