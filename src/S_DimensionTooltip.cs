/*
 * Fills a tooltip with an area's localized name and number and its trophy requirement, then plays
 * the show animation. Awake must run first so _anim is set before ShowTooltip.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;


public class S_DimensionTooltip : MonoBehaviour 
{
	[Header("References")]
	AreaStaticInfo _areaInfo;

	Animator _anim;
	public Text dimension, dimensionName,dimensionTrophies;

	public Localize dimNameInst;
	public Localize dimNumInst;

	void Awake()
	{
		_anim = GetComponent<Animator>();
	}

	public virtual void SetText(AreaId area)
	{	
		_areaInfo = D_AllStaticDatas.GetAreaInfo(area);
		
		C_LocalizationManager.instance.LocalizeDimensions(area, dimNameInst, dimNumInst);
		// Appends "+" so a requirement of 400 shows as "400+".
		dimensionTrophies.text = _areaInfo.throphyRequired.ToString() + "+";
	}

	public virtual void ShowTooltip()
	{
		// The animator is enabled again here before the clip plays.
		_anim.enabled = true;
		_anim.Play("ShowTooltip");
	}
}
