// The game server's stand-in: the user data (restore to the device), the quest left off.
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

	// No quest is left off on this server: the client goes on to the menu.
	[Api("Quest_getresumequest")]
	Reply GetResumeQuest(Request req)
	{
		return new Reply();
	}
}
