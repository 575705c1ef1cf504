/*
 * Loads the chest-opening panel prefab once and keeps it hidden until needed. When a chest is
 * opened, it hides the root UI canvas while the panel plays that chest's opening; OnChestOpenDone
 * hides the panel and shows the canvas again. OpenChestRewardPack pairs a reward sprite with a
 * count.
 */
using UnityEngine;
using System.Collections;

public class OpenChestRewardPack{
	public Sprite rewardSprite;
	public int rewardCount;
}
public class C_OpenChest : C_GameController {
	S_OpenChest openChestInst;
	Canvas rootCanvas;

	public override IEnumerator InitializeController(){
		// This needs an object named RootUI with a Canvas in the scene; that canvas is disabled
		// while a chest opens.
		rootCanvas = GameObject.Find("RootUI").GetComponent<Canvas>();

		ResourceRequest req = Resources.LoadAsync<GameObject>("UI/P_OpenChest");
		yield return req;

		GameObject prefab = (GameObject)req.asset;
		openChestInst = ((GameObject)Instantiate(prefab)).GetComponent<S_OpenChest>();
		openChestInst.GetComponent<Canvas>().worldCamera = Camera.main;
		// This back-reference is how the panel can reach OnChestOpenDone.
		openChestInst.controllerOpenChest = this;
		openChestInst.gameObject.SetActive(false);
	}

	public override IEnumerator PostInitSetting(){
		yield break;
	}
	
	public void StartOpenChest(Chest chestData){
		StartCoroutine(StartOpenChestRoutine(chestData));
	}
	public IEnumerator StartOpenChestRoutine(Chest chestData){
		rootCanvas.enabled = false;
		openChestInst.ResetPanel();
		// The panel is reset, then one frame passes before it is shown and its opening coroutine
		// starts.
		yield return null;
		openChestInst.gameObject.SetActive(true);
		StartCoroutine(openChestInst.OpenChest(chestData));
	}

	public void OnChestOpenDone(){
		openChestInst.gameObject.SetActive(false);
		rootCanvas.enabled = true;
	}
}
