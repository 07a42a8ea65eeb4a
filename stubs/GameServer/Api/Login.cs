// The game server's stand-in: bridge sign-up and login, user creation, the name, the update check.
using System.Text.Json.Nodes;

public partial class GameServer
{
	static readonly string[] Tips = { "パズルを解いてバトルを進めよう", "メモリアを編成してパーティを強くしよう", "アビリティは装備すると使えます", "プレートからメモリアが手に入ります", "スタミナは時間で回復します" };

	Reply Login(Player p)
	{
		p.Session = RandomToken(24);
		return new Reply { Handshake = true, For = p }
			.Set("bridgeCode", 200)
			.Set("nativeUserId", p.NativeUserId)
			.Set("session_id", p.Session)
			.Set("user_name", p.Name)
			.Set("tips", new JsonArray(System.Array.ConvertAll(Tips, t => (JsonNode)t)))
			.Set("serialcode", 1)
			.Set("friendinvite", 1)
			.Set("gilquest", 1)
			.Set("support", 1);
	}

	[Api("Bridge_people_login_create", Session = false, MasterCheck = false)]
	Reply PeopleLoginCreate(Request req)
	{
		Player p;
		if (!Players.TryGetValue(req.Get("UUID") ?? string.Empty, out p))
		{
			// No player for this device: the client asks whether to start anew.
			return Reply.Error(0).Set("bridgeCode", 404);
		}
		return Login(p);
	}

	[Api("Bridge_people_create", Session = false, MasterCheck = false)]
	Reply PeopleCreate(Request req)
	{
		string uuid = req.Get("UUID");
		if (string.IsNullOrEmpty(uuid)) return Reply.Error(0).Set("bridgeCode", 400);
		return Login(NewPlayer(uuid));
	}

	[Api("Bridge_game_world_ceate", MasterCheck = false)]
	Reply GameWorldCreate(Request req)
	{
		return new Reply().Set("bridgeCode", 201);
	}

	[Api("Login_create", MasterCheck = false)]
	Reply LoginCreate(Request req)
	{
		return new Reply().Set("session_id", req.Player.Session);
	}

	// The new player's name, or (from the options) a name change with the title: a name of more than 10 characters
	// is refused (errorCode 1); an empty one leaves the name as it is (and without a title it is an error).
	[Api("Info_setname", MasterCheck = false)]
	Reply SetName(Request req)
	{
		string name = req.Get("name") ?? string.Empty;
		string title = req.Get("title");
		if (name.Length > 10) return new Reply().Set("errorCode", 1);
		if (name.Length == 0 && title == null) return Reply.Error(0);
		if (name.Length > 0) { req.Player.Name = name; req.Player.Data["core"]["name"] = name; }
		if (title != null) req.Player.Data["now_title"] = DataInt(req, "title");	// beside "title", where the restore reads it
		return new Reply().Set("name", req.Player.Name);
	}

	// The version, maintenance and master data checks that every API makes are all this one asks for.
	[Api("Login_updatecheck")]
	Reply UpdateCheck(Request req)
	{
		return new Reply();
	}

	[Api("Info_maintenancecheck")]
	Reply MaintenanceCheck(Request req)
	{
		return new Reply().Set("serialcode", 1).Set("friendinvite", 1).Set("gilquest", 1);
	}

	[Api("Info_reviewcheck")]
	Reply ReviewCheck(Request req)
	{
		return new Reply().Set("smartbeat", 0).Set("serialcode", 1).Set("friendinvite", 1).Set("support", 1);
	}
}
