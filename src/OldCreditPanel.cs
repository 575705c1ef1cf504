/*
 * Scrolls a credits text upward inside a scroll view. Awake caches the text and container
 * transforms, records the text's starting anchored position and hooks the return button. Scroll,
 * once started, waits startupDelayTime and then moves that recorded position every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OldCreditPanel : MonoBehaviour
{
    [SerializeField]
    private float scrollSpeed;

    [SerializeField]
    private float startupDelayTime;

    [SerializeField]
    private float endPosition;

    Vector2 position;

    RectTransform textRectTransform;
    RectTransform containerRectTransform;
    Button ReturnButton;
    AudioSource audioSource;

    public OldCreditPanel()
    {

    }

    private void Awake()
    {
        textRectTransform = this.transform.Find("Background/Scroll View/Viewport/Content/Container/Text").GetComponent<RectTransform>();
        containerRectTransform = this.transform.Find("Background/Scroll View/Viewport/Content/Container").GetComponent<RectTransform>();
        position = textRectTransform.anchoredPosition;
        ReturnButton = this.transform.Find("ReturnButton").GetComponent<Button>();
        ReturnButton.onClick.AddListener(OnReturnButton);
        audioSource = this.GetComponent<AudioSource>();
    }

    void OnReturnButton()
    {

    }

    IEnumerator Scroll()
    {
        yield return new WaitForSeconds(startupDelayTime);
        while (true)
        {
            // The y value grows by scrollSpeed per second only while it is at or above
            // endPosition; for example, a speed of 60 at 60 fps adds 1 per frame.
            if (position.y >= endPosition)
                position.y += scrollSpeed * Time.deltaTime;

            // position is a copied struct, so it has to be written back to the transform every
            // frame.
            textRectTransform.anchoredPosition = position;
            yield return 0;
        }
    }

    public void TikTak()
    {

    }
}
