/*
 * Relays battle actions between the two players: PlaceHero, AddBulletForUnit,
 * ActiveSpecialForOther and PlaceConsumable each send an RPC to the other client, whose matching
 * RPC method replays the action on its own tower controller. Update watches the matchmaking
 * disconnect flags once matchStart is set and destroys the main battery of the side that dropped.
 * Awake sets the static instance so other scripts can reach it.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon;
using UnityEngine.UI;

public class NetworkBattleController : MonoBehaviour
{
    [SerializeField]
    private C_Tower towerController = default;

    [SerializeField]
    private S_BattleBattery myMainBattery = default;

    [SerializeField]
    private S_BattleBattery otherMainBattery = default;

    private PhotonView myPhotonView;
    public static NetworkBattleController instance;

    public bool matchStart { get; set; }

    void Awake()
    {
        instance = this;
        myPhotonView = GetComponent<PhotonView>();
        matchStart = false;
    }

    void Update()
    {
        // Nothing happens before the match starts or when no matchmaking manager exists.
        if(matchStart == false || MatchmakingManager.instance == null) return;
        // The opponent's disconnect is checked first, so when both flags are set only the
        // opponent's battery is destroyed.
        if(MatchmakingManager.instance.otherDisconnected) 
            this.otherMainBattery.DestroySelf();
        else if(MatchmakingManager.instance.selfDisconnected)
            this.myMainBattery.DestroySelf();
    }

    public void PlaceHero(HeroCard _heroCard, int _platformId)
    {
        myPhotonView.RPC("RPCPlaceHero", PhotonTargets.Others, JsonUtility.ToJson(_heroCard), _platformId);
    }

    public void AddBulletForUnit(int _platform, int _bulletCharge)
    {
        myPhotonView.RPC("RPCAddBulletForUnit", PhotonTargets.Others, _platform, _bulletCharge);
    }

    public void ActiveSpecialForOther(int _platform)
    {
        myPhotonView.RPC("RPCActiveSpecialForOther", PhotonTargets.Others, _platform);
    }

    public void PlaceConsumable(ConsumableType _type, Vector3 _position, object[] _initArgs)
    {
        // The init arguments travel as BinaryFormatter bytes; the receiver reads them through a
        // binder that admits only listed types.
        byte[] serializedData = NetworkHelper.Serialize(_initArgs);
        myPhotonView.RPC("RPCPlaceConsumable", PhotonTargets.Others, (int)_type, NetworkHelper.Vector3ToFloatArray(_position), serializedData);
    }

    #region  rpc
    [PunRPC]
    void RPCPlaceHero(string  _heroCard, int _platformId)
    {
        HeroCard card = JsonUtility.FromJson<HeroCard>(_heroCard);
        // The card arrives as JSON and is placed on the local tower at the same platform id.
        towerController.PlaceHero(card, _platformId, false, true, null, false, true);
    }

    [PunRPC]
    void RPCAddBulletForUnit(int _platform, int _bulletCharge)
    {
        S_Unit necessaryUnit = null;
        List<S_Unit> unitList = towerController.unitList;
        // If several units share the platform id, the last one in the list wins; with no match the
        // RPC does nothing.
        for (int i = 0; i < unitList.Count; i++) {
            if (unitList[i].unitPlatform.platformId == _platform) {
                necessaryUnit = unitList[i];
            }
        }

        if (necessaryUnit != null) {
            necessaryUnit.AddBullet(new BulletInfo(_bulletCharge), false);
        }
    }

    [PunRPC]
    void RPCActiveSpecialForOther(int _platform)
    {
        Debug.Log("RPCActiveSpecialForOther");
        S_Unit necessaryUnit = null;
        List<S_Unit> unitList = towerController.unitList;
        // Same lookup as RPCAddBulletForUnit: last matching unit wins, none means no action.
        for (int i = 0; i < unitList.Count; i++) {
            if (unitList[i].unitPlatform.platformId == _platform) {
                necessaryUnit = unitList[i];
            }
        }

        if (necessaryUnit != null) {
            necessaryUnit.ActivateSpecial(false);
        }
    }

    [PunRPC]
    void RPCPlaceConsumable(int _type, float[] _position, byte[] _initArgs)
    {
        ConsumableType type = (ConsumableType)_type;
        // Negates x before placing, so a sender position of (2, 0, 5) is placed at (-2, 0, 5)
        // locally.
        _position[0] *= -1;

        object[] args = NetworkHelper.Deserialize<object[]>(_initArgs);
        towerController.PlaceConsumable(type, NetworkHelper.FloatArrayToVector3(_position))
            .InitializeConsumableObject(args);
    }
    #endregion
}
