/*
 * Exercises the UI and audio managers through Locator on start. It opens the bottom main menu,
 * then one coroutine opens and closes panels a second apart, another stops music after three
 * seconds, and a third waits in an endless loop.
 */
using UnityEngine;
using System.Collections;

public class SomewhereInCode : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(TestDelayMusic());
        StartCoroutine(TestDelaySound());

        Locator.UIManager.OpenPanel<BottomMainMenuPanel>();
        StartCoroutine(TestDelayOpenCloseUI());
    }

    IEnumerator TestDelayOpenCloseUI()
    {
        yield return new WaitForSeconds(1);
        Locator.UIManager.OpenPanel<LosePanel>();
        yield return new WaitForSeconds(1);
        Locator.UIManager.OpenPanel<OldSettingPanel>();
        yield return new WaitForSeconds(1);
        Locator.UIManager.ClosePanel<BottomMainMenuPanel>();
        yield return new WaitForSeconds(1);
        Locator.UIManager.OpenPanel<WinPanel>();
        yield return new WaitForSeconds(1);
        Locator.UIManager.OpenPanelCloseOther<BottomMainMenuPanel>();
    }

    IEnumerator TestDelayMusic()
    {
        yield return new WaitForSeconds(3);
        Locator.AudioManager.StopMusic();
        yield return new WaitForSeconds(2);
        yield return new WaitForSeconds(5);
    }

    IEnumerator TestDelaySound()
    {
        // Loops forever, waiting three seconds each pass; it ends only when Unity stops the
        // coroutine, such as when the GameObject is destroyed or deactivated.
        while (true)
        {
            yield return new WaitForSeconds(3);
        }
    }
}
