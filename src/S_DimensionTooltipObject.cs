/*
 * A button handler plays the click sound when an audio manager exists, then asks the current
 * screen's tooltip controller to show this area's dimension tooltip at tooltipTransform.
 */
using UnityEngine;

public class S_DimensionTooltipObject : MonoBehaviour {
	public AreaId areaId;
	public Transform tooltipTransform;

	public void OnButtonClicked(){
		if(Locator.AudioManager != null){
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button);
		}
		C_GameManager.Instance.currentScreenManager.GetGameController<C_Tooltip>().ShowDimensionTooltip(areaId, tooltipTransform.position);
	}
}
