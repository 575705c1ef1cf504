/*
 * Each method plays one lose-screen sound through Locator.AudioManager, and does nothing when no
 * audio manager is registered.
 */
using Framework.Common.Event;
using UnityEngine;

public class S_OoglyLosePanel : MonoBehaviour {
	public void OoglyThudSFX()
	{
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Lose_OoglyThud);
        }
	}

    public void WillhelmScremSFX()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Lose_Wilhelmscream);
        }
	}
}
