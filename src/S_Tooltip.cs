/*
 * A tooltip view that C_Tooltip fills in. SetText copies the tip text from the controller's table
 * into both texts at the given font size, and ShowTooltip plays the show animation and enables the
 * background that matches the mode. controllerTooltip must be set before SetText runs.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class S_Tooltip : MonoBehaviour {
	Animator _anim;
	[HideInInspector]
	public C_Tooltip controllerTooltip;
	
	[Header("References")]
	public Text txtFitter;
	public Text txtContent;
	public Localize fitterLoc;
	public Localize contentLoc;
	public Image imgBackgroundTopDown;
	public Image imgBackgroundBottomUp;

	void Awake () {
		_anim = GetComponent<Animator>();
	}

	public virtual void SetText(TooltipObject obj, int fontSize){
		txtFitter.fontSize = fontSize;
		txtContent.fontSize = fontSize;
		// GetTooltipInfo indexes a dictionary, so a type absent from the static data throws
		// KeyNotFoundException.
		txtFitter.text = controllerTooltip.GetTooltipInfo(obj).tipText;
		txtContent.text = controllerTooltip.GetTooltipInfo(obj).tipText;
	}

	public virtual void ShowTooltip(TooltipMode mode){
		_anim.enabled = true;
		_anim.Play("ShowTooltip");
		// Modes other than these two leave both backgrounds as they were.
		switch(mode){
			case TooltipMode.TOP_DOWN:
				imgBackgroundTopDown.enabled = true;
				imgBackgroundBottomUp.enabled = false;
			break;
			case TooltipMode.BOTTOM_UP:
				imgBackgroundBottomUp.enabled = true;
				imgBackgroundTopDown.enabled = false;
			break;
		}
	}
}
