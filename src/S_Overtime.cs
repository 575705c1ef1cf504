/*
 * Turns off its own Animator and the Image on the child named Img_Sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_Overtime : MonoBehaviour {
    public void DisableAnim()
    {
        GetComponent<Animator>().enabled = false;
        transform.FindChild("Img_Sprite").GetComponent<Image>().enabled = false;
    }
}
