/*
 * Shows or hides a platform's selection marker: a glow, plus either an arrow or a replace icon,
 * depending on whether a unit already stands on the platform.
 */
using UnityEngine;

public class S_PlatformSelectionActive : MonoBehaviour
{
    [Header("References")]
    public Animator anim;
    public SpriteRenderer glow;
    public SpriteRenderer arrow;
    public SpriteRenderer replaceIcon;

    public void SetStateActive(bool value, bool isReplace)
    {
        // The Animator and glow follow the flag directly; the icon pair is chosen below.
        anim.enabled = value;
        glow.enabled = value;

        if (value)
        {
            // With no unit on the platform the arrow invites placement; otherwise the replace icon
            // shows instead.
            if (!isReplace)
            {
                anim.Play("Arrow");
                arrow.enabled = true;
                replaceIcon.enabled = false;
            }
            else
            {
                anim.Play("Replace");
                arrow.enabled = false;
                replaceIcon.enabled = true;
            }
            
            anim.Play("Glow");
        }
        else
        {
            anim.Play("Idle");
            arrow.enabled = false;
            replaceIcon.enabled = false;
        }
    }

    public void SetArrowColor(Color color)
    {
        // The platform sets this from the target hero type's colour.
        arrow.color = color;
    }
}
