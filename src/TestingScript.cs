/*
 * Debug helper driven by keyboard input. In test mode, Awake initialises the player from
 * customData's container when present, otherwise with null, then loads local player data. OnEnable
 * and OnDisable subscribe and unsubscribe a login log handler. Update maps keys to player-data
 * changes: W sets the crown chest counter and saves chest rewards, E and R add experience, G and H
 * add gold and gems, C grants a common chest and saves the serialized chest list, and T removes
 * trophies.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using Random = System.Random;
using UnityEngine.UI;

public class TestingScript : MonoBehaviour{

	void OnEnable(){
		C_PlayFabManager.LoginCompleted += LoginComplete;
	}

	void OnDisable(){
		// Unsubscribing here keeps the static event from holding a delegate to a disabled or
		// destroyed script.
		C_PlayFabManager.LoginCompleted -= LoginComplete;
	}

	void Awake(){
		if (C_PlayFabManager.Instance.testMode) {
			if (C_PlayerManager.Instance.customData != null) {	
				Debug.Log ("Init player...");
				C_PlayerManager.Instance.InitPlayer (C_PlayerManager.Instance.customData.playerDataContainer);
			} else {
				C_PlayerManager.Instance.InitPlayer (null);
			}
			C_PlayerManager.Instance.LoadPlayerDataLocally ();
		}
	}
		

	void LoginComplete(bool isNew){
		Debug.Log ("Login completed...");
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.W)) {
			C_PlayerManager.Instance.playerData.CrownChestCounter = 10;
			C_PlayerManager.Instance.SaveChestRewards (true, () => {}, () => {});
		}

		//temp cheat for adding experience
		if (Input.GetKeyDown (KeyCode.E)) {
			C_PlayerManager.Instance.playerData.PlayerExperience += 10;
			MainMenuPanel.RefreshPlayerUI (false);
		}

		//temp cheat for adding experience
		if (Input.GetKeyDown (KeyCode.R)) {
			C_PlayerManager.Instance.playerData.PlayerExperience += 100;
			MainMenuPanel.RefreshPlayerUI (false);
		}

		//temp cheat for adding Gold
		if (Input.GetKeyDown (KeyCode.G)) {
			C_PlayerManager.Instance.playerData.PlayerGold += 1000000;
			C_PlayerManager.Instance.PlayerGold = C_PlayerManager.Instance.playerData.PlayerGold;
			MainMenuPanel.RefreshPlayerUI (false);
		}

		//temp cheat for adding Gem
		if (Input.GetKeyDown (KeyCode.H)) {
			C_PlayerManager.Instance.playerData.PlayerGems += 1000;
			C_PlayerManager.Instance.PlayerGem = C_PlayerManager.Instance.playerData.PlayerGems;
			MainMenuPanel.RefreshPlayerUI (false);
		}


        if (Input.GetKeyDown(KeyCode.C))
        {
			C_PlayerManager.Instance.GrantEarnedChest (AreaId.DIMENSION_2, ChestRarity.COMMON);
			// The owned-chest list is serialized to JSON after the grant, so the saved string
			// includes the new chest.
			C_PlayerManager.Instance.PlayerChestList = JsonUtility.ToJson(C_PlayerManager.Instance.playerData.ChestOwned);
			C_PlayerManager.Instance.SaveChestRewards(true, () => {}, () => {});
        }

		if (Input.GetKeyDown (KeyCode.T)) {
			C_PlayerManager.Instance.playerData.PlayerTrophies -= 10;
			C_PlayerManager.Instance.SaveTrophyProgress ();
		}
	}






}
