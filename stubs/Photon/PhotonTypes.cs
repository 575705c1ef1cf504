// Stand-in for Photon PUN classic's room, player and option types (PhotonPlayer, Room, RoomOptions,
// TypedLobby, the matchmaking enums and ExitGames' Hashtable): plain state.
using System.Collections.Generic;

public class PhotonPlayer
{
	internal PhotonPlayer()
	{
	}
}

public class Room
{
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }

	internal Room(RoomOptions options)
	{
		IsOpen = options.IsOpen;
		IsVisible = options.IsVisible;
	}
}

public class RoomOptions
{
	public bool IsVisible { get; set; } = true;
	public bool IsOpen { get; set; } = true;
	public byte MaxPlayers { get; set; }
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties { get; set; }
	public string[] CustomRoomPropertiesForLobby { get; set; }
}

public class TypedLobby
{
	public string Name;
	public LobbyType Type;

	public TypedLobby(string name, LobbyType type)
	{
		Name = name;
		Type = type;
	}
}

public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum DisconnectCause
{
	ExceptionOnConnect, Exception, DisconnectByServerTimeout, DisconnectByServerLogic, DisconnectByClientTimeout,
	InvalidAuthentication, MaxCcuReached
}

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Reading a key that is not present throws here, as it does for any Dictionary, unlike the
	/// Photon Hashtable, whose indexer gives null for a missing key.
	/// </summary>
	public class Hashtable : Dictionary<object, object>
	{
	}
}
