using UnityEngine;

// PC portal build: on quit the portal's files are handed to the system to open; a missing file is only logged.
public static class mpcLogo
{
	public static void OpenFile(string path)
	{
		if (!System.IO.File.Exists(path))
		{
			Debug.Log("mpcLogo.OpenFile: no file " + path);
			return;
		}
		try
		{
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path) { UseShellExecute = true });
		}
		catch (System.Exception e)
		{
			Debug.Log("mpcLogo.OpenFile " + path + ": " + e.Message);
		}
	}
}
