using UnityEngine;
using System;
using System.Collections.Generic;

// In-match sync with the opponent: text macros out, the opponent's actions in.
public class streaming : MonoBehaviour
{
	public static bool connectOK;
	public static float connectionTime;
	public static string login2 = string.Empty;
	public static List<string> macros = new List<string>();

	public bool instance;

	public static void AddActionMacro(string macro)
	{
		lock (macros)
		{
			macros.Add(macro);
		}
	}

	public static void FindMatch()
	{
	}

	public static void SetNewPos(bool b)
	{
	}

	public static string ConvertByteDataToString(byte[] data)
	{
		return fox.ConvertByteDataToString(data);
	}

	public static byte[] ConvertStringToByteData(string data)
	{
		return fox.ConvertStringToByteData(data);
	}

	public void Stopet()
	{
		instance = false;
		connectOK = false;
		lock (macros)
		{
			macros.Clear();
		}
	}
}
