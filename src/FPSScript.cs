/*
 * Every half second, writes 1 / Time.deltaTime to the text. This is the frame rate implied by the
 * latest frame alone, so a 0.02 s frame shows 50.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FPSScript : MonoBehaviour
{
    public Text text;

    void Start()
    {
        StartCoroutine( ShowFPS() );
    }

    IEnumerator ShowFPS()
    {
        while( true )
        {
            yield return new WaitForSeconds( .5f );
            text.text = ( 1 / Time.deltaTime ).ToString();
        }
    }
}
