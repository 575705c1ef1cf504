/*
 * On start, caches the player data from the player manager singleton, loads the chest static data,
 * and reads the player's owned-chest list into a local variable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestSlotTimer : MonoBehaviour {

    public D_PlayerData playerdata;
    private D_PlayerData _playerdata;

	public ChestStaticData chestStaticInfoData;
    public ChestStaticInfoData cheststaticinfodata;
    private ChestStaticInfo[] ChestStatic;
   

    private int maxChestSlot = 4;
    // Use this for initialization
    void Start () {
        _playerdata = C_PlayerManager.Instance.playerData;
        chestStaticInfoData = D_AllStaticDatas.GetAllChestStaticData ();

		List<PD_OwnedChestInfo> chestOwned = _playerdata.ChestOwned.allOwnedChest;
    }
	
}
