/*
 * Animates the panel's scale with LeanTween. Showing snaps it to zero and grows it to full size
 * over openUITime; hiding starts at full size and shrinks to zero over closeUITime, then calls
 * OnEndAnimation. Awake caches the RectTransform these tweens need.
 */
using UnityEngine;

public class OpenChestPanel : BasePanel {
    private RectTransform rectTransform;
    [SerializeField]
    float openUITime = 0.5f;
    [SerializeField]
    float closeUITime = 0.5f;
    Vector2 uiScale = new Vector2(1,1);
    Vector2 zeroVector = new Vector2(0, 0);


    protected override void OnStartAnimation(bool isShow)
    {
        if (isShow)
        {
            rectTransform.localScale = zeroVector;
            LeanTween.scale(rectTransform, uiScale, openUITime);
        }
        else
        {
            transform.localScale = uiScale;
            LeanTween.scale(rectTransform, zeroVector, closeUITime).setOnComplete(()=> {
                OnEndAnimation(isShow);
            });
        }
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
}
