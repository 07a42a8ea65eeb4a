using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MultiPlayMenu;
using Xunit;

/// <summary>The chocobo map, multi-play, the mansion and gil quests (part modes-chocobo-multi).</summary>
public class ChocoboMultiTests : IDisposable
{
	readonly GameServer server = Game.StartServer();

	public void Dispose()
	{
		server.Stop();
	}

	const string Grid = "ChocoboMap(Clone)/MapRoot/goGrid/";

	// The map test scene with a player whose save is on the device: it logs in and loads the first floor.
	ChocoboMap StartMapTest(out GameServer.Player player)
	{
		Game.Start("ChocoboMapTest");		// no save on the device yet: the scene waits
		player = server.NewPlayer("chocobo-tester");
		MenuCommon.InitUserData(true);
		MenuCommon.UserSave.Uuid = player.Uuid;
		SaveLoadUtility.SaveBinary<UserData.Save>(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);
		Game.Start("ChocoboMapTest", keepData: true);
		ChocoboMap map = null;
		Assert.True(EngineLoop.RunUntil(() => (map = UnityEngine.Object.FindObjectOfType<ChocoboMap>()) != null && map.choFade.GetStat == ChocoboFade.FadeStat.in_end, 600));
		EngineLoop.RunFrames(2);
		return map;
	}

	static bool Arrived(ChocoboMap map, int x, int y)
	{
		return map.NowChipX == x && map.NowChipY == y && !map.isChocoboMove;
	}

	[Fact]
	public void TheMapWalksToATappedChipAndTheItemPickedUpOnTheWayGoesToTheServer()
	{
		GameServer.Player player;
		ChocoboMap map = StartMapTest(out player);
		Assert.Equal(1, map.NowChipX);
		Assert.Equal(1, map.NowChipY);
		Assert.Equal("1", map.miniMap.ulFloorNum.text);
		Assert.NotNull(GameObject.Find(Grid + "MapObj_3_1"));

		// The map shows the chips two around the chocobo (the screen of the stand-in): it walks there.
		Assert.True(EngineLoop.Tap(Grid + "Chip3_1"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 3, 1), 300));
		Assert.True(EngineLoop.RunUntil(() => server.Chocobo[player.Uuid].Bag.Count == 1, 120));

		// The potion at (3,1) was picked up: gone from the map, in the bag on the server.
		Assert.Null(GameObject.Find(Grid + "MapObj_3_1"));
		Assert.Equal(2, (int)server.Chocobo[player.Uuid].Bag[0]["iid"]);
		Assert.Contains("3_1", server.Chocobo[player.Uuid].Taken);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AWallIsNotWalkedToAndAnExitAsksFirstThenLeadsToTheNextFloor()
	{
		GameServer.Player player;
		ChocoboMap map = StartMapTest(out player);

		// A wall: no walk, no destination marker.
		Assert.True(EngineLoop.Tap(Grid + "Chip2_2"));
		EngineLoop.RunFrames(30);
		Assert.True(Arrived(map, 1, 1));
		Assert.False(map.goSelect.activeSelf);

		// The exit at (3,5), down the left corridor: the walk stops beside it and asks.
		Assert.True(EngineLoop.Tap(Grid + "Chip1_3"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 1, 3), 300));
		Assert.True(EngineLoop.Tap(Grid + "Chip1_4"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 1, 4), 300));
		Assert.True(EngineLoop.Tap(Grid + "Chip2_5"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 2, 5), 300));
		Assert.True(EngineLoop.Tap(Grid + "Chip3_5"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("UtilityWindow/Camera/Anchor/Window_YESNO") != null, 600));
		Assert.Equal(1, Math.Abs(map.NowChipX - 3) + Math.Abs(map.NowChipY - 5));
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1"));

		// On it: the teleport, the fade, and the test scene loads the next floor.
		Assert.True(EngineLoop.RunUntil(() => map.miniMap.ulFloorNum.text == "2", 900));
		Assert.True(EngineLoop.RunUntil(() => map.choFade.GetStat == ChocoboFade.FadeStat.in_end, 600));
		Assert.Equal(2, server.Chocobo[player.Uuid].Floor);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void MapDataReadsTheChipsRowByRowAndHidesTakenObjects()
	{
		MapFormat.MapData map = new MapFormat.MapData();
		map.width = 3;
		map.height = 2;
		map.map_data_base64 = Convert.ToBase64String(new byte[] { 0, 1, 2, 3, 4, 5 });
		map.Cnv64ToByte();
		map.dicMapObj = new Dictionary<string, MapFormat.MapObject>
		{
			{ "1_1", new MapFormat.MapObject { type = MapFormat.MapObjectType.item, x = 1, y = 1, objId = 7, isExist = true } },
		};

		Assert.Equal(5, map.GetChipID(2, 1));
		Assert.Equal(1, map.GetChipID(1, 0));
		Assert.Equal(0, map.GetChipID(3, 0));		// off the map: the wall chip
		Assert.Equal(0, map.GetChipID(-1, 1));
		Assert.Equal(MapFormat.MapObjectType.item, map.GetObjType(1, 1));
		Assert.Equal(7, map.GetObjID(1, 1));

		map.SetMapObjExist(1, 1, false);
		Assert.Equal(MapFormat.MapObjectType.non, map.GetObjType(1, 1));
		Assert.Equal(-1, map.GetObjID(1, 1));
		Assert.Equal(MapFormat.MapObjectType.non, map.GetObjType(0, 0));
	}

	// Two players in a Photon room: this client (player 0) and one played over the stand-in (player 1).
	static PffMultiPlay.PffmpManager JoinRoomWithAnotherPlayer(out PhotonPlayer other)
	{
		Game.Start("Multi");
		PhotonNetwork.autoJoinLobby = false;
		Assert.True(PhotonNetwork.ConnectToMaster("photon-master.example", 5055, "app", Define.APP_VERSION));
		Assert.True(EngineLoop.RunUntil(() => PhotonNetwork.connected, 10));
		Assert.True(PhotonNetwork.JoinOrCreateRoom("room1", new RoomOptions { MaxPlayers = 2 }, TypedLobby.Default));
		Assert.True(EngineLoop.RunUntil(() => PhotonNetwork.inRoom, 10));
		other = PhotonCloud.JoinRemote("room1");
		PffMultiPlay.PffmpDefine.PlayerIDs = new Dictionary<string, int> { { PhotonNetwork.player.ID.ToString(), 0 }, { other.ID.ToString(), 1 } };
		PffMultiPlay.PffmpManager.GetInstance();
		EngineLoop.RunFrames(2);
		return PffMultiPlay.PffmpManager.GetPffmpManager();
	}

	[Fact]
	public void TheMultiPlayManagerKeepsBothPlayersActionsPhasesAndHateInStep()
	{
		PhotonPlayer other;
		PffMultiPlay.PffmpManager mp = JoinRoomWithAnotherPlayer(out other);
		Assert.Equal(0, mp.myPlayerID);
		Assert.True(mp.isMasterClient);

		// Both enter the battle: each one's "init" reaches every client.
		Menu_Multi.dicHate = null;
		mp.InitBattleStart();
		PhotonCloud.RemoteRPC(other, 1, "RPC_InitBattleStart", PhotonTargets.AllBuffered, 1);
		EngineLoop.RunFrames(2);
		Assert.Equal(PffMultiPlay.ePffmpPhase.Init, mp.GetPhase(0));
		Assert.Equal(PffMultiPlay.ePffmpPhase.Init, mp.GetPhase(1));

		// Actions through the server arrive in the same order on every client.
		int mine = mp.AddQueuePlayerA(2, PffMultiPlay.ePffmpAction.Normal);
		PhotonCloud.RemoteRPC(other, 1, "RPC_AddQueuePlayerA", PhotonTargets.AllViaServer, 11, 1, 3, (int)PffMultiPlay.ePffmpAction.Ability);
		Assert.Equal(0, mp.CountLocalQueuePlayerA);
		EngineLoop.RunFrames(2);
		Assert.Equal(2, mp.CountLocalQueuePlayerA);
		Assert.Equal(mine, mp.FetchQueuePlayerA().Id);
		Assert.Equal(11, mp.SearchQueuePlayerA(1, 3));
		mp.DeleteOwnerQueuePlayerA(0);
		Assert.Equal(1, mp.FetchQueuePlayerA().Owner);

		// The phases move on together; the hate decides the enemies' target.
		mp.SetPhaseNextAll();
		Assert.Equal(PffMultiPlay.ePffmpPhase.MementSelect, mp.GetPhase(0));
		Assert.Equal(PffMultiPlay.ePffmpPhase.MementSelect, mp.GetPhase(1));
		mp.AddHateDamage(0, new[] { 5000 });								// 30 + 2 x 2
		PhotonCloud.RemoteRPC(other, 1, "RPC_AddHatePS", PhotonTargets.AllViaServer, 1);		// 50
		EngineLoop.RunFrames(2);
		Assert.Equal(34, mp.hateManager.GetHate(0));
		Assert.Equal(0, mp.hateManager.GetHateRank(1));
		Assert.Equal(1, mp.hateManager.GetHateRank(0));

		// The other player leaves: it is out of the battle.
		PhotonCloud.LeaveRemote(other);
		EngineLoop.RunFrames(3);
		Assert.Equal(PffMultiPlay.ePffmpPhase.Disconnect, mp.GetPhase(1));
		Assert.Empty(EngineLoop.Errors);
	}
}
