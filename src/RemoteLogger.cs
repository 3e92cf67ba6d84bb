// Remote debug logging, switched on by typing "dbg" in the chat.
public static class RemoteLogger
{
	public static bool isEnabled;

	public static void Enable()
	{
		isEnabled = true;
	}
}
