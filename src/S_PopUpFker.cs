/*
 * Animates a result board. PopUp scales it up by RESULT_SCALE while sliding it right by
 * RESULT_XPOS_OFFSET. PopDown divides the scale by the same factor without moving it. Both read
 * the current scale and position when called, so calling PopUp twice makes the growth and shift
 * add up.
 */
using System.Collections;
using UnityEngine;

public class S_PopUpFker : MonoBehaviour
{
    const float RESULT_XPOS_OFFSET = 60f;
    const float RESULT_SCALE = 1.12f;
    const float POPUP_SPEED = 1f;
    /// <summary>
    /// Both motions end together from a unit scale: scaling 1 to 1.12 at POPUP_SPEED 1 per second
    /// takes 0.12 s, and moving 60 units at 500 per second also takes 0.12 s.
    /// </summary>
    const float OFFSET_SPEED = 500f;

    RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public IEnumerator PopUp()
    {
        Vector3 resultSize = rect.localScale * RESULT_SCALE;
        Vector3 targetSize = rect.localScale;

        float resultOffset = rect.anchoredPosition.x + RESULT_XPOS_OFFSET;
        Vector2 targetOffset = rect.anchoredPosition;

        // Runs until both position and scale reach their targets. Whichever finishes first stays
        // put while the other keeps moving.
        while( rect.anchoredPosition.x != resultOffset || rect.localScale != resultSize )
        {
            yield return null;

            targetSize.x = Mathf.MoveTowards( rect.localScale.x, resultSize.x, Time.deltaTime * POPUP_SPEED );
            targetSize.y = Mathf.MoveTowards( rect.localScale.y, resultSize.y, Time.deltaTime * POPUP_SPEED );
            targetSize.z = Mathf.MoveTowards( rect.localScale.z, resultSize.z, Time.deltaTime * POPUP_SPEED );

            targetOffset.x = Mathf.MoveTowards( rect.anchoredPosition.x, resultOffset, Time.deltaTime * OFFSET_SPEED );

            rect.localScale = targetSize;
            rect.anchoredPosition = targetOffset;
        }
    }

    public IEnumerator PopDown()
    {
        // Undoes one PopUp's scaling but leaves the x offset that PopUp added.
        Vector3 resultSize = rect.localScale / RESULT_SCALE;
        Vector3 targetSize = rect.localScale;

        while( rect.localScale != resultSize )
        {
            yield return null;

            targetSize.x = Mathf.MoveTowards( rect.localScale.x, resultSize.x, Time.deltaTime * POPUP_SPEED );
            targetSize.y = Mathf.MoveTowards( rect.localScale.y, resultSize.y, Time.deltaTime * POPUP_SPEED );
            targetSize.z = Mathf.MoveTowards( rect.localScale.z, resultSize.z, Time.deltaTime * POPUP_SPEED );

            rect.localScale = targetSize;
        }
    }
}
