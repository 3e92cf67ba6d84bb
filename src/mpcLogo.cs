using UnityEngine;

// PC portal build: opens the portal's files on quit. Nothing is launched here.
public static class mpcLogo
{
	public static void OpenFile(string path)
	{
		Debug.Log("mpcLogo.OpenFile " + path);
	}
}
