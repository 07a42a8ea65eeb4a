// Stand-in for Photon PUN's client: connection, rooms and RPCs against the in-process cloud (PhotonCloud). As the
// network would, it answers on the following frames: the callbacks go to every script that defines them.
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
	internal enum State { Disconnected, Connecting, OnMaster, Joining, Joined, Disconnecting }

	static State state;
	static Room current;
	static PhotonPlayer local = new PhotonPlayer(-1, true);

	public static bool autoJoinLobby = true;
	public static AuthenticationValues AuthValues;
	/// <summary>While false, what the network brings waits (RPCs through the server, callbacks).</summary>
	public static bool isMessageQueueRunning = true;

	internal static State Status { get { PhotonCloud.Touch(); return state; } }

	public static bool connected { get { State s = Status; return s == State.OnMaster || s == State.Joining || s == State.Joined; } }
	public static bool connecting { get { return Status == State.Connecting; } }
	public static bool inRoom { get { return Status == State.Joined; } }
	public static Room room { get { return inRoom ? current : null; } }
	public static PhotonPlayer player { get { PhotonCloud.Touch(); return local; } }
	public static PhotonPlayer[] playerList { get { return inRoom ? current.players.OrderBy(p => p.ID).ToArray() : new PhotonPlayer[0]; } }
	public static bool isMasterClient { get { return inRoom && current.masterId == local.ID; } }

	public static int countOfRooms { get { return PhotonCloud.Rooms.Count; } }
	public static int countOfPlayersInRooms { get { return PhotonCloud.Rooms.Sum(r => r.playerCount); } }
	public static int countOfPlayersOnMaster { get { State s = Status; return s == State.OnMaster || s == State.Joining ? 1 : 0; } }
	public static int countOfPlayers { get { return countOfPlayersInRooms + countOfPlayersOnMaster; } }

	internal static void Reset() { state = State.Disconnected; current = null; local = new PhotonPlayer(-1, true); isMessageQueueRunning = true; }

	/// <summary>Connects to the master server (of this process: no address is called); OnConnectedToMaster follows,
	/// or OnJoinedLobby when autoJoinLobby is set.</summary>
	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		if (Status != State.Disconnected)
		{
			Debug.LogWarning("ConnectToMaster() failed: the client is " + state);
			return false;
		}
		state = State.Connecting;
		PhotonCloud.Post(() =>
		{
			if (state != State.Connecting) return;
			state = State.OnMaster;
			PhotonCloud.SendCallback("OnConnectedToPhoton", null, false);
			PhotonCloud.SendCallback(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster", null, false);
		});
		return true;
	}

	/// <summary>Leaves the room, if in one, and disconnects: OnLeftRoom and OnDisconnectedFromPhoton follow.</summary>
	public static void Disconnect()
	{
		State was = Status;
		if (was == State.Disconnected || was == State.Disconnecting) return;
		state = State.Disconnecting;
		Room left = was == State.Joined || was == State.Joining ? current : null;
		PhotonCloud.Post(() =>
		{
			if (left != null && left.players.Contains(local)) PhotonCloud.Leave(left, local);
			current = null;
			local = new PhotonPlayer(-1, true);
			state = State.Disconnected;
			if (was == State.Joined) PhotonCloud.SendCallback("OnLeftRoom", null, false);
			PhotonCloud.SendCallback("OnDisconnectedFromPhoton", null, false);
		});
	}

	/// <summary>Joins the named room, making it with the options when it does not exist (OnCreatedRoom, then
	/// OnJoinedRoom); a full room answers OnPhotonJoinRoomFailed.</summary>
	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (Status != State.OnMaster)
		{
			Debug.LogError("JoinOrCreateRoom failed: the client is " + state + ", not on the master server");
			return false;
		}
		state = State.Joining;
		PhotonCloud.Post(() =>
		{
			if (state != State.Joining) return;
			Room r = PhotonCloud.Find(roomName);
			bool created = r == null;
			if (created) r = PhotonCloud.Create(roomName, roomOptions);
			else if (r.IsFull)
			{
				state = State.OnMaster;
				PhotonCloud.SendCallback("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" }, true);
				return;
			}
			current = r;
			local = PhotonCloud.Enter(r, true);
			state = State.Joined;
			if (created) PhotonCloud.SendCallback("OnCreatedRoom", null, false);
			PhotonCloud.SendCallback("OnJoinedRoom", null, false);
			foreach (PhotonCloud.Rpc rpc in r.buffered.ToArray()) PhotonCloud.Execute(rpc);
		});
		return true;
	}

	/// <summary>The client side of PhotonView.RPC: runs at once here for All (and MasterClient when this client is
	/// the master), on the following frames for the ...ViaServer targets, and never here for Others.</summary>
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!inRoom)
		{
			Debug.LogWarning("RPCs can only be sent in rooms: " + methodName + " is not sent");
			return;
		}
		PhotonCloud.Rpc rpc = new PhotonCloud.Rpc { viewID = view.viewID, method = methodName, args = parameters ?? new object[0], sender = local.ID };
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
			current.buffered.Add(rpc);
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				PhotonCloud.Execute(rpc);
				break;
			case PhotonTargets.MasterClient:
				if (isMasterClient) PhotonCloud.Execute(rpc);
				break;
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				Room sentIn = current;
				PhotonCloud.Post(() => { if (inRoom && current == sentIn) PhotonCloud.Execute(rpc); });
				break;
		}
	}

	internal static bool IsLocalIn(Room r) { return inRoom && current == r; }
	internal static PhotonPlayer Local { get { return local; } }
}
