/*
 * Destroys itself and the optional target, either at Start when destroyOnEnabled is set or
 * whenever DestroySelf is called.
 */
using UnityEngine;

public class S_StopAnim : MonoBehaviour {

	public GameObject target;
	public bool destroyOnEnabled = false;

	void Start(){
		if(destroyOnEnabled){
			DestroySelf();
		}
	}

	public void DestroySelf(){
		Destroy(gameObject);
		if(target != null) Destroy(target);
	}
}
