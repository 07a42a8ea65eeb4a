// Stand-in for Photon PUN: the value types the scripts hand to PhotonNetwork (room options, lobby, authentication
// values, targets, players, rooms, the RPC attribute and Photon's Hashtable).
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's hashtable: keys and values of any type; a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>Who an RPC goes to: every client (the sender's own at once, or through the server on the next frames),
/// the others, or the master client; "Buffered" keeps it in the room for the players who join later.</summary>
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum CustomAuthenticationType : byte { Custom = 0, None = byte.MaxValue }

public enum DisconnectCause
{
}

public class AuthenticationValues
{
	public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
	string parameters = string.Empty;

	public void AddAuthParameter(string key, string value)
	{
		string prefix = parameters.Length == 0 ? string.Empty : "&";
		parameters = string.Format("{0}{1}{2}={3}", parameters, prefix, Uri.EscapeDataString(key), Uri.EscapeDataString(value ?? string.Empty));
	}

	public override string ToString() { return string.Format("AuthenticationValues Type: {0} Parameters: {1}", AuthType, parameters); }
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
	/// <summary>0: no limit.</summary>
	public byte MaxPlayers;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
}

public class PhotonPlayer
{
	/// <summary>The player's number in its room (-1 outside a room).</summary>
	public int ID { get; internal set; }
	internal readonly bool isLocal;

	internal PhotonPlayer(int id, bool isLocal) { ID = id; this.isLocal = isLocal; }

	public override string ToString() { return string.Format("#{0:00}{1}", ID, isLocal ? " (local)" : string.Empty); }
}

/// <summary>A room of the in-process cloud: its players (the first is the master client) and custom properties.</summary>
public class Room
{
	public readonly string name;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly List<PhotonCloud.Rpc> buffered = new List<PhotonCloud.Rpc>();
	internal int nextPlayerId = 1;
	internal int masterId = -1;

	internal Room(string name, RoomOptions options)
	{
		this.name = name;
		maxPlayers = options == null ? 0 : options.MaxPlayers;
		customProperties = new ExitGames.Client.Photon.Hashtable();
		if (options != null && options.CustomRoomProperties != null)
			foreach (var kv in options.CustomRoomProperties) customProperties[kv.Key] = kv.Value;
	}

	public int playerCount { get { return players.Count; } }
	/// <summary>0: no limit.</summary>
	public int maxPlayers { get; private set; }
	public ExitGames.Client.Photon.Hashtable customProperties { get; private set; }
	internal bool IsFull { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }

	public override string ToString() { return string.Format("Room: '{0}' {1}/{2} players", name, playerCount, maxPlayers); }
}
