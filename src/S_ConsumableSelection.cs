/*
 * Consumable selection screen. InitializeSelections fills the frames, owned consumable types
 * first, then empty frames for the rest, all in type order. Frame presses go through
 * OnConsumableFrameSelected, which moves the Selected animator flag to the newly pressed frame.
 * After the opening animation, a countdown runs unless the battle board has the "disableconstimer"
 * tag. If the controller has not reported ready by the end, the countdown marks the selection
 * ready itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class S_ConsumableSelection : MonoBehaviour
{
    public C_ConsumableSelection controllerConsumableSelection;
    public S_ConsumableSelectionFrame currentSelectedFrame;
    public S_ConsumableSelectionFrame[] consumableSelections;

    [Header("References")]
    public Button readyButton;
    public Text selectionCounterText;
    public Image selectionCounterFill;

    public void InitializeSelections(List<ConsumablesInfo> playerCons)
    {
        // Reset currentSelectedFrame
        currentSelectedFrame = null;

        // Get and loop through all player Consumable
        int count = 0;
        // Twelve consumable types are assumed, and consumableSelections needs at least that many
        // frames, since the two passes below fill exactly one frame per type.
        int numOfCons = 12;
        if(playerCons != null)
        {
            // Outer loop over type indices, so owned frames follow type order. Only the first
            // entry of a type with a positive amount is used, and duplicates are ignored.
            for (int i = 0; i < numOfCons; i++)
            {
                foreach(ConsumablesInfo info in playerCons)
                {
                    if(i == (int)info.consumableType && info.consumableAmount > 0)
                    {
                        consumableSelections[count].InitializeFrame(this, info);
                        count++;
                        break;
                    }
                }
            }
        }

        // Initialize the remaining
        for (int i = 0; i < numOfCons; i++)
        {
            // Types missing from playerCons, or present with an amount of 0, get an empty frame. A
            // null list makes all twelve empty.
            bool isPresent = false;
            if (playerCons != null)
            {
                foreach (ConsumablesInfo info in playerCons)
                {
                    if (i == (int)info.consumableType && info.consumableAmount > 0)
                    {
                        isPresent = true;
                        break;
                    }
                }
            }
            
            if(isPresent == false)
            {
                // Example: with types 3 (x2) and 7 (x1) owned, frames 0 and 1 show types 3 and 7,
                // and frames 2 to 11 hold types 0, 1, 2, 4, 5, 6, 8, 9, 10 and 11 as empty.
                consumableSelections[count].InitializeEmptyFrame(this, (ConsumableType)i);
                count++;
            }
        }
    }

    /// <summary>
    /// Reselecting the current frame clears Selected and sets it again in the same call.
    /// </summary>
    public void SetCurrentTo(S_ConsumableSelectionFrame frame)
    {
        // Set current to false
        if(currentSelectedFrame != null)
        {
            // The animator is re-enabled before setting the flag so the change plays even if it
            // had been switched off.
            currentSelectedFrame.anim.enabled = true;
            currentSelectedFrame.anim.SetBool("Selected", false);
        }

        // Set to frame
        currentSelectedFrame = frame;
        currentSelectedFrame.anim.enabled = true;
        currentSelectedFrame.anim.SetBool("Selected", true);
    }

    public void SetCurrentTo(int index)
    {
        // Set current to false
        if (currentSelectedFrame != null)
        {
            currentSelectedFrame.anim.enabled = true;
            currentSelectedFrame.anim.SetBool("Selected", false);
        }

        // Set to frame
        currentSelectedFrame = consumableSelections[index];
        currentSelectedFrame.anim.enabled = true;
        currentSelectedFrame.anim.SetBool("Selected", true);
    }

    public IEnumerator CountTimer()
    {
        ElevatorCountDownSFX();
        // Starting at 11 and decrementing before display shows 10 down to 0, one per second, and
        // the fill runs 1.0 down to 0. The ready call comes one second after 0 is shown, about 11
        // seconds in.
        int counter = 11;

        while (counter > 0)
        {
            // Checked before every beep, so a controller that is already ready stops the countdown
            // without a second ready call.
            if (controllerConsumableSelection.controllerReady == true)
            {
                yield break;
            }

            IntroBeepCountDownSFX();
            counter--;
            selectionCounterText.text = counter.ToString();
            selectionCounterFill.fillAmount = counter / 10f;
            yield return new WaitForSeconds(1f);
        }

        // Finished -- Set to ready
        controllerConsumableSelection.OnConsumableSelectionReady();
    }

    public void OnConsumableSelectionStartAnimDone()
    {
        controllerConsumableSelection.OnConsumableSelectionStartAnimDone();

        // The timer is skipped when the battle board carries the "disableconstimer" tag, which
        // leaves readiness to the controller.
        C_Battle battleController = controllerConsumableSelection.screenManager.GetGameController<C_Battle>();

        if (battleController.battleBoardData.ContainsTag("disableconstimer") == false)
        {         
            StartCoroutine(CountTimer());
        }
    }
    public void OnConsumableFrameSelected(S_ConsumableSelectionFrame frame)
    {
        // Pressing the frame that is already selected changes nothing.
        if (currentSelectedFrame != null)
        {
            if(currentSelectedFrame != frame)
            {
                SetCurrentTo(frame);
            }
        }
        else
        {
            SetCurrentTo(frame);
        }
    }

	//AUDIO EVENTS
	
	public void IntroThudSFX()
	{
        // Each audio method plays its sound only when an audio manager is registered.
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroThud);
        }
	}
	
	public void IntroThud2SFX()
	{
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_IntroThud2);
        }
	}

	public void IntroChooseSFX()
	{
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_VO_Choose);
        }
	}
	
	public void IntroBeepCountDownSFX()
	{
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySoundWithRef(GameDefine.AudioDefine.SOUND_SFX_IntroBeep);
        }
	}

	
	public void ElevatorCountDownSFX()
	{
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySoundWithRef(GameDefine.AudioDefine.SOUND_SFX_IntroElevatorBGM);
        }
	}
}
