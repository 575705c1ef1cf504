// Stand-in for PUN classic's PhotonView, [PunRPC], PhotonTargets, PhotonStream and
// PhotonMessageInfo. Only the local player is ever in a room, so an RPC to the others reaches nobody.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	PhotonPlayer ownerPlayer;

	public int viewID { get; set; }

	/// <summary>Owned by the player it was handed to, otherwise by the master client (as a scene view).</summary>
	public bool isMine
	{
		get { return ownerPlayer != null ? ownerPlayer == PhotonNetwork.player : PhotonNetwork.isMasterClient; }
	}

	/// <summary>The game only sends to PhotonTargets.Others, and no other player is ever in the room.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
	}

	public void TransferOwnership(PhotonPlayer newOwner)
	{
		ownerPlayer = newOwner;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonStream
{
	readonly List<object> data;
	int readIndex;

	public bool isWriting { get; private set; }

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public void SendNext(object obj)
	{
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		return data[readIndex++];
	}
}

public struct PhotonMessageInfo
{
}
