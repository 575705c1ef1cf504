/*
 * Shares battery charge and platform unit health between the two players. Each client owns one of
 * a pair of these objects, writes its own battery and unit health, and reads the opponent's values
 * from the other, applying them every frame while the match runs.
 */
using UnityEngine;
using Photon;

public class NetworkValueSynchronizer : MonoBehaviour {

    [SerializeField]
    private bool isMaster = false;

    [SerializeField]
    private NetworkValueSynchronizer oppoSynchronizer = default;

    [SerializeField]
    private S_BattleBattery myBattery = default;

    [SerializeField]
    private S_BattleBattery oppBattery = default;

    [SerializeField]
    private S_BattlePlatform myPlatform = default;

    [SerializeField]
    private S_BattlePlatform oppPlatform = default;

    public double coreValue {get; set;}
    public double unitHealth { get; set; }
    private PhotonView myPhotonView;
	void Awake () {
		// Without a Photon connection the object removes itself.
		if(PhotonNetwork.connectionState != ConnectionState.Connected){
			Destroy(this.gameObject);
			return;
		}

        myPhotonView = GetComponent<PhotonView>();
        // The instance marked isMaster is owned by the master client and the other by the
        // non-master client, so each client writes exactly one of the pair.
        if(isMaster && PhotonNetwork.isMasterClient)
        {
            myPhotonView.TransferOwnership(PhotonNetwork.player);
        }
        else if(!isMaster && !PhotonNetwork.isMasterClient)
        {
            myPhotonView.TransferOwnership(PhotonNetwork.player);
        }
    }

	void Start () {
        // Both values stay at -1 until the first reading arrives.
        coreValue = -1;
        unitHealth = -1;
	}
	
	// Update is called once per frame
	void Update () {
        
        if(!NetworkBattleController.instance.matchStart) return;
		if(PhotonNetwork.connectionState != ConnectionState.Connected) return;
         // Only the copy this client does not own applies the received values to the opponent's
         // battery and unit.
         if(!myPhotonView.isMine)
         {
             oppBattery.SyncBatteryValue(coreValue);

            if(oppPlatform.Unit != null)
                 oppPlatform.Unit.SyncHealth(unitHealth);
         }
	}

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if(stream.isWriting)
        {
            stream.SendNext(myBattery.GetBatteryValue());
            // Sends 0 as health when the platform has no unit.
            stream.SendNext(myPlatform.Unit == null ? 0 : myPlatform.Unit.Health);
        }
         else
        {
            
            // Values must be read in the order they were written, and the casts expect doubles.
            coreValue = (double)stream.ReceiveNext();
            unitHealth = (double)stream.ReceiveNext();
        }
    }
}
