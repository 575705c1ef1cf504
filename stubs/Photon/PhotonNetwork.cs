// Stand-in for PUN classic's PhotonNetwork: a game server with no remote side. Connecting succeeds
// locally, a random join finds no room, a created room is joined and no other player ever enters.
// Like the real service every answer comes on a later frame, as a message to every script.
using System;
using UnityEngine;

public static class PhotonNetwork
{
	enum State { Disconnected, Connecting, ConnectedToMaster, Joining, Joined, Disconnecting }

	static State state = State.Disconnected;
	static int session;

	static PhotonNetwork()
	{
		Player.Resetting += Reset;
	}

	public static PhotonPlayer player { get; } = new PhotonPlayer();

	public static Room room { get; private set; }

	public static bool connected
	{
		get { return state == State.ConnectedToMaster || state == State.Joining || state == State.Joined; }
	}

	public static ConnectionState connectionState
	{
		get
		{
			switch (state)
			{
				case State.Connecting: return ConnectionState.Connecting;
				case State.Disconnecting: return ConnectionState.Disconnecting;
				case State.Disconnected: return ConnectionState.Disconnected;
				default: return ConnectionState.Connected;
			}
		}
	}

	/// <summary>The only player in the room is the local one, so it is the master client there.</summary>
	public static bool isMasterClient
	{
		get { return state == State.Joined; }
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != State.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		state = State.Connecting;
		Later(State.Connecting, () =>
		{
			state = State.ConnectedToMaster;
			SendMessageToAll("OnConnectedToMaster");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected || state == State.Disconnecting)
			return;
		state = State.Disconnecting;
		room = null;
		Later(State.Disconnecting, () =>
		{
			state = State.Disconnected;
			SendMessageToAll("OnDisconnectedFromPhoton");
		});
	}

	public static bool JoinRandomRoom()
	{
		return JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, null, null);
	}

	/// <summary>No room is ever open on this server: the join fails with PUN's "no match found".</summary>
	public static bool JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers,
		MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
	{
		if (!CanEnterRoom("JoinRandomRoom"))
			return false;
		Later(State.ConnectedToMaster, () => SendMessageToAll("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
		return true;
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
			return false;
		state = State.Joining;
		Later(State.Joining, () =>
		{
			state = State.Joined;
			room = new Room(roomOptions ?? new RoomOptions());
			SendMessageToAll("OnCreatedRoom");
			SendMessageToAll("OnJoinedRoom");
		});
		return true;
	}

	static bool CanEnterRoom(string operation)
	{
		if (state == State.ConnectedToMaster)
			return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnConnectedToMaster.");
		return false;
	}

	/// <summary>Runs the answer on the next frame if the client is still in the state it was asked in.</summary>
	static void Later(State expected, Action answer)
	{
		int asked = session;
		UnityEngine.Later.Run(0f, () =>
		{
			if (session == asked && state == expected)
				answer();
		});
	}

	/// <summary>PUN calls its callbacks by name on every active script that has the method.</summary>
	static void SendMessageToAll(string methodName, object argument = null)
	{
		foreach (var script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (script != null)
				Engine.Send(script, methodName, argument);
	}

	static void Reset()
	{
		session++;
		state = State.Disconnected;
		room = null;
	}
}
