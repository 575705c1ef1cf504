/*
 * Pulses this object's RectTransform with LeanTween when BtnClicked is called: it scales up to
 * scaleBig, and the completion callback scales it back to the scale captured in Awake.
 */
using UnityEngine;

public class Bounce : MonoBehaviour {

    private RectTransform rectTransform;
    private Vector2 defaultScale;

    [SerializeField] private Vector2 scaleBig = new Vector2(1.05f, 1.05f);
    [SerializeField] private float scaleBigTime = 0.05f;
    [SerializeField] private float scaleSmallTime = 0.05f;

    protected void Awake() {
        rectTransform = GetComponent<RectTransform>();
        defaultScale = rectTransform.localScale;
    }

    public void BtnClicked() {
        LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
            LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
        });
    }

}
