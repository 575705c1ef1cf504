#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

using UnityEngine;
using System;
using System.Collections;

public class C_MainMenu : C_GameController {
	public MainMenuData mainMenuData;
	[HideInInspector]
	public ShopPanel shopPanel;
	[HideInInspector]
	public PVPPanel pvpPanel;
	[HideInInspector]
	public MainMenuPanel mainMenuPanel;
	[HideInInspector]
	public BottomMainMenuPanel bottomMainMenuPanel;
	[HideInInspector]
	public MainMenuHorizontalScrollSnap horizontalScrollSnap;

	int tutorialGoTo;

	public event EventHandler OnMainMenuReady;

	public override IEnumerator InitializeController(){
		if(mainMenuData != null && mainMenuData.ContainsTag("tutorial")){
			int tutorialId = int.Parse(mainMenuData.GetTagValue("tutorial"));

			ResourceRequest req = Resources.LoadAsync<GameObject>("Tutorial/P_Controller_Tutorial");
			yield return req;

			GameObject prefabInst = (GameObject)Instantiate(req.asset);
			C_Tutorial instance = prefabInst.GetComponent<C_Tutorial>();
			instance.InitializeTutorial(tutorialId);
			instance.transform.SetParent(screenManager.transform);
			instance.screenManager = screenManager;
			yield return StartCoroutine(instance.InitializeController());
			yield return StartCoroutine(instance.PostInitSetting());
			OnMainMenuReady += instance.StartTutorial;
		}
	}

	public override IEnumerator PostInitSetting(){
		if(!ServerTimeGetter.singleton.serverTimeReceived){
			yield return StartCoroutine(ServerTimeGetter.singleton.IEnGetServerTime(null, null));
		}

		tutorialGoTo = -1;

		PrevBattleRecord lastMatch = C_GameManager.Instance.prevBattleRecord;
		bool isFromTutorial = false;
		if(lastMatch != null && lastMatch.ContainsTag("tutorialEnd")){
			int lastMatchLastTutorialId = int.Parse(lastMatch.GetTagValue("tutorialEnd"));

			if(lastMatchLastTutorialId <= 7 && C_PlayerManager.Instance.playerData.TutorialProgress <= 7){
				Debug.Log("Last match is tutorial end... update tutorial progress...");
				C_PlayerManager.Instance.playerData.TutorialProgress = lastMatchLastTutorialId+1;
				isFromTutorial = true;
			}
			if(C_PlayerManager.Instance.playerData.TutorialProgress == 7 && !PlayerPrefs.HasKey("tutorial_mm_2")){
				PlayerPrefs.SetInt("tutorial_mm_2", 0);
				tutorialGoTo = 2;
			}
		}

		if(C_PlayerManager.Instance != null){
			int currentTutorialIndex = C_PlayerManager.Instance.playerData.TutorialProgress;

			switch(currentTutorialIndex){
				case 1 : 
					tutorialGoTo = 1;
					C_PlayerManager.Instance.playerData.TutorialProgress = currentTutorialIndex+1;
					isFromTutorial = true;
				break;
			}

			if(isFromTutorial) C_PlayerManager.Instance.SaveTutorialProgress(false);
		}

		if(shopPanel != null){
			shopPanel.InitializeShopPanel();
		}

		if(pvpPanel != null){
			yield return StartCoroutine(pvpPanel.InitAreas());
		}

		if(C_PlayerManager.Instance.playerData.TutorialProgress < 2){
			bottomMainMenuPanel.LockDeckButton(true);
			bottomMainMenuPanel.LockShopButton(true);
			horizontalScrollSnap.DisableScrolling(true);
		}
		else{
			bottomMainMenuPanel.LockDeckButton(false);
			bottomMainMenuPanel.LockShopButton(false);
			horizontalScrollSnap.DisableScrolling(false);
		}
	}

	public IEnumerator MainMenuReadyRoutine(){
		if(tutorialGoTo != -1){
			GameLogic.Instance.StartMainMenuTutorial(tutorialGoTo);
		}
		if(OnMainMenuReady != null){
			OnMainMenuReady(this, null);
		}

		yield break;
	}
}
