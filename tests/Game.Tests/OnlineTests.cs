using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Online matches ("[online]"): the game, logged in to the server stand-in, plays Bob, a second SmartFox client driven
// from the test as a second game would be: he sends and answers streaming's packets, from his own end of the rink (his
// pieces are player1_*, his positions the mirror of ours through the rink's centre).
public class OnlineTests
{
	static GameServer Server => GameServer.Instance;
	static gameModes button;
	static Opponent bob;

	public class Opponent : MonoBehaviour
	{
		public SmartFox c;
		public List<SFSObject> got = new List<SFSObject>();
		public bool silent;

		void Update()
		{
			// While silent, Bob's client handles no events, so pings go unanswered and the timeout
			// case can be reached.
			if (!silent) c.ProcessEvents();
		}

		/// <summary>
		/// Every message between the two games is a "roomMsg" extension request built from
		/// key/value pairs.
		/// </summary>
		public void Send(params object[] kv) => c.Send(new ExtensionRequest("roomMsg", GameServer.Obj(kv)));
		public void Macro(string m) => Send("cmd", "macro", "m", m);
		public void Find(gameModes.emodes mode, int bid, int score = 0) => c.Send(new ExtensionRequest("findMatch", GameServer.Obj("mode", mode.ToString(), "bid", bid, "score", score)));
		public List<string> Macros => got.Where(p => p.GetUtfString("cmd") == "macro").Select(p => p.GetUtfString("m")).ToList();
		public SFSObject Last(string cmd) => got.Last(p => p.GetUtfString("cmd") == cmd);

		// his turn: the bodies (his ids) go in a straight line to where he sends them, then the end of his turn (none after a goal)
		public void Turn(bool end, params (string id, Vector2 to)[] moves)
		{
			SFSObject keys = new SFSObject(), at = At(moves);
			foreach (id_stream g in mt.mscript.gos)
			{
				// 84 = 21 keyframes of four floats each (x, y, a zero, then 1), placed at i / 20
				// from 0 to 1 along the line.
				float[] k = new float[84], to = at.GetFloatArray(g.rid);
				for (int i = 0; i < 21; i++)
				{
					// Each body starts from its present place mirrored into Bob's frame, so our
					// (2, -2) is his (-2, 2). Bodies that are not moved get a track that stays in
					// place.
					Vector2 p = Vector2.Lerp(-(Vector2)g.transform.localPosition, new Vector2(to[0], to[1]), i / 20f);
					k[i * 4] = p.x; k[i * 4 + 1] = p.y; k[i * 4 + 3] = 1f;
				}
				keys.PutFloatArray(g.rid, k);
			}
			Send("cmd", "kick", "keys", keys);
			// The end of his turn carries every body's end position, in his frame.
			if (end) Send("cmd", "macro", "m", "setEndTurnEvent:", "at", at);
		}

		// where the bodies are (his ids, his frame) after the moves
		public SFSObject At(params (string id, Vector2 to)[] moves)
		{
			SFSObject at = new SFSObject();
			foreach (id_stream g in mt.mscript.gos)
			{
				Vector2 to = -(Vector2)g.transform.localPosition;
				foreach (var m in moves) if (m.id == g.rid) to = m.to;
				at.PutFloatArray(g.rid, new[] { to.x, to.y });
			}
			return at;
		}
	}

	// Bob logged in: he answers pings and, when paired, sends his profile (level 3, easy skin 2, formation 1)
	static Opponent Bob()
	{
		Opponent o = new GameObject("bob").AddComponent<Opponent>();
		// Kept across scene loads, from GameModes into the match scene.
		Object.DontDestroyOnLoad(o.gameObject);
		o.c = ServerTests.Other("bob");
		o.c.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
		{
			SFSObject p = (SFSObject)e.Params["params"];
			string cmd = (string)e.Params["cmd"];
			if (cmd == "matchFound")
			{
				SFSObject at = new SFSObject();
				// His four pieces, player1_0 to player1_3, all start at the origin.
				for (int i = 0; i < 4; i++) at.PutFloatArray("player1_" + i, new float[2]);
				SFSObject u = GameServer.Obj("cmd", "user", "name", "Bob", "level", 3, "skin", "easy", "num", 2, "base", 0, "pattern", "", "n", 1, "at", at);
				u.PutIntArray("card", new[] { 0, 0, 0 });
				o.c.Send(new ExtensionRequest("roomMsg", u));
			}
			// Only room messages are recorded in got.
			if (cmd != "roomMsg") return;
			o.got.Add(p);
			if (p.GetUtfString("cmd") != "ping") return;
			SFSObject pong = GameServer.Obj("cmd", "pong");
			// The ping's own time is echoed back unchanged.
			pong.PutFloat("time", p.GetFloat("time"));
			o.c.Send(new ExtensionRequest("roomMsg", pong));
		});
		return o;
	}

	// Logged in with 5000 coins, the game opens a match from the mode's button (online, stake 100 coins or 50 championship
	// points, first to `goals`);
	// Bob asked for the same before (he moves first), after, or (null) not at all.
	static main Play(gameModes.emodes mode, bool? bobFirst = true, int goals = 1)
	{
		ServerTests.Fresh();
		Prefs.SetInt("money", 5000);
		Prefs.SetInt("fwins", 4);
		mt.LoadUserStat();
		mt.isFirstLaunch = false;
		mt.scoreP1 = mt.scoreP2 = 0;
		SceneManager.sceneLoaded += (s, m) =>
		{
			if (s.name == "GameModes")
			{
				button = Match.ModeButton(mode);
				button.isOnline = true;
				button.goals = goals;
				button.score = 50;
			}
			if (s.name == "game") Scene();
		};
		ServerTests.Logo();
		fox.StartChamp(1, "Russia");   // a member of the day's championship with 1000 points
		bob = Bob();
		// Whoever searches first waits and then moves first in the match. With bobFirst null, Bob
		// never searches.
		if (bobFirst == true) bob.Find(mode, 100, 50);
		SceneManager.LoadScene("GameModes");
		// button is set by the sceneLoaded handler when GameModes loads, and this tap depends on
		// that having run.
		Engine.Tap(button.button);
		Engine.Run(0.5f);
		if (bobFirst == false) bob.Find(mode, 100, 50);
		Engine.Run(0.2f);
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		return mt.mscript;
	}

	// the match scene with the views these jobs show
	static void Scene()
	{
		Match.Build();
		main m = mt.mscript = Object.FindObjectOfType<main>();
		m.lobb.gameObject.AddComponent<Animator>();
		m.EndLevel.button.AddComponent<Animator>();
		m.EndLevel.but_addFriend.AddComponent<Animator>();
		chatsystem chat = chatsystem.Instance;
		// The chat button and each phrase get their own position and collider, so a tap can reach
		// each one separately.
		chat.transform.position = new Vector3(30f, 30f, 0f);
		chat.gameObject.AddComponent<BoxCollider2D>();
		chat.mess = new[] { "play", "rematch" };   // two phrases
		chat.bchat = new[] { new GameObject("phrase0", typeof(BoxCollider2D)), new GameObject("phrase1", typeof(BoxCollider2D)) };
		chat.bchat[0].transform.position = new Vector3(30f, 32f, 0f);
		chat.bchat[1].transform.position = new Vector3(30f, 34f, 0f);
		chat.bchattext = new[] { new GameObject().AddComponent<TextMesh>(), new GameObject().AddComponent<TextMesh>() };
		foreach (bids b in new[] { m.bids, m.champbids })
		{
			for (int i = 0; i < 6; i++)
			{
				b.lines.Add(new GameObject("line" + i, typeof(SpriteRenderer)));
				b.lines[i].transform.position = new Vector3(0f, 30f + i, 0f);
				b.texts.Add(new GameObject("bid" + i, typeof(TextMesh)));
			}
			b.addButton.AddComponent<Animator>();
			b.playButton.AddComponent<Animator>();
		}
		foreach (SpriteRenderer f in new[] { m.matc.focus1, m.matc.focus2, m.matc.focus3 }) f.gameObject.AddComponent<Animator>();
		m.matc.playBtn.AddComponent<Animator>();
		card_champ[] cards = { m.matc.card14 = Engine.Spawn<card_champ>("card14"), m.matc.card12 = Engine.Spawn<card_champ>("card12"), m.matc.card11 = Engine.Spawn<card_champ>("card11") };
		// Both win marks start hidden, so the tests can see which one a round shows.
		foreach (card_champ card in cards)
		{
			card.win1.SetActive(false);
			card.win2.SetActive(false);
		}
	}

	static bool Until(Func<bool> done, float seconds)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end) Engine.Frame();
		// Checked once more after the loop, so a condition met on the last frame still counts.
		return done();
	}

	static id_stream Body(string id) => mt.mscript.gos.First(g => g.id == id);
	static Vector2 Local(id_stream g) => g.transform.localPosition;
	/// <summary>
	/// The board is at rest: no kick, motion or goal under way, no simulation running, and no
	/// teleports pending. Turns are taken only then.
	/// </summary>
	static bool Quiet() => !mt.kick && !mt.motion && !mt.mscript.goal && !Simulation.Instance.isPlay && mt.mscript.teleportPositions.Count == 0;

	// we shoot at Bob's goal, his turns pass, until our goal ends the match
	static void PlayToOurGoal()
	{
		float end = Time.time + 60f;
		while (!mt.mscript.endgame && Time.time < end)
		{
			if (mt.player == mt.eplayer.player1 && Quiet()) Match.Shoot(mt.eplayer.player1, "vorota2");
			if (mt.player == mt.eplayer.player2 && Quiet()) bob.Turn(true);
			// First wait up to 1 s for the turn to start moving, then up to 20 s for it to settle.
			// Without the first wait, a board still at rest just after the shot would pass as
			// settled.
			Until(() => !Quiet() || mt.mscript.endgame, 1f);
			Until(() => Quiet() || mt.mscript.endgame, 20f);
		}
	}

	[Fact]
	public void QuickMatchAgainstAnotherPlayerTurnsBothWaysAndPaysTheWinner()
	{
		main m = Play(gameModes.emodes.blitz);

		// found: the lobby shows Bob, the stake is taken, Bob (who waited) moves first; he has our profile
		Assert.Equal("Bob", m.lobb.userName2.text);
		Assert.Equal("3", m.lobb.userLevel2.text);
		Assert.Same(MSD.Instance.Easy[2], m.lobb.fskin2.sprite);
		// 5000 minus the 100 stake.
		Assert.Equal(4900, mt.money);
		Assert.Equal(mt.eplayer.player2, mt.player);
		Assert.Equal("Player", bob.Last("user").GetUtfString("name"));
		Assert.Equal(4, bob.Last("user").GetInt("fwins"));

		// his turn: his piece forward and the puck before our goal... his end positions are ours, mirrored
		bob.Turn(true, ("player1_0", new Vector2(-2f, 2f)), ("ball", new Vector2(-6f, 0.5f)));
		Assert.True(Until(() => mt.player == mt.eplayer.player1 && Quiet(), 5f));
		// His (-2, 2) and (-6, 0.5) arrive mirrored through the centre.
		Assert.Equal(new Vector2(2f, -2f), Local(Body("player2_0")));
		Assert.Equal(new Vector2(6f, -0.5f), Local(Body("ball")));

		// ours at his goal, his turns pass, until a goal ends the match
		Engine.Run(3f);
		PlayToOurGoal();
		Assert.Equal(1, mt.scoreP1);
		// 4900 + 200 = 5100 after the win.
		Assert.Equal(5100, mt.money);
		Assert.Equal(loc.get("winner"), m.EndLevel.text.text);
		Assert.Equal("bob", Server.Find(mt.user1.login).Games.Last().GetUtfString("login2"));
		// Bob got our kick (in our frame): the puck ends in his goal
		float[] puck = bob.Last("kick").GetSFSObject("keys").GetFloatArray("ball");
		// Kick keys are four floats each, so Length - 4 is the last key's x. Negating it puts it
		// in Bob's frame.
		Assert.True(-puck[puck.Length - 4] < -8.2f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NobodyFoundForAQuickMatchTheAiPlays()
	{
		main m = Play(gameModes.emodes.blitz, bobFirst: null);
		// After 19 s nobody has been found yet. By 21 s the search has given up and the AI plays,
		// while fmode keeps blitz and the stake stays taken.
		Engine.Run(19f);
		Assert.False(m.startgame);
		Engine.Run(2f);
		Assert.Equal(main.eErrorConnect.NoUser, m.errorConnect);
		Assert.True(m.ai.enabled && m.startgame);
		Assert.Equal(gameModes.emodes.ai, mt.mode);
		Assert.Equal(gameModes.emodes.blitz, mt.fmode);
		Assert.Equal(mt.eplayer.player1, mt.player);
		Assert.Equal(4900, mt.money);
		bob.Find(gameModes.emodes.blitz, 100, 50);   // too late: he waits
		Engine.Run(0.5f);
		Assert.Equal(gameModes.emodes.ai, mt.mode);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BidsAreExchangedAndClosedOrEndWhenTheOpponentLeaves()
	{
		main m = Play(gameModes.emodes.blitzBids, bobFirst: false);
		Engine.Run(2.5f);
		bids b = m.bids;
		Assert.True(b.gameObject.activeSelf);
		Assert.False(m.startgame);

		// we raise to 1 000 and play without hints, Bob to 5 000 without hints too: the lower stake, 4 goals
		Engine.Tap(b.addButton);
		Engine.Tap(b.buttonNoHints);
		bob.Macro("bidPosition:2:");
		bob.Macro("bidNoHints:true:");
		Engine.Run(0.2f);
		Assert.Equal("5 000", b.player2BidText.text);
		Assert.True(b.noHint2.activeSelf);
		Assert.Equal("1 000", b.coins.text);
		Assert.Equal("4", b.goals.text);

		// both close: five seconds later the match starts for that stake, we move first (we waited), no hint button
		Engine.Tap(b.playButton);
		bob.Macro("bidState:close:");
		Engine.Run(0.2f);
		Assert.Equal("Готов", b.player2BidText.text);
		Engine.Run(5.5f);
		Assert.Equal(new[] { "bidPosition:1:", "bidNoHints:true:", "bidState:close:", "bidPosition:1:" }, bob.Macros);
		Assert.False(b.gameObject.activeSelf);
		Assert.True(m.startgame);
		Assert.Equal(gameModes.emodes.blitz, mt.mode);
		Assert.Equal(mt.eplayer.player1, mt.player);
		Assert.Equal(4000, mt.money);
		Assert.Equal(4, mt.maxGoals);
		Assert.False(m.b_pricel.activeSelf);

		// another time Bob leaves while bidding: no bids
		m = Play(gameModes.emodes.blitzBids);
		Engine.Run(2.5f);
		bob.c.Send(new LeaveRoomRequest());
		Engine.Run(0.2f);
		Assert.Equal(loc.get("connectionuserlostText"), m.bids.noBidsText.text);
		Assert.False(m.bids.addButton.activeSelf || m.startgame);
		// Bob left before both closed, so no stake was taken.
		Assert.Equal(5000, mt.money);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MiniChampionshipRoundsWonWhenTheOpponentLeavesTheFinalLostSendsToTheMenu()
	{
		main m = Play(gameModes.emodes.champ, bobFirst: false);
		match c = m.matc;
		Assert.True(c.gameObject.activeSelf);
		Engine.Tap(c.playBtn);
		Engine.Tap(c.playBtn);                          // a second tap before the game opens: one stake, one round
		Engine.Run(0.5f);
		Assert.Equal(4900, mt.money);
		Assert.Equal(0, c.game);
		Assert.Equal(loc.get("wait"), c.card14.score.text);
		Assert.Equal(Color.white, c.card14.score.color);   // the round's score keeps its colour
		Assert.Equal(mt.eplayer.player2, mt.player);   // Bob (waiting) found, he moves first

		// Bob gives up the quarter and the semi-final: each round won, the next one found
		for (int round = 0; round < 2; round++)
		{
			bob.c.Send(new LeaveRoomRequest());
			Engine.Run(0.5f);
			Assert.Equal(loc.get("connectionuserlostText"), m.EndLevel.text.text);
			bob.Find(gameModes.emodes.champ, 100, 50);
			Engine.Run(5f);
			Assert.Equal(round + 1, c.game);
			card_champ card = new[] { c.card14, c.card12 }[round];
			Assert.True(card.win1.activeSelf && !card.win2.activeSelf);
			Assert.Equal("0:0", card.score.text);
			Assert.Equal(Color.white, new[] { c.card12, c.card11 }[round].score.color);
			Assert.Equal(mt.eplayer.player2, mt.player);
		}

		// the final: Bob passes, we push a piece aside, Bob scores
		Engine.Run(3f);
		bob.Turn(true);
		Assert.True(Until(() => mt.player == mt.eplayer.player1 && Quiet(), 5f));
		Vector2 p = Body("player1_0").transform.position;
		Engine.Drag(p, p + new Vector2(0f, 0.6f));
		Assert.True(Until(() => mt.player == mt.eplayer.player2 && Quiet(), 10f));
		// His (9, 0) arrives as (-9, 0) on our side. There is no end of turn because his kick
		// scores.
		bob.Turn(false, ("ball", new Vector2(9f, 0f)));
		Assert.True(Until(() => m.endgame, 10f));
		Assert.True(c.card11.win2.activeSelf);
		Assert.Equal("0:1", c.card11.score.text);
		Assert.Equal(loc.get("loser"), m.EndLevel.text.text);
		Engine.Run(5.5f);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		// The final is lost, so the 100 stake stays taken.
		Assert.Equal(4900, mt.money);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChampionshipMatchStakesPointsWonOrGivenBackWhenTheOpponentLeaves()
	{
		main m = Play(gameModes.emodes.worlchamp, bobFirst: false);
		// 1000 points minus the 50 staked.
		Assert.Equal(950, Server.Find(mt.user1.login).Member.Score);
		Assert.Equal("50", m.moneyScoreText.text);
		Engine.Run(3f);
		PlayToOurGoal();
		Assert.Equal(1, mt.scoreP1);
		Engine.Run(0.2f);
		// 950 + 100 after the win.
		Assert.Equal(1050, Server.Find(mt.user1.login).Member.Score);
		Assert.Equal(1050, mt.score);

		// with bids: 50 points staked when both close; Bob leaves: they come back
		m = Play(gameModes.emodes.worlchampBids, bobFirst: false);
		Engine.Run(2.5f);
		Assert.True(m.champbids.gameObject.activeSelf);
		Engine.Tap(m.champbids.playButton);
		bob.Macro("bidState:close:");
		Engine.Run(5.5f);
		Assert.Equal(gameModes.emodes.worlchamp, mt.mode);
		// The 50 points are staked once both sides close.
		Assert.Equal(950, Server.Find(mt.user1.login).Member.Score);
		bob.c.Send(new LeaveRoomRequest());
		Engine.Run(0.5f);
		Assert.Equal(loc.get("connectionuserlostText"), m.EndLevel.text.text);
		// The staked 50 come back when Bob leaves.
		Assert.Equal(1000, Server.Find(mt.user1.login).Member.Score);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FormationChangedInTheMatchMovesThePiecesOnBothSides()
	{
		main m = Play(gameModes.emodes.blitz, bobFirst: false);
		List<manager_position> ours = m.fos.Where(f => f.player == mt.eplayer.player1).Select(f => f.GetComponent<manager_position>()).ToList();
		poshop card = Engine.Spawn<poshop>("pos_3");
		card.pos_num = 3;
		card.isFree = card.isGameCard = true;
		card.mpos = ours.ToArray();
		card.pgbtn = m.positionBtn;
		card.button.AddComponent<Animator>();
		card.button.AddComponent<SpriteRenderer>();
		Engine.Run(0.2f);

		// ours, on our turn: Bob gets its number and our pieces' places
		Engine.Tap(card.button);
		Engine.Run(0.2f);
		SFSObject sent = bob.Last("pos");
		Assert.Equal(3, sent.GetInt("n"));
		foreach (manager_position mp in ours)
		{
			// Each of our pieces lands at twice its formation-3 entry, and Bob gets the same x
			// that we show.
			Assert.Equal((Vector2)(mp.pos[3] * 2f), Local(mp.GetComponent<id_stream>()));
			Assert.Equal(Local(mp.GetComponent<id_stream>()).x, sent.GetSFSObject("at").GetFloatArray(mp.GetComponent<id_stream>().id)[0]);
		}

		// our turn runs out (Bob is told), his: his formation 5 moves his pieces here
		Engine.Run(16f);
		Assert.Contains("setEndTurnEvent:force:", bob.Macros);
		Assert.Equal(mt.eplayer.player2, mt.player);
		SFSObject at = new SFSObject();
		for (int i = 0; i < 4; i++) at.PutFloatArray("player1_" + i, new float[2]);
		bob.Send("cmd", "pos", "n", 5, "at", at);
		Engine.Run(0.2f);
		foreach (fishka f in m.fos.Where(f => f.player == mt.eplayer.player2))
			Assert.Equal((Vector2)(f.GetComponent<manager_position>().pos[5] * -2f), Local(f.GetComponent<id_stream>()));

		// his turn runs out: ours
		bob.Send("cmd", "macro", "m", "setEndTurnEvent:force:", "at", bob.At());
		Engine.Run(0.2f);
		Assert.Equal(mt.eplayer.player1, mt.player);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Chat texts travel as UTF-8, compressed with CLZF2, then Base64. Base64 has no ':', so
	/// splitting the macro on ':' yields the payload.
	/// </summary>
	static string Packed(string text) => Convert.ToBase64String(CLZF2.Compress(Encoding.UTF8.GetBytes(text)));

	[Fact]
	public void ChatPhrasesAndTextsReachTheOtherSideNotWhenOffAndDbgLogsToTheServer()
	{
		Play(gameModes.emodes.blitz);
		chatsystem chat = chatsystem.Instance;
		Engine.Run(3f);

		// a phrase and a typed text each way
		Engine.Tap(chat.gameObject);
		Engine.Tap(chat.bchat[1]);
		Assert.Equal(loc.get("rematch"), chat.MesT1.text);
		chat.input.text = "Good game";
		chat.SendChatMessage();
		bob.Macro("chat:0:");
		Engine.Run(0.2f);
		Assert.Equal(loc.get("play"), chat.MesT2.text);
		bob.Macro("chatIn:" + Packed("Nice shot") + ":");
		Engine.Run(0.2f);
		Assert.Equal("Nice shot", chat.MesT2.text);
		// A phrase is sent by its index, and "rematch" is 1.
		Assert.Equal("chat:1:", bob.Macros[0]);
		Assert.Equal("Good game", Encoding.UTF8.GetString(CLZF2.Decompress(Convert.FromBase64String(bob.Macros[1].Split(':')[1]))));

		// chat off: his are not shown
		Engine.Tap(chat.gameObject);
		Engine.Tap(chat.btnOnOff);
		Assert.False(chat.isOn);
		bob.Macro("chat:1:");
		Engine.Run(0.2f);
		Assert.Equal("Nice shot", chat.MesT2.text);

		// "dbg": Bob is told, and from now on what the game logs goes to the server (here: the end of Bob's turn)
		chat.input.text = "dbg";
		chat.SendChatMessage();
		bob.Turn(true);
		Engine.Run(0.5f);
		Assert.Equal("debug:1:", bob.Macros.Last());
		Assert.Contains(Server.Logs[mt.user1.login], l => l.StartsWith("Конец хода"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AfterTheMatchLikeAddFriendAndARematchAskedByBothStartsANewGame()
	{
		main m = Play(gameModes.emodes.blitz, bobFirst: false);
		Engine.Run(3f);
		PlayToOurGoal();
		Engine.Run(0.5f);
		endlevel end = m.EndLevel;
		Assert.True(end.gameObject.activeSelf && end.button.activeSelf);

		Engine.Tap(end.btnAddLike);
		Assert.False(end.btnAddLike.activeSelf);
		Assert.True(Until(() => Server.Find("bob").Likes == 1, 1f));
		Engine.Tap(end.but_addFriend);
		Assert.Equal("bob", PlayerPrefs.GetString("friendsList"));
		Assert.Equal("Bob", PlayerPrefs.GetString("friendname-bob"));

		// Bob asks, we accept: a new game for the same stake
		bob.Macro("revans:1:");
		Engine.Run(0.2f);
		Assert.Equal(loc.get("accept"), end.button_text.text);
		// 5100 before the rematch; accepting takes the 100 stake again.
		Assert.Equal(5100, mt.money);
		Engine.Tap(end.button);
		Assert.Equal("revans:1:", bob.Macros.Last());
		Assert.False(end.gameObject.activeSelf || m.endgame);
		Assert.Equal(0, mt.scoreP1);
		Assert.Equal(5000, mt.money);
		Assert.Equal(mt.eplayer.player2, mt.player);   // who lost the last goal kicks off
		bob.Turn(true);
		Assert.True(Until(() => mt.player == mt.eplayer.player1 && Quiet(), 5f));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheOpponentLeavingOrFallingSilentLosesTheMatch()
	{
		main m = Play(gameModes.emodes.blitz);
		bob.c.Send(new LeaveRoomRequest());
		Engine.Run(0.5f);
		Assert.Equal(main.eErrorConnect.Leave, m.errorConnect);
		Assert.Equal(loc.get("connectionuserlostText"), m.EndLevel.text.text);
		Assert.Equal(1, mt.user1.wins);
		Assert.Equal(5000, mt.money);   // the stake back

		// silent: the ping shown while he answers; after 10 s we wait for him, after 30 s he has lost
		m = Play(gameModes.emodes.blitz);
		Engine.Run(2f);
		Assert.True(fox.timeToTimeOut > 28f);
		// Two seconds in, the text shows the ping in ms and the timeout left, just under 30 s.
		Assert.Matches(@"^\d+ ms\n\[0\] -> \d+\nTimeOut: 29\.\d+ sec$", m.pingText2Player.text);
		bob.silent = true;
		Engine.Run(11f);
		Assert.True(m.leaveGameLostConnection.activeSelf);
		Assert.Equal("Ждем оппонента", m.leaveGameLostConnectionText.text);
		Assert.False(m.endgame);
		Engine.Run(20f);
		Assert.Equal(main.eErrorConnect.TimeOut, m.errorConnect);
		Assert.True(m.endgame);
		Assert.Equal(loc.get("connectionuserlostText"), m.EndLevel.text.text);
		Assert.Empty(Engine.Errors);
	}
}
