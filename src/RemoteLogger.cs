using UnityEngine;
using Sfs2X.Entities.Data;

// Remote debug logging, switched on by typing "dbg" in the chat (and by the opponent's "debug:1:"):
// from then on every line the game logs goes to the game's server.
public static class RemoteLogger
{
	public static bool isEnabled;

	public static void Enable()
	{
		isEnabled = true;
		Application.logMessageReceived -= Send;
		Application.logMessageReceived += Send;
	}

	static void Send(string text, string stackTrace, LogType type)
	{
		SFSObject prm = new SFSObject();
		prm.PutUtfString("text", type == LogType.Log ? text : type + ": " + text);
		fox.Send("log", prm);
	}
}
