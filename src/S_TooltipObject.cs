#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

using UnityEngine;

public class S_TooltipObject : MonoBehaviour {
	public Transform tooltipTransform;
	public TooltipObject tooltipType;
	public TooltipMode tooltipMode;
	public int tooltipFontSize;
	public void OnButtonClicked(){
		if(Locator.AudioManager != null){

			if(tooltipType == TooltipObject.SOCIAL_BUTTON || tooltipType == TooltipObject.LOCKED_BUTTON){
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
			}
			else{
				Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button);
			}
		}
		C_GameManager.Instance.currentScreenManager.GetGameController<C_Tooltip>().ShowTooltip(tooltipType, tooltipTransform.position, tooltipMode, tooltipFontSize);
	}
}
