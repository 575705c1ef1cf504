/*
 * Fills the pre-battle intro with both players' names, levels and trophy counts, and plays intro
 * sounds. Each sound method is gated by a direction flag: forward-run effects play only before
 * EndForwardPlay, and reverse-run effects only after it. The flags start forward on and backward
 * off. EndForwardPlay flips both, and nothing here sets them back. Initialize only writes text and
 * can run independently of the sound calls.
 */
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.UI;

public class S_PreBattle : MonoBehaviour {

    [Header("References")]
    public Text txtPlayerLeftName;
    public Text txtPlayerLeftLevel;
    public Text txtPlayerLeftTrophy;
    public Text txtPlayerRightName;
    public Text txtPlayerRightLevel;
    public Text txtPlayerRightTrophy;

    public bool animEnd = false;

    private bool _forwardPlay = true, _backwardPlay = false;

    public void Initialize(
        string playerLeftName,
        int playerLeftLevel,
        int playerLeftTrophy,
        string playerRightName,
        int playerRightLevel,
        int playerRightTrophy
        )
    {
        txtPlayerLeftName.text = playerLeftName;
        // The level text is the localized level word, a space, then the number.
        txtPlayerLeftLevel.text = C_LocalizationManager.instance.GetLocalizeLevel() + " " + playerLeftLevel.ToString();
        txtPlayerLeftTrophy.text = playerLeftTrophy.ToString();

        txtPlayerRightName.text = playerRightName;
        txtPlayerRightLevel.text = C_LocalizationManager.instance.GetLocalizeLevel() + " " + playerRightLevel.ToString();
        txtPlayerRightTrophy.text = playerRightTrophy.ToString();
    }

    public void RattleInSFX()
    {
        // Forward-run sound, skipped once EndForwardPlay has been called.
        if (Locator.AudioManager != null && _forwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroRattleIn);
        }
    }

    public void RattleOutSFX()
    {
        // Reverse-run sound, silent until EndForwardPlay has been called.
        if (Locator.AudioManager != null && _backwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroRattleOut);
        }
    }

    public void ScopeInSFX()
    {
        if (Locator.AudioManager != null && _forwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroScopeIn);
        }
    }

    public void ScopeOutSFX()
    {
        if (Locator.AudioManager != null && _backwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroScopeOut);
        }
    }

    public void ForwardProjectorSFX()
    {
        if (Locator.AudioManager != null && _forwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroProjector);
        }
    }

    public void BackwardProjectorSFX()
    {
        // Plays the same projector clip as ForwardProjectorSFX but under the backward flag, so
        // each direction gets one projector sound.
        if (Locator.AudioManager != null && _backwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroProjector);
        }
    }

    public void BeepNameSFX()
    {
        if (Locator.AudioManager != null && _forwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroBeepName);
        }
    }

    public void WarehouseLightSFX()
    {
        if (Locator.AudioManager != null && _forwardPlay)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroWarehouseLight);
        }
    }

    public void EndForwardPlay()
    {
        // Switches every sound method from the forward set to the reverse set.
        _forwardPlay = false;
        _backwardPlay = true;
    }
}
