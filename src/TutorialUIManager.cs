/*
 * Runs a step-by-step tutorial described by an SO_Tutorial asset of Tutorial steps. Initialize
 * must come first: it marks the tutorial running, blocks parts of the UI, puts up a grey overlay
 * and TutorialPanel, loads the asset by name and shows step 0. Each OnNextStep, called directly or
 * through TutorialEvent.OnNextStep, broadcasts the current step's text, hand position, touch
 * blocking and canvases to raise. It then runs any reward tied to the player's progress and
 * advances. After the last step, Release tears everything down and re-enables the UI.
 */
using System;
using UnityEngine;
using Framework.Common.Event;
using static Framework.Common.Event.Events;

/// <summary>
/// One tutorial step as edited in the asset. siblingPath lists child paths whose canvases
/// OnSetAsLastSibling raises or restores.
/// </summary>
[Serializable]
public class Tutorial
{
    public string description;
    public string localizeTerm;
    public bool displayOggly;
    public Vector2 handPosition;
    public Vector2 fourRatioThreeAspectRatioHandPosition;
    public string[] siblingPath;
    /// <summary>
    /// True lets the player touch anywhere; false makes OnNextStep request global touch blocking.
    /// </summary>
    public bool globalTouch = true;
}

[CreateAssetMenuAttribute(menuName = "Tutorial")]
public class SO_Tutorial : ScriptableObject
{
    /// <summary>
    /// Copied by Initialize, which raises OnCustomConfiguration when it is true.
    /// </summary>
    public bool customConfiguration = false;
    public Tutorial[] values;
}

public class TutorialUIManager
{
    const string SCRIPTABLE_OBJECT_PATH = "21_ScriptableObjects/Tutorial/";

    GameObject greyPanel;

    SO_Tutorial tutorialSO;
    bool isEnablecustomConfiguration = false;
    Tutorial[] tutorialSOValues;
    /// <summary>
    /// Index of the step OnNextStep shows next; it goes back to 0 after the last step.
    /// </summary>
    int nextStepIndex = 0;
    bool isTutorialRunning = false;
    /// <summary>
    /// When true, every step uses fourRatioThreeAspectRatioHandPosition instead of handPosition.
    /// </summary>
    bool isFourRatioThreeAspectRatio = false;

    // ------------------------------------------------------------------------
    // Properties
    // ------------------------------------------------------------------------

    public bool IsEnableCustomConfiguration { get { if (tutorialSO) { return isEnablecustomConfiguration;} return false; } }
    public bool IsTutorialRunning { get { return isTutorialRunning; } }

    // ------------------------------------------------------------------------
    // Public functions
    // ------------------------------------------------------------------------

    void AddListener()
    {
        EventDispatcher.AddListener(TutorialEvent.OnNextStep, OnNextStep);
    }

    void RemoveListener()
    {
        EventDispatcher.RemoveListener(TutorialEvent.OnNextStep, OnNextStep);
    }

    public void Initialize(string scriptableObjectName)
    {
        isTutorialRunning = true;

        // Restore all of Panel's Raycast(disable button etc)
        EventDispatcher.TriggerEvent<bool>(TutorialEvent.OnRestoreUiState, false);

        AddListener();

        var greyPanelPrefab = Resources.Load<GameObject>("UI/GreyPanel");
        // Parents the overlay under the RootUI object without keeping its world position; Release
        // destroys it.
        greyPanel = GameObject.Instantiate(greyPanelPrefab, GameObject.Find("RootUI").transform, false);
        greyPanel.name = greyPanelPrefab.name;

        // Tutorial配置SO
        tutorialSO = Resources.Load<SO_Tutorial>(SCRIPTABLE_OBJECT_PATH + scriptableObjectName);
        isEnablecustomConfiguration = tutorialSO.customConfiguration;
        tutorialSOValues = tutorialSO.values;

        // Open tutorial
        Locator.UIManager.OpenPanel<TutorialPanel>();

        EventDispatcher.TriggerEvent(TutorialEvent.OnRefreshS_ChestSlotData);

        if (tutorialSO.customConfiguration)
        {
            // if true, custom configuration
            EventDispatcher.TriggerEvent(TutorialEvent.OnCustomConfiguration);
        }

        // Width over height. 1024×768 gives 1.333, which lies in [1.3, 1.55), so 4:3 hand
        // positions are used. 1920×1080 gives 1.778 and leaves the flag as it was, and anything
        // below 1.3 clears it.
        var aspectRatio = (float)Screen.width / (float)Screen.height;
        if (aspectRatio >= 1.3)
        {
            if (aspectRatio < 1.55)
            {
                isFourRatioThreeAspectRatio = true;
            }
        }
        else
        {
            isFourRatioThreeAspectRatio = false;
        }
        
        // Shows step 0 at once.
        OnNextStep();
    }

    public void OnNextStep()
    {
        EventDispatcher.TriggerEvent<string>(TutorialEvent.OnUpdateDescription, tutorialSOValues[nextStepIndex].localizeTerm);
        EventDispatcher.TriggerEvent<bool>(TutorialEvent.OnIsDisplayOggly, tutorialSOValues[nextStepIndex].displayOggly);
        
        if (!isFourRatioThreeAspectRatio)
        {
            EventDispatcher.TriggerEvent<Vector2>(TutorialEvent.OnChangeHandPosition, tutorialSOValues[nextStepIndex].handPosition);
        }
        else
        {
            EventDispatcher.TriggerEvent<Vector2>(TutorialEvent.OnChangeHandPosition, tutorialSOValues[nextStepIndex].fourRatioThreeAspectRatioHandPosition);
        }
        
        if (tutorialSOValues[nextStepIndex].globalTouch) // true, player can touch anywhere
        {
            EventDispatcher.TriggerEvent<bool>(TutorialEvent.OnBlockGlobalTouch, false);
        }
        else
        {
            EventDispatcher.TriggerEvent<bool>(TutorialEvent.OnBlockGlobalTouch, true);
        }

        var siblingPath = tutorialSOValues[nextStepIndex].siblingPath;
        // Each path toggles one canvas. Because the receiver alternates, a path listed in two
        // steps is raised by the first and restored by the second.
        foreach(var data in siblingPath)
        {
            EventDispatcher.TriggerEvent<string>(TutorialEvent.OnSetAsLastSibling, data);
        }

        // Tutorial邏輯分岐
        switch (C_PlayerManager.Instance.playerData.TutorialProgress)
        {
            // The gem grant runs when step 4 is first shown while TutorialProgress is 2; the
            // PlayerPrefs key keeps a replay of the step from granting again.
            case 2:
                switch (nextStepIndex)
                {
                    case 4:
                        if (PlayerPrefs.HasKey("tutorial_mm_1_gems")) break;
                        PlayerPrefs.SetInt("tutorial_mm_1_gems", 0);
                        C_PlayerManager.Instance.playerData.PlayerGems += 18;
                        C_PlayerManager.Instance.SaveGoldAndGem(false);
                        
                        if(MainMenuPanel.RefreshPlayerUI != null)
                        {
                            MainMenuPanel.RefreshPlayerUI(false);
                        }
                    break;
                }
                break;
        }

        // 切換教學步驟
        if (nextStepIndex < tutorialSOValues.Length - 1)
        {
            nextStepIndex++;
        }
        else
        {
            nextStepIndex = 0;

            Release();
        }
    }

    public void Release()
    {
        // Clearing tutorialSO makes IsEnableCustomConfiguration return false from here on.
        isTutorialRunning = false;

        tutorialSO = null;

        RemoveListener();
        
        
        GameObject.Destroy(greyPanel);

        Locator.UIManager.ClosePanel<TutorialPanel>();

        // Re-enables the raycasters that Initialize turned off.
        EventDispatcher.TriggerEvent<bool>(TutorialEvent.OnRestoreUiState, true);
    }
}
