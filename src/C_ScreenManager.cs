/*
 * Base for each scene's screen manager: it initializes its controllers for C_GameManager and lets
 * them be looked up by type, and subclasses define what happens once the screen is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public abstract class C_ScreenManager : MonoBehaviour
{
    public C_GameController[] gameControllers;
    

    public abstract void OnScreenReady();



    /// <summary>
    /// Matches the exact runtime type, so a subclass of T is not found; returns the first match or
    /// null.
    /// </summary>
    public T GetGameController<T>() where T : C_GameController
    {
        foreach (var controller in gameControllers)
        {
            if (controller != null && controller.GetType() == typeof(T))
            {
                return (T) System.Convert.ChangeType(controller, typeof(T));
            }
        }
        
        return null;
    }

    /// <summary>
    /// Runs two passes so every controller finishes InitializeController before any PostInitSetting
    /// starts; null slots are skipped.
    /// </summary>
    public virtual IEnumerator InitializeScreen()
    {
        
        foreach (var controller in gameControllers)
        {
            if (controller != null)
            {
                controller.screenManager = this;
                yield return StartCoroutine(controller.InitializeController());                
            }
        }

        foreach (var controller in gameControllers)
        {
            if (controller != null)
            {
                yield return StartCoroutine(controller.PostInitSetting());                
            }
        }
    }
}
