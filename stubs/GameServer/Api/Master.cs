// The game server's stand-in: master data, the asset list, event parameters.
using System.Text.Json.Nodes;

public partial class GameServer
{
	// The tables, as MasterData names them; an up-to-date client (same master_version) gets none.
	[Api("Master_fetch", MasterCheck = false)]
	Reply MasterFetch(Request req)
	{
		string sent;
		JsonObject tables = req.Form.TryGetValue("master_version", out sent) && sent == MasterVersion.ToString()
			? new JsonObject()
			: DataFile("master.json").AsObject();
		// the rows of the --master-add file are added to their tables
		if (MasterAddFile != null && tables.Count > 0)
			foreach (var kv in DataFile(MasterAddFile).AsObject())
				foreach (JsonNode row in kv.Value.AsArray()) tables[kv.Key].AsArray().Add(row.DeepClone());
		return new Reply().Set("returnData", tables).Set("master_version", MasterVersion.ToString());
	}

	[Api("Asset_fetch", MasterCheck = false)]
	Reply AssetFetch(Request req)
	{
		return new Reply().Set("returnData", DataFile("assets.json"));
	}

	[Api("EventParam_feath")]
	Reply EventParamFetch(Request req)
	{
		JsonObject e = DataFile("event_param.json").AsObject();
		Reply r = new Reply().Set("returnData", e["returnData"].DeepClone());
		foreach (var kv in e)
			if (kv.Key != "returnData") r.Set(kv.Key, kv.Value.DeepClone());
		if (ExaOpen) r.Set("exa_stat", 1);
		if (EndlessOpen) r.Set("mystic_stat", 1);
		if (Festa) r.Set("festa", 1);
		return r;
	}
}
