using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This class is created mainly to solve the issue of Button being disabled and not able to play sound when clicked
/// Put this script on the parent gameObject
/// Assign the the Button Component that you need the sound played if not interactable and enable this script once it is 
/// not interactable
/// </summary>
public class S_UninteractableButton : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Plays the close sound when the button is pressed while not interactable.
    /// </summary>
    [SerializeField] public Button buttonRef; // Set this to null if this button need to be interactable always.

    public void OnPointerDown(PointerEventData eventData)
    {
        if (buttonRef != null)
        {
            if (!buttonRef.interactable)
            {
                if (Locator.AudioManager != null)
                {
                    Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
                }
            }
        }
    }
}
