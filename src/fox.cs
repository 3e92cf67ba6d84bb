using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using com.playGenesis.VkUnityPlugin;

// SmartFoxServer connection: static request API, instance events raised on the server's answers.
// The "logo" scene holds it; it lives across scenes and logs in anew each time "logo" opens.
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
	public event Action<SFSObject> OnGetUserInfo; // a user's card (chatUserInfo)

	public string host = "localhost"; // the game server's machine
	public int port = 9933;
	public string zone = "MiniHockey";
	SmartFox sfs;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			// the "logo" scene brought its copy again: log in anew through the one that lives on
			Instance.Enter();
			// Its OnDestroy sees that Instance is another object and leaves the shared connection
			// open.
			Destroy(gameObject);
			return;
		}
		Instance = this;
		mt.fox = this;
		DontDestroyOnLoad(gameObject);
		sfs = new SmartFox();
		sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
		sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
		// A refused login leaves the player offline and still goes on to main_menu.
		sfs.AddEventListener(SFSEvent.LOGIN_ERROR, e => Offline());
		// Enter logs a logged-in user out first; this listener then logs in again, so the login
		// always runs afresh.
		sfs.AddEventListener(SFSEvent.LOGOUT, e => Login());
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtension);
	}

	void Start()
	{
		Enter();
	}

	void Update()
	{
		// SmartFox raises its queued events only from here, so every handler below runs on the
		// main thread during Update.
		sfs.ProcessEvents();
	}

	void OnDestroy()
	{
		// Only the live instance closes the connection and clears the static flags.
		if (Instance == this)
		{
			sfs.Disconnect();
			Instance = null;
			isConnnected = false;
			isLogin = false;
		}
	}

	// the game's start ("logo"): connect, log in, then "main_menu"
	void Enter()
	{
		isLogin = false;
		mt.online = false;
		// Logged in: log out, and the LOGOUT listener logs in again. Connected only: log in.
		// Otherwise connect, and OnConnection logs in.
		if (sfs.MySelf != null) sfs.Send(new LogoutRequest());
		else if (sfs.IsConnected) Login();
		else sfs.Connect(host, port);
	}

	void OnConnection(BaseEvent e)
	{
		isConnnected = (bool)e.Params["success"];
		// A failed connection goes straight to main_menu offline.
		if (isConnnected) Login();
		else Offline();
	}

	void OnConnectionLost(BaseEvent e)
	{
		// Clears the flags only; there is no scene change or reconnect here, and the next Enter
		// connects again.
		isConnnected = false;
		isLogin = false;
		mt.online = false;
	}

	void Offline()
	{
		isLogin = false;
		mt.online = false;
		Application.LoadLevel("main_menu");
	}

	void Login()
	{
		// Any autologin value other than "fb" or "vk", or none, logs in as a guest.
		if (PlayerPrefs.GetString("autologin") == "fb")
		{
			// Subscribed for one answer: OnAuthFB removes itself, so repeated logins don't stack
			// handlers.
			SPFacebook.OnAuthCompleteAction += OnAuthFB;
			SPFacebook.Instance.Login();
		}
		else if (PlayerPrefs.GetString("autologin") == "vk")
			VkApi.VkApiInstance.Call("users.get", OnUserVK, null);
		else LoginAs(PlayerPrefs.GetString("guestLogin"), "guest", mt.user1.name);
	}

	void OnAuthFB(FB_LoginResult res)
	{
		SPFacebook.OnAuthCompleteAction -= OnAuthFB;
		if (res.IsSucceeded)
		{
			JObject user = JObject.Parse(res.RawData);
			// The "fb_id" and "vk_id" prefixes keep provider ids apart from each other and from
			// guest logins.
			LoginAs("fb_id" + (string)user["id"], "fb", (string)user["name"]);
		}
		else LoginAs(PlayerPrefs.GetString("guestLogin"), "guest", mt.user1.name);
	}

	void OnUserVK(VkResponseRaw res, object[] args)
	{
		if (res.ei == null)
		{
			JToken user = JObject.Parse(res.text)["response"][0];
			LoginAs("vk_id" + VkApi.currentToken.user_id, "vk", (string)user["first_name"] + " " + (string)user["last_name"]);
		}
		else LoginAs(PlayerPrefs.GetString("guestLogin"), "guest", mt.user1.name);
	}

	// an empty login: the server gives a guest a new one
	void LoginAs(string login, string provider, string name)
	{
		SFSObject prm = new SFSObject();
		prm.PutUtfString("provider", provider);
		prm.PutUtfString("name", name);
		sfs.Send(new LoginRequest(login, string.Empty, zone, prm));
	}

	// the server's profile: its prefs (those not waiting to be sent), name, photo, likes, championship score
	void OnLogin(BaseEvent e)
	{
		SFSObject data = (SFSObject)e.Params["data"];
		mt.provider = data.GetUtfString("provider");
		mt.isFacebook = mt.provider == "fb";
		// A guest keeps the login the server gave it, so the next start logs in as the same guest.
		if (mt.provider == "guest") PlayerPrefs.SetString("guestLogin", sfs.MySelf.Name);
		foreach (SFSObject p in data.GetSFSArray("prefs"))
		{
			string key = p.GetUtfString("key");
			// Keys already held locally keep their local value; a pref with an unknown "type" is
			// skipped.
			if (Prefs.Instance.prefs.Exists(q => q.GetUtfString("key") == key)) continue;
			switch (p.GetUtfString("type"))
			{
				case "int": Prefs.SetInt(key, p.GetInt("value"), true); break;
				case "string": Prefs.SetString(key, p.GetUtfString("value"), true); break;
				case "float": Prefs.SetFloat(key, p.GetFloat("value"), true); break;
				case "bool": Prefs.SetBool(key, p.GetBool("value"), true); break;
			}
		}
		Prefs.SetString("name", data.GetUtfString("name"), true);
		mt.LoadUserStat();
		// The server's user name; for a new guest this differs from the empty login that was sent.
		mt.user1.login = sfs.MySelf.Name;
		mt.user1.ico = global::ChangePhoto.CreateSprite(data.GetByteArray("photo").Bytes, 1f, "Photo");
		mt.like = data.GetInt("likes");
		mt.score = data.GetInt("score");
		PhotoСache.Clear();
		// Set only after the profile above is loaded; until then fox.Send drops every request.
		isLogin = true;
		mt.online = true;
		Application.LoadLevel("main_menu");
	}

	void OnExtension(BaseEvent e)
	{
		SFSObject prm = (SFSObject)e.Params["params"];
		// Every command goes to streaming first, including the ones handled below.
		streaming.OnServer((string)e.Params["cmd"], prm); // the match room: opponent found, its messages, it left
		switch ((string)e.Params["cmd"])
		{
			// The server answers a setPref with the pref's id, which goes back to Prefs.
			case "setPref": Prefs.Instance.RemovePref(prm.GetInt("id")); break;
			case "getPhoto": PhotoСache.SetPhoto(prm.GetUtfString("login"), prm.GetByteArray("photo").Bytes); break;
			// Events are raised only when someone has subscribed; unknown commands are ignored.
			case "getUser": if (OnGetUserInfo != null) OnGetUserInfo(prm); break;
			case "chat":
				Chat.AddMessage(new Chat.Message { id = prm.GetUtfString("id"), text = prm.GetUtfString("text"), login = prm.GetUtfString("login"),
					name = prm.GetUtfString("name"), time = prm.GetUtfString("time"), lang = prm.GetUtfString("lang"), level = prm.GetInt("level"),
					likes = prm.GetInt("likes"), isBid = prm.GetBool("isBid") });
				break;
			case "getUsersOnline":
				// The list is replaced, not merged, so it holds only the last answer's users.
				UserList.Clear();
				foreach (SFSObject u in prm.GetSFSArray("users"))
					UserList.Add(new Users { Name = u.GetUtfString("login"), id = u.GetInt("id"), online = u.GetBool("online") });
				if (OnGetUsersOnline != null) OnGetUsersOnline();
				break;
			case "invite": Invited(prm); break;
			case "dismissInvite": if (lobby.Instance != null) lobby.Instance.DismissInvite(); break;
			case "getLocation": if (OnLocation != null) OnLocation(prm); break;
			case "getLidersChampOfEnd": if (OnGetLidersChampOfEnd != null) OnGetLidersChampOfEnd(prm); break;
			case "pushButtonChamp": if (OnPushButtonChamp != null) OnPushButtonChamp(prm); break;
			case "setScoreChamp": mt.score = prm.GetInt("score"); break;
			case "getScoreChamp":
				mt.score = prm.GetInt("score");
				if (OnGetScore != null) OnGetScore(prm);
				break;
			case "startChamp":
				mt.score = prm.GetInt("score");
				if (OnStartChamp != null) OnStartChamp(prm);
				break;
		}
	}

	// an extension request to the server, while logged in
	public static void Send(string cmd, SFSObject prm)
	{
		// With no instance or no login the request is dropped without any queue.
		if (Instance != null && isLogin) Instance.sfs.Send(new ExtensionRequest(cmd, prm));
	}

	public void SendPref(SFSObject pref)
	{
		sfs.Send(new ExtensionRequest("setPref", pref));
	}

	public static void LeaveRoom()
	{
		if (Instance != null && isLogin) Instance.sfs.Send(new LeaveRoomRequest());
	}

	public static void LeftRoom()
	{
		LeaveRoom();
	}

	public static void AddGameStat(string login2, int bidScore, int bid, string mode, bool isAI, string score)
	{
		SFSObject prm = new SFSObject();
		prm.PutUtfString("login2", login2);
		prm.PutInt("bidScore", bidScore);
		prm.PutInt("bid", bid);
		prm.PutUtfString("mode", mode);
		prm.PutBool("isAI", isAI);
		prm.PutUtfString("score", score);
		Send("addGameStat", prm);
	}

	public static void AddLikeToUser(string login)
	{
		SFSObject prm = new SFSObject();
		prm.PutUtfString("login", login);
		Send("addLike", prm);
	}

	public static void ChangeName(string name)
	{
		// Stored locally even when offline; the server hears of it only while logged in.
		Prefs.SetString("name", name, true);
		SFSObject prm = new SFSObject();
		prm.PutUtfString("name", name);
		Send("changeName", prm);
	}

	public static void ChangePhoto(Texture2D photo)
	{
		byte[] png = photo.EncodeToPNG();
		// Stored in PhotoСache under the player's own login before it is sent.
		PhotoСache.SetPhoto(mt.user1.login, png);
		SFSObject prm = new SFSObject();
		prm.PutByteArray("photo", new ByteArray(png));
		Send("changePhoto", prm);
	}

	public static string ConvertByteDataToString(byte[] data)
	{
		return Convert.ToBase64String(data);
	}

	public static byte[] ConvertStringToByteData(string data)
	{
		return Convert.FromBase64String(data);
	}

	// answered with UserList (login, id, online) and OnGetUsersOnline
	public static void GetUsersOnline(string[] users)
	{
		SFSObject prm = new SFSObject();
		prm.PutUtfStringArray("users", users);
		Send("getUsersOnline", prm);
	}

	// a challenge to an online friend; this player waits for the friend in the match scene's lobby
	public static void SendInvite(int userId, gameModes.emodes mode)
	{
		// Checked here as well, so when offline the player neither sends the invite nor leaves for
		// the game scene.
		if (Instance == null || !isLogin) return;
		SFSObject prm = new SFSObject();
		prm.PutInt("id", userId);
		prm.PutInt("mode", (int)mode);
		Send("invite", prm);
		// Leaves the current room before waiting for the friend in "game".
		LeaveRoom();
		mt.mode = mode;
		mt.noFind = true;
		Application.LoadLevel("game");
	}

	// a friend's challenge: accepted, this player goes to the match; the answer goes back to the friend
	void Invited(SFSObject prm)
	{
		string login = prm.GetUtfString("login");
		gameModes.emodes mode = (gameModes.emodes)prm.GetInt("mode");
		win w = ((GameObject)Instantiate(Resources.Load("yesno"), Vector3.zero, Quaternion.identity)).GetComponent<win>();
		w.SetWin(loc.get("invitation"), "<color=red>" + prm.GetUtfString("name") + "</color>\n" + loc.get("invitationfull"));
		w.OnResult += res =>
		{
			if (res == win.eresult.ok) LeaveRoom();	// before the server puts the two into a room
			SFSObject answer = new SFSObject();
			answer.PutUtfString("login", login);
			// Sent on a refusal too, so the inviter hears back either way.
			answer.PutBool("accept", res == win.eresult.ok);
			Send("answerInvite", answer);
			if (res != win.eresult.ok) return;
			mt.mode = mode;
			mt.noFind = true;
			Application.LoadLevel("game");
		};
	}

	// the global chat: the server hands the message to everyone online (Chat)
	public static void SendToChat(string text, string idChat)
	{
		SFSObject prm = new SFSObject();
		prm.PutUtfString("text", text);
		prm.PutUtfString("id", idChat);
		prm.PutUtfString("lang", loc.default_language.ToString());
		prm.PutInt("level", mt.user1.level);
		Send("chat", prm);
	}

	public static void GetScoreChamp(int idChamp)
	{
		SFSObject prm = new SFSObject();
		prm.PutInt("id", idChamp);
		Send("getScoreChamp", prm);
	}

	public static void StartChamp(int idChamp, string country)
	{
		SFSObject prm = new SFSObject();
		prm.PutInt("id", idChamp);
		prm.PutUtfString("country", country);
		Send("startChamp", prm);
	}

	public static void GetLocation()
	{
		Send("getLocation", new SFSObject());
	}

	public static void getLidersChampOfEnd()
	{
		Send("getLidersChampOfEnd", new SFSObject());
	}

	public static void PushButtonChamp(int buttonId)
	{
		SFSObject prm = new SFSObject();
		prm.PutInt("button", buttonId);
		Send("pushButtonChamp", prm);
	}

	public static void SetScoreChamp(int score, bool add, bool isBid)
	{
		SFSObject prm = new SFSObject();
		prm.PutInt("score", score);
		prm.PutBool("add", add);
		prm.PutBool("isBid", isBid);
		Send("setScoreChamp", prm);
	}
}
