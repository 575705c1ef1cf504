/*
 * Unity component declaring one private parameterless method, PlayMainMenuBGM.
 */
using UnityEngine;
using GameDefine;

public class C_SoundManager : MonoBehaviour {    
    private void PlayMainMenuBGM()
    {
        
    }
}
