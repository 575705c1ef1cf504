/*
 * Deactivates the GameObject it is attached to when DisableGameObject is called.
 */
using UnityEngine;

public class S_DisableGameObject : MonoBehaviour {

    public void DisableGameObject () {
        this.gameObject.SetActive (false);
    }

}
