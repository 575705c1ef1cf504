/*
 * Closes the parent panel when this object is clicked, but ignores clicks for 0.3 s after each
 * enable. On a click it plays a close sound if an audio manager exists, then raises the pop-up
 * event with false.
 */
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointerClickClosePanel : MonoBehaviour, IPointerClickHandler
{
    protected System.Type uiType;
    private bool canInteract;

    private void Awake()
    {
        // The panel type is taken from the parent's second MonoBehaviour, so the parent needs at
        // least two.
        uiType = gameObject.transform.parent.GetComponents<MonoBehaviour>()[1].GetType();
    }

    private void OnEnable()
    {
        canInteract = false;
        LeanTween.delayedCall(0.3f, () =>
        {
            canInteract = true;
        });
    }

    private void OnDisable()
    {

    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (canInteract)
        {
            if (Locator.AudioManager != null)
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
            Locator.UIManager.ClosePanel(uiType, false);
            EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", false);
        }
    }
}
