/*
 * Shows a localized area name as a header and fetches it again whenever the localization manager
 * raises its UI refresh event. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class S_CollectionPrefab : MonoBehaviour 
{
	public Text headerTxt;
	AreaId _thisAreaId;



	public void Initialize(AreaId _areaId)
	{
		headerTxt.text = D_AllStaticDatas.GetAreaDataTranslation(_areaId,Language_Data.eTableIndex.NAMES);

		// Stored so the refresh handler can fetch this area's name again in the new language.
		_thisAreaId = _areaId;
	
	}


	void Start()
	{
		C_LocalizationManager.instance.RefreshUILang += RefreshLocalizeUI;
	}


	void OnDestroy()
	{
		C_LocalizationManager.instance.RefreshUILang -= RefreshLocalizeUI;


	}

	private void RefreshLocalizeUI()
	{
		headerTxt.text = D_AllStaticDatas.GetAreaDataTranslation(_thisAreaId,Language_Data.eTableIndex.NAMES);
			
	}




}
