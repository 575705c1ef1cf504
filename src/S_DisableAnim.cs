/*
 * Animation event target that switches off this object's Animator.
 */
using UnityEngine;

public class S_DisableAnim : MonoBehaviour {
    public void DisableAnim()
    {
        GetComponent<Animator>().enabled = false;
    }
}
