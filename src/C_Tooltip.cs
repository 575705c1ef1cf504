#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_Tooltip : C_GameController {

	S_DimensionTooltip _dimensionTooltipInst;
	S_Tooltip _tooltipInst;
	Dictionary<TooltipObject, TooltipInfo> _tooltipDict;

	public void Update(){
		if(Input.GetMouseButtonDown(0)){
			CloseTooltip();
		}
	}

	public override IEnumerator InitializeController(){
		_tooltipDict = new Dictionary<TooltipObject, TooltipInfo>();
		
		ResourceRequest req = Resources.LoadAsync<SO_TooltipStaticData>("99_StaticDatas/TooltipStaticData");
		yield return req;
		
		SO_TooltipStaticData data = (SO_TooltipStaticData)req.asset;
		foreach(TooltipInfo info in data.tooltipData){
			if(!_tooltipDict.ContainsKey(info.tooltipType)){
				_tooltipDict.Add(info.tooltipType, info);
			}
		}

		req = Resources.LoadAsync<GameObject>("Global/P_Tooltip");
		yield return req;

		GameObject tooltipPrefab = (GameObject)req.asset;
		_tooltipInst = ((GameObject)Instantiate(tooltipPrefab)).GetComponent<S_Tooltip>();
		_tooltipInst.transform.SetParent(transform, false);
		_tooltipInst.controllerTooltip = this;
		_tooltipInst.gameObject.SetActive(false);

		req = Resources.LoadAsync<GameObject>("Global/P_Dimension_Tooltip");
		yield return req;
		
		GameObject dimensionTooltip = (GameObject)req.asset;
		_dimensionTooltipInst = ((GameObject)Instantiate(dimensionTooltip)).GetComponent<S_DimensionTooltip>();
		_dimensionTooltipInst.transform.SetParent(transform, false);
		_dimensionTooltipInst.gameObject.SetActive(false);
	}

	public override IEnumerator PostInitSetting(){
		yield break;
	}

	public TooltipInfo GetTooltipInfo(TooltipObject type){
		return _tooltipDict[type];
	}

	public void ShowTooltip(TooltipObject type, Vector3 position, TooltipMode mode, int fontsize){
		_tooltipInst.gameObject.SetActive(true);
		_tooltipInst.SetText(type, fontsize);
		_tooltipInst.ShowTooltip(mode);
		_tooltipInst.transform.position = position;

		C_LocalizationManager.instance.LocalizeTooltip(_tooltipInst.fitterLoc, type);
		C_LocalizationManager.instance.LocalizeTooltip(_tooltipInst.contentLoc, type);
	}

	public void ShowDimensionTooltip(AreaId areaId, Vector3 position){
		_dimensionTooltipInst.gameObject.SetActive(true);
		_dimensionTooltipInst.SetText(areaId);
		_dimensionTooltipInst.ShowTooltip();
		_dimensionTooltipInst.transform.position = position;
	}

	public void CloseTooltip(){
		if(_tooltipInst != null){
			_tooltipInst.gameObject.SetActive(false);
		}
		if(_dimensionTooltipInst != null){
			_dimensionTooltipInst.gameObject.SetActive(false);
		}
	}
}
