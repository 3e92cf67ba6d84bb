using UnityEngine;
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

// SmartFoxServer connection: static request API, instance events raised on the server's answers.
public class fox : MonoBehaviour
{
	public static fox Instance;

	public static bool isConnnected;
	public static bool isLogin;

	// diagnostics shown in main.Update
	public static float timePing2Player;
	public static List<SFSObject> packetsToSend = new List<SFSObject>();
	public static int numberPackSend;
	public static float timeToTimeOut;
	public static float timeLastSyncPack;

	public class Users
	{
		public string Name;
		public int id;
		public bool online;
	}
	public static List<Users> UserList = new List<Users>();

	public event Action<SFSObject> OnGetLidersChampOfEnd;
	public event Action<SFSObject> OnPushButtonChamp;
	public event Action<SFSObject> OnGetScore;
	public event Action<SFSObject> OnStartChamp;
	public event Action<SFSObject> OnLocation;
	public event Action OnGetUsersOnline;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		mt.fox = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
			isConnnected = false;
			isLogin = false;
		}
	}

	public void SendPref(SFSObject pref)
	{
		// sent to the server, which confirms by id (Prefs.RemovePref); no connection yet
	}

	public static void LeaveRoom()
	{
	}

	public static void LeftRoom()
	{
		LeaveRoom();
	}

	public static void AddGameStat(string login2, int bidScore, int bid, string mode, bool isAI, string score)
	{
	}

	public static void AddLikeToUser(string login)
	{
	}

	public static void ChangeName(string name)
	{
	}

	public static void ChangePhoto(Texture2D photo)
	{
	}

	public static string ConvertByteDataToString(byte[] data)
	{
		return Convert.ToBase64String(data);
	}

	public static byte[] ConvertStringToByteData(string data)
	{
		return Convert.FromBase64String(data);
	}

	public static void GetUsersOnline(string[] users)
	{
	}

	public static void SendInvite(int userId, gameModes.emodes mode)
	{
	}

	public static void SendToChat(string text, string idChat)
	{
	}

	public static void GetScoreChamp(int idChamp)
	{
	}

	public static void StartChamp(int idChamp, string country)
	{
	}

	public static void GetLocation()
	{
	}

	public static void getLidersChampOfEnd()
	{
	}

	public static void PushButtonChamp(int buttonId)
	{
	}

	public static void SetScoreChamp(int score, bool add, bool isBid)
	{
	}
}
