/*
 * Pooled clear effect keyed by color. SetTileClearEffectState keeps isReady as the opposite of the
 * object's active state, so a pool can pick the inactive effects.
 */
using UnityEngine;

public class S_TileClearEffect : MonoBehaviour
{
    public ColorType colorType;

    public bool isReady = true;

    public void SetTileClearEffectState(bool active)
    {
        if (active == true)
        {
            isReady = false;
            gameObject.SetActive(true);
        }
        else
        {
            isReady = true;
            gameObject.SetActive(false);
        }
    }
}
