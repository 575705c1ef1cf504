/*
 * Keeps the two players' battle clocks in step: once the battle's timer has started, the owning
 * client writes its gameTime and the other client overwrites its own with the received value.
 */
using UnityEngine;
using Photon;

// this script sync the game time between two players
public class NetworkTimeSynchronizer : MonoBehaviour {

    [SerializeField]
    private C_Battle battleController = default;

	void Start () {
		// Without a Photon connection there is nothing to sync, so the object removes itself.
		if(PhotonNetwork.connectionState != ConnectionState.Connected){
			Destroy(this.gameObject);
			return;
		}
	}
	
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if(!battleController.timeStarted) return;

        if(stream.isWriting)
        {
            stream.SendNext(battleController.gameTime); 
        }
         else
        {
            
            // The cast expects the float written by SendNext on the other side.
            this.battleController.gameTime = (float)stream.ReceiveNext();
        }
    }
}
