/*
 * Pops one collected core into view. Awake caches the Image and RectTransform of the child named
 * Core. PopUpCore sets the sprite, shrinks that child to zero size and grows it back to its
 * original size at a fixed rate. It can also show a shine image alongside.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class S_CoreCollect : MonoBehaviour
{
    /// <summary>
    /// Width and height change per second in UI units, so a 100 by 100 core takes about 0.2 s to
    /// reach full size.
    /// </summary>
    private const float POPUP_SPEED = 500f;

    private Image imgCore;

    private RectTransform rect;

    public Image imgShine;

    private void Awake()
    {
        // Needs a direct child named Core that has Image and RectTransform components; if there is
        // none, FindChild returns null and these calls throw.
        imgCore = transform.FindChild( "Core" ).GetComponent<Image>();
        rect = transform.FindChild( "Core" ).GetComponent<RectTransform>();

        if( imgShine != null )
            imgShine.gameObject.SetActive( false );
    }

    public IEnumerator PopUpCore( Sprite coreSprite, bool isShine )
    {
        Vector2 originSize = rect.sizeDelta;
        Vector2 targetSize = new Vector2( 0f, 0f );

        imgCore.enabled = true;
        imgCore.sprite = coreSprite;
        rect.sizeDelta = targetSize;

        if( isShine && imgShine != null )
        {
            imgShine.gameObject.SetActive( true );
            imgShine.transform.localScale = Vector3.zero;
        }

        // Ends when sizeDelta exactly equals originSize, which MoveTowards reaches on its last
        // step because it never overshoots.
        while( rect.sizeDelta != originSize )
        {
            yield return null;

            targetSize.x = Mathf.MoveTowards( rect.sizeDelta.x, originSize.x, Time.deltaTime * POPUP_SPEED );
            targetSize.y = Mathf.MoveTowards( rect.sizeDelta.y, originSize.y, Time.deltaTime * POPUP_SPEED );
            rect.sizeDelta = targetSize;

            if( imgShine != null )
            {
                imgShine.transform.localScale = Vector3.one * ( targetSize.x / rect.sizeDelta.x );
            }
        }

        if( imgShine != null )
            imgShine.transform.localScale = Vector3.one;
    }
}
