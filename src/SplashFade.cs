/*
 * Fades the splash images in, holds them for three seconds, fades them out, then loads sceneToLoad
 * asynchronously. LoadGame runs each step to completion before starting the next.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashFade : MonoBehaviour {

    public string sceneToLoad;

    public Image[] splashImages;

    int counter = 0;
    float timeAccu = 0f;

    void Start()
    {
        StartCoroutine(LoadGame());
    }

	void Update () {	
	}

    IEnumerator FadeLoadingImageTo(float fromAlpha, float toAlpha)
    {
        // With no images the fade ends at once, so LoadGame just waits the three seconds before
        // loading.
        if(splashImages == null || splashImages.Length <= 0)
        {
            yield break;
        }

        Color[] imagesColor = new Color[splashImages.Length];
        Color[] toColor = new Color[splashImages.Length];

        int countToComplete = imagesColor.Length;
        int countCompleted = 0;

        for (int i = 0; i < imagesColor.Length; i++)
        {
            imagesColor[i] = splashImages[i].color;
            toColor[i] = splashImages[i].color;
            toColor[i].a = fromAlpha;
            splashImages[i].color = toColor[i];
        }

        while(countCompleted != countToComplete)
        {
            yield return null;

            for (int i = 0; i < countToComplete; i++)
            {
                if (toColor[i].a != toAlpha)
                {
                    // Alpha moves at 1 per second, so a full 0 to 1 fade takes about a second.
                    // MoveTowards stops exactly at the target, which lets the equality check count
                    // each image once.
                    toColor[i].a = Mathf.MoveTowards(toColor[i].a, toAlpha, 1f * Time.deltaTime);
                    splashImages[i].color = toColor[i];

                    if (toColor[i].a == toAlpha)
                    {
                        countCompleted++;
                    }
                }
            }
        }
    }

    IEnumerator LoadGame()
    {
        yield return FadeLoadingImageTo(0f, 1f);
        yield return new WaitForSeconds(3f);
        yield return FadeLoadingImageTo(1f, 0f);

        // Loading starts only after the fade-out, and the loop keeps the coroutine alive until the
        // load finishes.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad);

        while (!async.isDone)
        {
            yield return null;
        }
    }
}
