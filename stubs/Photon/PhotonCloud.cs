// A plain stand-in for the Photon cloud (a game server that is not rebuilt): the rooms, their players and custom
// properties live in this process, and what the network carries is delivered on the following frames. Other
// clients can be played by the host or a test: a remote player joins, leaves and sends RPCs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PhotonCloud
{
	internal class Rpc { public int viewID; public string method; public object[] args; public int sender; }
	class Message { public int frame; public Action deliver; }

	static readonly List<Room> rooms = new List<Room>();
	static readonly List<Message> queue = new List<Message>();
	static PhotonHandler handler;

	internal static List<Room> Rooms { get { Touch(); return rooms; } }

	/// <summary>A new start of the engine (its objects all gone) is a new process: the client and cloud start empty.</summary>
	internal static void Touch()
	{
		if (!ReferenceEquals(handler, null) && handler == null)
		{
			handler = null;
			rooms.Clear();
			queue.Clear();
			PhotonNetwork.Reset();
		}
	}

	internal static void Post(Action deliver)
	{
		Touch();
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		queue.Add(new Message { frame = Time.frameCount, deliver = deliver });
	}

	/// <summary>Delivers, in order, what was sent before this frame (not while the message queue is stopped).</summary>
	internal static void Pump()
	{
		while (PhotonNetwork.isMessageQueueRunning)
		{
			Message m = queue.FirstOrDefault(x => x.frame < Time.frameCount);
			if (m == null) return;
			queue.Remove(m);
			try { m.deliver(); }
			catch (Exception e) { EngineLoop.Report(e); }
		}
	}

	/// <summary>A callback goes to every active script that defines it, as PUN sends it.</summary>
	internal static void SendCallback(string name, object arg, bool hasArg)
	{
		foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
			if (mb != null) EngineLoop.Call(mb, name, arg, hasArg);
	}

	internal static Room Find(string name) { return rooms.FirstOrDefault(r => r.name == name); }

	internal static Room Create(string name, RoomOptions options)
	{
		Room r = new Room(name, options);
		rooms.Add(r);
		return r;
	}

	internal static PhotonPlayer Enter(Room r, bool isLocal)
	{
		PhotonPlayer p = new PhotonPlayer(r.nextPlayerId++, isLocal);
		r.players.Add(p);
		if (r.masterId < 0) r.masterId = p.ID;
		return p;
	}

	/// <summary>A player leaves: its buffered RPCs go, the next player becomes the master, an empty room closes.</summary>
	internal static void Leave(Room r, PhotonPlayer p)
	{
		r.players.Remove(p);
		r.buffered.RemoveAll(x => x.sender == p.ID);
		if (r.players.Count == 0) { rooms.Remove(r); return; }
		bool localThere = !p.isLocal && PhotonNetwork.IsLocalIn(r);
		if (localThere) SendCallback("OnPhotonPlayerDisconnected", p, true);
		if (r.masterId == p.ID)
		{
			PhotonPlayer next = r.players.OrderBy(x => x.ID).First();
			r.masterId = next.ID;
			if (localThere) SendCallback("OnMasterClientSwitched", next, true);
		}
	}

	/// <summary>Calls the [PunRPC] method of that name, with those arguments, on the scripts of every active
	/// PhotonView with that view id.</summary>
	internal static void Execute(Rpc rpc)
	{
		bool found = false;
		foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
		{
			if (view == null || view.viewID != rpc.viewID) continue;
			foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
			{
				MethodInfo m = RpcMethod(mb.GetType(), rpc.method, rpc.args);
				if (m == null) continue;
				found = true;
				try { m.Invoke(mb, rpc.args); }
				catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
			}
		}
		if (!found) Debug.LogError("RPC " + rpc.method + " (" + rpc.args.Length + " arguments) found no PhotonView " + rpc.viewID + " with such a [PunRPC] method");
	}

	static MethodInfo RpcMethod(Type type, string name, object[] args)
	{
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name || !m.IsDefined(typeof(PunRPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
					fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
				if (fits) return m;
			}
		return null;
	}

	// ---------------------------------------------------------------- other clients, played by the host or a test

	/// <summary>A player of another client joins the named room (made, without a player limit, when missing).
	/// The local client, when in that room, gets OnPhotonPlayerConnected and the buffered RPCs stay for it.</summary>
	public static PhotonPlayer JoinRemote(string roomName)
	{
		Touch();
		Room r = Find(roomName) ?? Create(roomName, null);
		if (r.IsFull) return null;
		PhotonPlayer p = Enter(r, false);
		Post(() => { if (PhotonNetwork.IsLocalIn(r)) SendCallback("OnPhotonPlayerConnected", p, true); });
		return p;
	}

	/// <summary>A player of another client leaves its room.</summary>
	public static void LeaveRemote(PhotonPlayer player)
	{
		Room r = rooms.FirstOrDefault(x => x.players.Contains(player));
		if (r != null && !player.isLocal) Post(() => { if (r.players.Contains(player)) Leave(r, player); });
	}

	/// <summary>A player of another client sends an RPC: it reaches this client on the following frames when the
	/// targets include it.</summary>
	public static void RemoteRPC(PhotonPlayer sender, int viewID, string methodName, PhotonTargets target, params object[] parameters)
	{
		Room r = rooms.FirstOrDefault(x => x.players.Contains(sender));
		if (r == null || sender.isLocal) return;
		Rpc rpc = new Rpc { viewID = viewID, method = methodName, args = parameters ?? new object[0], sender = sender.ID };
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
			r.buffered.Add(rpc);
		Post(() =>
		{
			if (!PhotonNetwork.IsLocalIn(r)) return;
			if (target == PhotonTargets.MasterClient && r.masterId != PhotonNetwork.Local.ID) return;
			Execute(rpc);
		});
	}
}

/// <summary>The object that runs the client's network on each frame (made on first use, kept across scenes).</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update() { PhotonCloud.Pump(); }
}
