// The game server's stand-in: the user data (restore to the device). The quest left off is in Api/Quest.cs.
using System.Text.Json;

public partial class GameServer
{
	// The player's data, encrypted with the game's key 1 as Save_restorelocal reads it.
	[Api("Save_restorelocal")]
	Reply RestoreLocal(Request req)
	{
		string text = req.Player.Data.ToJsonString(json);
		return new Reply().Set("returnData", AESCrypt.EncryptString(text, KeyString(1)));
	}
}
