/*
 * Loads one tutorial prefab, chosen by the stored tutorial id, and runs it as a child controller
 * under this one. InitializeTutorial must run first to set the id. InitializeController then loads
 * and instantiates the prefab, parents it here, passes on the screen manager and waits for the
 * child's own two setup coroutines. StartTutorial, which has an event-handler signature, later
 * launches the child's TutorialRoutine and starts the battle music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_Tutorial : C_GameController
{ 
    /// <summary>
    /// Defaults to 0, so skipping InitializeTutorial silently loads tutorial 0.
    /// </summary>
    private int _tutorialId;
    private S_Tutorial tutorialInstance;

    public void InitializeTutorial(int tutorialId)
    {
        _tutorialId = tutorialId;
    }

    public override IEnumerator InitializeController()
    {
        // Ids outside 0 and 2–6 load nothing, so tutorialInstance stays null and both the setup
        // block below and TutorialRoutine do nothing.
        switch (_tutorialId)
        {
            case (0):
                ResourceRequest req0 = Resources.LoadAsync("Tutorial/TutorialPrefabs/P_Tutorial_0");
                // Yielding the ResourceRequest suspends the coroutine until the asynchronous load
                // finishes, so req0.asset is ready on the next line.
                yield return req0;
                tutorialInstance = ((GameObject)Instantiate(req0.asset)).GetComponent<S_Tutorial>();
                break;
            case (2):
                ResourceRequest req2 = Resources.LoadAsync("Tutorial/TutorialPrefabs/P_Tutorial_2");
                yield return req2;
                tutorialInstance = ((GameObject)Instantiate(req2.asset)).GetComponent<S_Tutorial>();
                break;
            case (3):
                ResourceRequest req3 = Resources.LoadAsync("Tutorial/TutorialPrefabs/P_Tutorial_3");
                yield return req3;
                tutorialInstance = ((GameObject)Instantiate(req3.asset)).GetComponent<S_Tutorial>();
                break;
            case (4):
                ResourceRequest req4 = Resources.LoadAsync("Tutorial/TutorialPrefabs/P_Tutorial_4");
                yield return req4;
                tutorialInstance = ((GameObject)Instantiate(req4.asset)).GetComponent<S_Tutorial>();
                break;
            case (5):
                ResourceRequest req5 = Resources.LoadAsync("Tutorial/TutorialPrefabs/P_Tutorial_5");
                yield return req5;
                tutorialInstance = ((GameObject)Instantiate(req5.asset)).GetComponent<S_Tutorial>();
                break;
            case (6):
                ResourceRequest req6 = Resources.LoadAsync("Tutorial/TutorialPrefabs/P_Tutorial_6");
                yield return req6;
                tutorialInstance = ((GameObject)Instantiate(req6.asset)).GetComponent<S_Tutorial>();
                break;
        }

        if (tutorialInstance != null)
        {
            // With worldPositionStays set to false, the child keeps its prefab-local position,
            // rotation and scale relative to this controller.
            tutorialInstance.transform.SetParent(transform, false);
            tutorialInstance.screenManager = screenManager;
            // Each child step is awaited in turn, so PostInitSetting runs only after the child's
            // InitializeController has finished.
            yield return StartCoroutine(tutorialInstance.InitializeController());
            yield return StartCoroutine(tutorialInstance.PostInitSetting());
        }
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    public void StartTutorial(object sender, System.EventArgs args)
    {
        StartCoroutine(TutorialRoutine());
    }

    public IEnumerator TutorialRoutine()
    {

        switch (_tutorialId)
        {
            case (0):
                break;
            case (2):
                break;
            case (3):
                break;
            case (4):
                break;
            case (5):
                break;
            case (6):
                break;
        }

        if (tutorialInstance != null)
        {
            // The child routine is started but not awaited, so the music below begins in the same
            // frame.
            StartCoroutine(tutorialInstance.TutorialRoutine());
            if(Locator.AudioManager != null)
            {
                Locator.AudioManager.PlayMusic(GameDefine.AudioDefine.MUSIC_BGM_Battlescreen, false);
            }
        }

        yield break;
    }

}
