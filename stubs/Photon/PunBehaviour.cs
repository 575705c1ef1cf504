// Stand-in for PUN classic's Photon.PunBehaviour: a script base whose virtual callbacks receive
// PhotonNetwork's messages. It derives from UnityEngine.MonoBehaviour; the namespace holds no
// MonoBehaviour of its own, so files importing both UnityEngine and Photon stay unambiguous.
namespace Photon
{
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
		public virtual void OnConnectedToMaster() { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
	}
}
