/*
 * Beam effect bound to one tower object. Initialize stores the object and offsets the beam, and
 * the animation's end event passes the object to OnBeamEnd when a listener is set.
 */
using System;
using UnityEngine;

public class S_HeroBeam : MonoBehaviour {
    private S_TowerObject _instance;

    [Header("References")]
    public Transform offsetContainer;
    public Action<S_TowerObject> OnBeamEnd;

    public void Initialize(S_TowerObject instance, Vector3 offset){
        this._instance = instance;
        this.offsetContainer.localPosition = offset;
    }
    
    public void OnBeamAnimEnd(){
        if (OnBeamEnd != null){
            OnBeamEnd(_instance);
        }
    }
}
