using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Sfs2X.Entities.Data;

// In-match channel to the opponent (on the main object). FindMatch asks fox's server for an opponent of the same mode
// and stake; the server pairs the two into a room and relays their packets (SFSObject, "cmd": user, kick, pos, macro,
// ping, pong). Every packet leaves through Send (queued in fox.packetsToSend, handed on by Transmit) and arrives
// through Receive, whatever carries it (in the friend mode, a Google Play friend's room: rtm). The opponent plays from
// the other end of the rink: its ids are our bodies' rid, its positions come mirrored through the rink's centre. Its
// kicks, formations and forced turn ends wait until it is its turn and nothing moves.
public class streaming : MonoBehaviour
{
	public static bool connectOK;
	public static float connectionTime;
	public static string login2 = string.Empty;

	public bool instance;
	public float findTime = 20f;	// no opponent by then in blitz: the AI plays
	public float pingTime = 1f;
	public float timeOut = 30f;		// the opponent silent this long has left

	static streaming current;
	static List<SFSObject> inbox = new List<SFSObject>();
	static SFSObject user;			// the opponent's profile, until its photo is here
	static bool first, searching, rtm;	// rtm: the match runs in a Google Play room
	static float findEnd, lastSync, nextPing;
	static Dictionary<string, List<Simulation.Key>> lastKeys, replayKeys;

	void Awake()
	{
		current = this;
		PhotoСache.OnLoadSprite += OnPhoto;
		GooglePlayRTM.ActionRoomUpdated += OnRoom;
		GooglePlayRTM.ActionDataReceived += OnData;
	}

	void OnDestroy()
	{
		PhotoСache.OnLoadSprite -= OnPhoto;
		GooglePlayRTM.ActionRoomUpdated -= OnRoom;
		GooglePlayRTM.ActionDataReceived -= OnData;
		if (current != this)
			return;
		if (connectOK || searching)
			fox.LeaveRoom();
		Clear();
		current = null;
	}

	public static void FindMatch()
	{
		Clear();
		searching = true;
		if (current)
		{
			current.instance = true;
			findEnd = Time.time + current.findTime;
		}
		if (mt.mode == gameModes.emodes.champ)
			mt.mscript.matc.SetConnState(loc.get("wait"));
		SFSObject p = new SFSObject();
		p.PutUtfString("mode", mt.mode.ToString());
		p.PutInt("bid", mt.bid);
		p.PutInt("score", mt.bidScore);
		fox.Send("findMatch", p);
	}

	// fox's answers about the room
	public static void OnServer(string cmd, SFSObject prm)
	{
		if (cmd == "matchFound" && (searching || mt.noFind))	// noFind: a friend's challenge
			Found(prm.GetUtfString("login"), prm.GetBool("first"));
		if (cmd == "roomMsg")
			Receive(prm);
		if (cmd == "userLeft")
			Left();
	}

	// a Google Play friend's room: once all have joined the match starts, its creator moving first; deleted before: cancelled
	static void OnRoom(GP_RTM_Room room)
	{
		debug_sys.SetRoomStatus(room);
		if (mt.mode != gameModes.emodes.friend || connectOK)
			return;
		if (room.Status == GP_RTM_RoomStatus.Deleted && lobby.Instance != null)
			lobby.Instance.DismissInvite();
		if (room.Status != GP_RTM_RoomStatus.Active)
			return;
		rtm = true;
		Found(room.Participants.Find(p => p.Id != GooglePlayManager.LocalPlayerId).Id, room.Participants[0].Id == GooglePlayManager.LocalPlayerId);
	}

	static void OnData(string participantId, byte[] data)
	{
		if (rtm)
			Receive((SFSObject)SFSObject.NewFromJsonData(Encoding.UTF8.GetString(data)));
	}

	// an opponent is in the room: our profile goes to it; who moves first
	public static void Found(string login, bool isFirst)
	{
		searching = false;
		first = isFirst;
		login2 = login;
		connectOK = true;
		lastSync = Time.time;
		if (mt.mode == gameModes.emodes.champ)
			mt.mscript.matc.SetConneсеt();
		SFSObject p = Packet("user");
		p.PutUtfString("name", mt.user1.name);
		p.PutInt("level", mt.user1.level);
		p.PutUtfString("skin", PlayerPrefs.GetString(statics.STR.type_skin));
		p.PutInt("num", PlayerPrefs.GetInt(statics.STR.num_skin));
		p.PutInt("base", PlayerPrefs.GetInt(statics.STR.num_base));
		p.PutUtfString("pattern", PlayerPrefs.GetString(statics.STR.active_pattern));
		p.PutIntArray("card", new int[] { mt.user1.force, mt.user1.accuracy, mt.user1.time });
		p.PutInt("wins", mt.user1.wins);
		p.PutInt("fwins", mt.user1.fwins);
		p.PutInt("countgames", mt.user1.countgames);
		p.PutInt("goals", mt.user1.goals);
		Send(Formation(p));
	}

	// the opponent left the room: handled once what it sent before has been played
	public static void Left()
	{
		if (connectOK)
			inbox.Add(Packet("left"));
	}

	public static void AddActionMacro(string macro)
	{
		if (!connectOK)
			return;
		CheckKick();
		SFSObject p = Packet("macro");
		p.PutUtfString("m", macro);
		if (macro.StartsWith("setEndTurnEvent"))
			p.PutSFSObject("at", Positions(false));
		Send(p);
	}

	public static void SetNewPos(bool b)
	{
		if (connectOK)
			Send(Formation(Packet("pos")));
	}

	public static void Send(SFSObject packet)
	{
		fox.packetsToSend.Add(packet);
	}

	static void Transmit(SFSObject packet)
	{
		if (rtm)
			SA.Common.Pattern.Singleton<GooglePlayRTM>.Instance.SendDataToAll(Encoding.UTF8.GetBytes(packet.ToJson()));
		else
			fox.Send("roomMsg", packet);
		fox.numberPackSend++;
	}

	public static void Receive(SFSObject packet)
	{
		if (!connectOK)
			return;
		lastSync = Time.time;
		string cmd = packet.GetUtfString("cmd");
		if (cmd == "ping")
		{
			SFSObject p = Packet("pong");
			p.PutFloat("time", packet.GetFloat("time"));
			Send(p);
		}
		else if (cmd == "pong")
			fox.timePing2Player = Time.time - packet.GetFloat("time");
		else if (cmd == "user")
		{
			int[] card = packet.GetIntArray("card");
			mt.user2 = new mt.User();
			mt.user2.login = login2;
			mt.user2.name = packet.GetUtfString("name");
			mt.user2.level = packet.GetInt("level");
			mt.user2.typeskin = packet.GetUtfString("skin");
			mt.user2.numskin = packet.GetInt("num");
			mt.user2.SetParamCard(card[0], card[1], card[2]);
			mt.user2.wins = packet.GetInt("wins");
			mt.user2.fwins = packet.GetInt("fwins");
			mt.user2.countgames = packet.GetInt("countgames");
			mt.user2.goals = packet.GetInt("goals");
			user = packet;
			if (fox.isLogin)
				PhotoСache.GetPhoto(login2);
			else
				OnPhoto(new PhotoСache.Photo { UserLogin = login2 });	// no server to ask
		}
		else
			inbox.Add(packet);
	}

	static void OnPhoto(PhotoСache.Photo photo)
	{
		if (user == null || photo.UserLogin != login2)
			return;
		mt.user2.ico = photo.UserSp;
		SFSObject u = user;
		user = null;
		Begin(u);
	}

	// the match starts against the opponent (its pieces, skin and formation); bids start it themselves
	static void Begin(SFSObject u)
	{
		main m = mt.mscript;
		SetFormation(u);
		foreach (id_stream g in m.gos)
			g.ResetPosition();
		manager_skin.etype type;
		if (Enum.TryParse(mt.user2.typeskin, out type) && type != manager_skin.etype.photo)
		{
			foreach (fishka f in m.fos)
				if (f.player == mt.eplayer.player2)
					f.GetComponent<manager_skin>().SetSkin(type, mt.user2.numskin, u.GetInt("base"), u.GetUtfString("pattern"));
		}
		m.mini_skin2.SetSkin(mt.user2.typeskin, mt.user2.numskin);
		m.errorConnect = main.eErrorConnect.None;
		mt.countkick = 0;
		lastKeys = Simulation.Instance.keys;
		m.SetIco2();
		Start(m, first ? mt.eplayer.player1 : mt.eplayer.player2);
	}

	// the stake, and the first turn
	static void Start(main m, mt.eplayer side)
	{
		if (mt.mode == gameModes.emodes.blitzBids || mt.mode == gameModes.emodes.worlchampBids)
		{
			mt.revPlayer = side;
			return;
		}
		if (mt.fmode == gameModes.emodes.blitz)
			mt.RemoveMoney(mt.bid);
		if (mt.mode == gameModes.emodes.worlchamp)
			fox.SetScoreChamp(mt.bidScore, false, true);
		m.startgame = true;
		mt.player = side;
		m.setAnimUserState(side);
		if (m.positionBtn)
			m.positionBtn.isReady = side == mt.eplayer.player1;
	}

	// nobody came: the AI plays for the opponent (mt.fmode stays blitz)
	static void Bot(main m)
	{
		fox.LeaveRoom();
		searching = false;
		m.errorConnect = main.eErrorConnect.NoUser;
		mt.user2 = new mt.User();
		mt.user2.login = login2 = "bot";
		mt.user2.level = mt.user1.level;
		m.ai.enabled = true;
		mt.mode = gameModes.emodes.ai;
		m.AITWO();
		m.SetIco2();
		Start(m, mt.eplayer.player1);
	}

	void Update()
	{
		main m = mt.mscript;
		if (m == null)
			return;
		if (searching && mt.mode == gameModes.emodes.blitz && Time.time > findEnd)
			Bot(m);
		if (!connectOK)
			return;
		CheckKick();
		while (inbox.Count > 0 && connectOK && Apply(m, inbox[0]))
			inbox.RemoveAt(0);
		if (!connectOK)
			return;
		if (Time.time >= nextPing)
		{
			nextPing = Time.time + pingTime;
			SFSObject p = Packet("ping");
			p.PutFloat("time", Time.time);
			Send(p);
		}
		fox.timeLastSyncPack = Time.time - lastSync;
		fox.timeToTimeOut = Mathf.Max(0f, timeOut - fox.timeLastSyncPack);
		if (!m.endgame && fox.timeLastSyncPack >= timeOut)
			Lost(main.eErrorConnect.TimeOut);
		else if (m.endgame && Time.time > connectionTime)
		{
			connectOK = false;	// no rematch
			m.Invoke("Stoped", 0f);
		}
		foreach (SFSObject p in fox.packetsToSend)
			Transmit(p);
		fox.packetsToSend.Clear();
	}

	// false: it waits
	static bool Apply(main m, SFSObject p)
	{
		bool quiet = !m.goal && !mt.kick && !mt.motion && !Simulation.Instance.isPlay && m.teleportPositions.Count == 0;
		bool ready = quiet && m.startgame && mt.player == mt.eplayer.player2;
		switch (p.GetUtfString("cmd"))
		{
			case "kick":
				if (!ready)
					return false;
				replayKeys = Keys(p.GetSFSObject("keys"));
				m.Kick(new Dictionary<string, SerializableVector3>(), replayKeys);
				mt.motion = true;
				break;
			case "pos":
				if (!ready)
					return false;
				SetFormation(p);
				break;
			case "left":
				if (!quiet)
					return false;
				Lost(main.eErrorConnect.Leave);
				break;
			case "macro":
				string[] a = p.GetUtfString("m").Split(':');
				bool force = a[0] == "setEndTurnEvent" && a[1] == "force";
				if (force && !ready)
					return false;
				Macro(m, a, p, force);
				break;
		}
		return true;
	}

	static void Macro(main m, string[] a, SFSObject p, bool force)
	{
		bids b = mt.mode == gameModes.emodes.worlchampBids ? m.champbids : m.bids;
		chatsystem chat = chatsystem.Instance;
		switch (a[0])
		{
			case "setEndTurnEvent":
				List<id_stream.action> at = new List<id_stream.action>();
				ISFSObject o = p.GetSFSObject("at");
				foreach (string id in o.GetKeys())
				{
					float[] v = o.GetFloatArray(id);
					id_stream.action act = new id_stream.action();
					act.id = id;
					act.pos = new Vector3(-v[0], -v[1], 0f);
					at.Add(act);
				}
				m.ball.GetComponent<id_stream>().AddEndTurn(Time.time, force, at);
				break;
			case "revans":
				m.Revans();
				m.EndLevel.Revans();
				break;
			case "chat":
				if (chat.isOn)
					chat.ShowMessage(int.Parse(a[1]));
				break;
			case "chatIn":
				if (chat.isOn)
					chat.ShowMessage(Encoding.UTF8.GetString(CLZF2.Decompress(ConvertStringToByteData(a[1]))));
				break;
			case "debug":
				RemoteLogger.Enable();
				break;
			case "bidState":
				b.ClosePlayer2Bid();
				break;
			case "bidPosition":
				b.SetBidPlayer(2, int.Parse(a[1]));
				break;
			case "bidNoHints":
				b.NoHints();
				break;
		}
	}

	// the opponent has left or fallen silent: during bids there are none, in the match the local player wins
	static void Lost(main.eErrorConnect error)
	{
		main m = mt.mscript;
		m.errorConnect = error;
		connectOK = false;
		if (mt.mode == gameModes.emodes.blitzBids || mt.mode == gameModes.emodes.worlchampBids)
			(mt.mode == gameModes.emodes.worlchampBids ? m.champbids : m.bids).NoBids();
		if (m.isUserLeave || !m.startgame)
			m.Invoke("Stoped", 0f);
		else
			m.LeaveLostConnection();
	}

	// our kick has ended: its keys go to the opponent
	static void CheckKick()
	{
		Dictionary<string, List<Simulation.Key>> k = Simulation.Instance.keys;
		if (k == lastKeys || Simulation.Instance.isPlay)
			return;
		lastKeys = k;
		if (k == replayKeys || k == null)
			return;
		SFSObject keys = new SFSObject();
		foreach (var body in k)
		{
			float[] a = new float[body.Value.Count * 4];
			for (int i = 0; i < body.Value.Count; i++)
			{
				Simulation.Key key = body.Value[i];
				a[i * 4] = key.position.x;
				a[i * 4 + 1] = key.position.y;
				a[i * 4 + 2] = key.rotation.z;
				a[i * 4 + 3] = key.rotation.w;
			}
			keys.PutFloatArray(body.Key, a);
		}
		SFSObject p = Packet("kick");
		p.PutSFSObject("keys", keys);
		Send(p);
	}

	// the opponent's keys for our bodies, mirrored (a turn of 180° about the centre)
	static Dictionary<string, List<Simulation.Key>> Keys(ISFSObject o)
	{
		Dictionary<string, List<Simulation.Key>> keys = new Dictionary<string, List<Simulation.Key>>();
		foreach (string id in o.GetKeys())
		{
			id_stream g = Local(id);
			if (g == null)
				continue;
			float[] a = o.GetFloatArray(id);
			List<Simulation.Key> list = new List<Simulation.Key>();
			for (int i = 0; i + 3 < a.Length; i += 4)
			{
				Simulation.Key key = new Simulation.Key();
				key.position = new Vector3(-a[i], -a[i + 1], g.transform.localPosition.z);
				key.rotation = new SerializableQuaternion(0f, 0f, a[i + 3], -a[i + 2]);
				key.time = i / 4 * Simulation.Instance.step;
				list.Add(key);
			}
			keys[g.id] = list;
		}
		return keys;
	}

	static id_stream Local(string remoteId)
	{
		return mt.mscript.gos.Find(g => g.rid == remoteId);
	}

	// our formation: its number and our pieces' start positions
	static SFSObject Formation(SFSObject p)
	{
		p.PutInt("n", PlayerPrefs.GetInt(statics.STR.pos_selected));
		p.PutSFSObject("at", Positions(true));
		return p;
	}

	// the opponent's formation: a numbered one mirrored, a manual one from its positions
	static void SetFormation(SFSObject p)
	{
		int n = p.GetInt("n");
		ISFSObject at = p.GetSFSObject("at");
		foreach (string id in at.GetKeys())
		{
			id_stream g = Local(id);
			if (g == null)
				continue;
			if (n < 1000)
				g.GetComponent<manager_position>().SetReverPos(n);
			else
			{
				float[] v = at.GetFloatArray(id);
				g.transform.localPosition = new Vector3(-v[0], -v[1], g.transform.localPosition.z);
				g.pos = g.transform.localPosition;
			}
		}
	}

	// start: our pieces' start positions; else every body where it is
	static SFSObject Positions(bool start)
	{
		SFSObject o = new SFSObject();
		foreach (id_stream g in mt.mscript.gos)
		{
			fishka f = g.GetComponent<fishka>();
			if (start && (f == null || f.player != mt.eplayer.player1))
				continue;
			Vector3 v = start ? g.pos : g.transform.localPosition;
			o.PutFloatArray(g.id, new float[] { v.x, v.y });
		}
		return o;
	}

	static SFSObject Packet(string cmd)
	{
		SFSObject p = new SFSObject();
		p.PutUtfString("cmd", cmd);
		return p;
	}

	public static string ConvertByteDataToString(byte[] data)
	{
		return fox.ConvertByteDataToString(data);
	}

	public static byte[] ConvertStringToByteData(string data)
	{
		return fox.ConvertStringToByteData(data);
	}

	static void Clear()
	{
		connectOK = false;
		searching = rtm = false;
		user = null;
		nextPing = 0f;
		inbox.Clear();
		fox.packetsToSend.Clear();
		fox.timeLastSyncPack = 0f;
	}

	public void Stopet()
	{
		instance = false;
		Clear();
		// a round of the mini-championship lost
		if (mt.fmode == gameModes.emodes.champ && mt.scoreP2 >= mt.maxGoals)
		{
			mt.mscript.matc.Loser();
			mt.mscript.matc.Score();
		}
	}
}
