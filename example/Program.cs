// The host's part for a match, as Unity's player and the scene files would do it: on SceneManager.sceneLoaded it
// builds the scene with Engine.Spawn. The game starts at "logo", whose object holding fox logs in as a guest to the
// in-process game server and opens "main_menu"; the host then opens "GameModes", the match from the AI button of
// gameModes, plays player1's turns with drags at the puck (the AI plays player2) until the match ends, and prints
// the result.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

static class Program
{
	static gameModes aiButton;

	static int Main()
	{
		Engine.Reset();
		Prefs.SetInt("money", 1000);
		Prefs.SetBool("TutorialFromFirstGame", true);   // the tutorial was played (else the first game opens "tut1")
		mt.LoadUserStat();

		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name == "logo") Engine.Spawn<fox>("fox");   // the object that holds fox, kept across scenes
			if (scene.name == "GameModes") BuildGameModes();
			if (scene.name == "game") Match.Build();
		};
		SceneManager.LoadScene("logo");
		Engine.Run(0.2f);
		Console.WriteLine("logged in: " + mt.user1.name + " as " + mt.user1.login + " (" + mt.provider + "), online " + mt.online + ", scene " + SceneManager.GetActiveScene().name);
		if (!mt.online || SceneManager.GetActiveScene().name != "main_menu") return 1;
		SceneManager.LoadScene("GameModes");

		int coins0 = mt.money, exp0 = mt.total_exp;
		Engine.Tap(aiButton.button);
		Engine.Run(0.5f);
		if (SceneManager.GetActiveScene().name != "game") { Console.WriteLine("the match scene was not opened"); return 1; }
		Engine.Frame();
		Console.WriteLine("match opened: mode " + mt.mode + ", first to " + mt.maxGoals + ", stake " + mt.bid + ", coins " + coins0 + " -> " + mt.money);

		main m = mt.mscript;
		int turns = 0, lastP1 = 0, lastP2 = 0;
		float limit = Time.time + 900f;
		while (!m.endgame && Time.time < limit)
		{
			if (Match.Ready(mt.eplayer.player1))
			{
				Match.Shoot(mt.eplayer.player1, "vorota2");
				turns++;
			}
			else Engine.Frame();
			if (mt.scoreP1 != lastP1 || mt.scoreP2 != lastP2)
			{
				lastP1 = mt.scoreP1; lastP2 = mt.scoreP2;
				Console.WriteLine("  t=" + Time.time.ToString("0.0") + "s goal: " + m.score.text);
			}
		}
		Engine.Run(2f);

		Console.WriteLine("score " + mt.scoreP1 + ":" + mt.scoreP2 + " after " + turns + " shots of player1, " + Time.time.ToString("0") + " s");
		Console.WriteLine("winner: " + (mt.scoreP1 > mt.scoreP2 ? "player1 (" + mt.user1.name + ")" : "player2 (AI)") + ", end screen: " + m.EndLevel.text.text);
		Console.WriteLine("coins " + coins0 + " -> " + mt.money + ", XP " + exp0 + " -> " + mt.total_exp + " (level " + mt.user1.level + "), stars " + starBar.instance.starsCount
			+ ", wins " + mt.user1.wins + ", games " + mt.user1.countgames + ", goals " + mt.user1.goals);
		foreach (Exception e in Engine.Errors) Console.WriteLine("ERROR " + e);
		return m.endgame && Engine.Errors.Count == 0 ? 0 : 1;
	}

	// the game-mode menu: one AI button
	static void BuildGameModes()
	{
		aiButton = Match.ModeButton(gameModes.emodes.ai);
	}
}

// The match scene "game" and a player's shot.
public static class Match
{
	public const float PieceRadius = 0.55f, BallRadius = 0.4f;

	// A button of the game-mode menu for this mode (free to open offline, 100 coins stake, first to 3 goals) that opens "game".
	public static gameModes ModeButton(gameModes.emodes mode)
	{
		gameModes button = Engine.Spawn<gameModes>(mode.ToString());
		button.modes = mode;
		button.scene = "game";
		button.goals = 3;
		button.money = 100;
		button.isFree = true;
		button.inappofferprfab = null;
		return button;
	}

	// Builds what the scene holds. The rink's centre is (0, -0.5); player1 plays from the left (x < 0) at "vorota2"
	// on the right, player2 from the right at "vorota1" on the left.
	public static void Build()
	{
		Physics2D.gravity = Vector2.zero;
		GameObject rink = new GameObject("rink");
		rink.transform.position = new Vector3(0f, -0.5f, 0f);
		foreach (float s in new float[] { -1f, 1f })
		{
			Box(rink, "border", new Vector2(0f, 5.1f * s), new Vector2(20f, 1f), false);                // top, bottom
			Box(rink, "border", new Vector2(8.67f * s, 3.6f), new Vector2(1f, 4f), false);              // end walls beside the goal
			Box(rink, "border", new Vector2(8.67f * s, -3.6f), new Vector2(1f, 4f), false);
			Box(rink, "border", new Vector2(8.89f * s, 1.85f), new Vector2(1.45f, 0.5f), false);        // goal sides and back
			Box(rink, "border", new Vector2(8.89f * s, -1.85f), new Vector2(1.45f, 0.5f), false);
			Box(rink, "border", new Vector2(9.85f * s, 0f), new Vector2(0.5f, 4.2f), false);
			Box(rink, s < 0 ? "vorota1" : "vorota2", new Vector2(8.9f * s, 0f), new Vector2(1.4f, 3.2f), true);
		}

		MSD msd = Engine.Spawn<MSD>("MSD");
		GameInfoPanel info = Engine.Spawn<GameInfoPanel>("GameInfoPanel");
		info.gameObject.SetActive(false);
		Engine.Spawn<chatsystem>("chat");
		Engine.Spawn<Simulation>("Simulation");

		// prefabs the game instantiates, kept under an inactive holder
		GameObject prefabs = new GameObject("prefabs");
		prefabs.SetActive(false);
		GameObject star = new GameObject("star");
		star.tag = "star";
		star.AddComponent<CircleCollider2D>().isTrigger = true;
		star.AddComponent<SpriteRenderer>();
		star.transform.SetParent(prefabs.transform, false);
		GameObject flying = new GameObject("pickUpStar");
		flying.AddComponent<SpriteRenderer>();
		flying.AddComponent<curvePathSeek>();
		flying.transform.SetParent(prefabs.transform, false);

		starBar bar = Engine.Spawn<starBar>("starBar");
		bar.star = star;
		bar.pickUpStarPref = flying;
		bar.starsObj = new SpriteRenderer[] { Sr("star1"), Sr("star2"), Sr("star3") };
		foreach (SpriteRenderer s in bar.starsObj) s.color = Color.black;   // unlit until taken
		bar.p1 = new Vector3(-6f, -4f, 0f);
		bar.p2 = new Vector3(6f, -4f, 0f);
		bar.p3 = new Vector3(-6f, 3f, 0f);

		HintSystem hint = Engine.Spawn<HintSystem>("HintSystem");
		hint.layer = Physics2D.DefaultRaycastLayers;
		hint.objCircle = new GameObject("objCircle");                      // the circle drawn at the contact point
		hint.objCircle.transform.SetParent(hint.rootCircle.transform, false);
		KickButtons kb = Engine.Spawn<KickButtons>("KickButtons");
		kb.normal.gameObject.AddComponent<BoxCollider2D>();
		kb.back.gameObject.AddComponent<BoxCollider2D>();
		kb.normal.transform.SetParent(kb.content.transform, true);   // the buttons are on the panel KickButtons shows and hides
		kb.back.transform.SetParent(kb.content.transform, true);

		// the puck
		ball puck = Engine.Spawn<ball>("ball");
		GameObject b = puck.gameObject;
		b.tag = "ball";
		Body(b, rink, Vector2.zero, BallRadius, 0.5f, 1.2f);
		b.AddComponent<Velocity>();
		id_stream bs = b.AddComponent<id_stream>();
		bs.id = bs.rid = "ball";
		NoChildColliders(b);

		// the pieces, four a side; manager_position puts them in the chosen formation (tag = the piece's tag in positions.xml)
		List<fishka> pieces = new List<fishka>();
		foreach (mt.eplayer side in new mt.eplayer[] { mt.eplayer.player1, mt.eplayer.player2 })
		{
			for (int i = 0; i < 4; i++)
			{
				manager_skin skin = Engine.Spawn<manager_skin>(side + "_" + i);
				skin.psk2 = skin.skin2.gameObject.AddComponent<posrot>();   // the design's upper sprite (premium, pseudo, 3D) holds its posrot
				GameObject go = skin.gameObject;
				go.tag = "Player";
				go.SetActive(false);
				Body(go, rink, Vector2.zero, PieceRadius, 1f, 2f);
				fishka f = go.AddComponent<fishka>();
				f.player = side;
				f.arrow = Child(go, "arrow");
				f.arrow.SetActive(false);
				f.circle = Child(go, "circle");
				f.hintCircle = new Sprite();
				f.noramlCircle = new Sprite();
				f.gcs = new Gradient();
				id_stream ids = go.AddComponent<id_stream>();
				ids.id = side + "_" + i;
				ids.rid = (side == mt.eplayer.player1 ? mt.eplayer.player2 : mt.eplayer.player1) + "_" + i;   // its id on the opponent's side
				go.AddComponent<manager_position>().tag = (i + 1).ToString();
				go.SetActive(true);
				NoChildColliders(go);
				pieces.Add(f);
			}
		}

		// main with what it is wired to (the rest are the blank placeholders Spawn gives), the AI and the turn timeout on it
		main m = Engine.Spawn<main>("main");
		m.ball = b;
		m.b_pricel.AddComponent<Animator>();
		m.outOfHints.winINN.gameObject.SetActive(true);   // the out-of-hints window, itself hidden until main shows a copy
		m.outOfHints.freeHints.AddComponent<Animator>();
		m.outOfHints.shop.AddComponent<Animator>();
		m.EndLevel.starBar.stars = new SpriteRenderer[] { Sr("endstar1"), Sr("endstar2"), Sr("endstar3") };
		m.time1 = Countdown("time1");
		m.time2 = Countdown("time2");
		m.ai = m.gameObject.AddComponent<AI>();
		m.ai.enabled = false;
		m.gameObject.AddComponent<timer>();
		m.gameObject.AddComponent<streaming>();

		ControlManager cm = Engine.Spawn<ControlManager>("ControlManager");
		cm.players = pieces;
		cm.hintSystem = hint;
		cm.kickButtons = kb;
	}

	static void Box(GameObject rink, string tag, Vector2 local, Vector2 size, bool trigger)
	{
		GameObject g = new GameObject(tag);
		g.tag = tag;
		g.transform.SetParent(rink.transform, false);
		g.transform.localPosition = local;
		BoxCollider2D c = g.AddComponent<BoxCollider2D>();
		c.size = size;
		c.isTrigger = trigger;
	}

	static void Body(GameObject go, GameObject rink, Vector2 local, float radius, float mass, float drag)
	{
		go.transform.SetParent(rink.transform, false);
		go.transform.localPosition = local;
		Rigidbody2D r = go.AddComponent<Rigidbody2D>();
		r.mass = mass;
		r.drag = drag;
		r.gravityScale = 0f;
		go.AddComponent<CircleCollider2D>().radius = radius;
		go.AddComponent<Animator>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<SpriteRenderer>();
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	// a side's turn countdown, its text on a child that EnabTimer shows and hides
	static TimerInGame Countdown(string name)
	{
		TimerInGame t = new GameObject(name).AddComponent<TimerInGame>();
		t.text = new GameObject("text").AddComponent<TextMesh>();
		t.text.transform.SetParent(t.transform, false);
		t.text.gameObject.SetActive(false);
		return t;
	}

	static SpriteRenderer Sr(string name)
	{
		return new GameObject(name).AddComponent<SpriteRenderer>();
	}

	// the blank placeholders Spawn hangs on a body must not collide with it
	static void NoChildColliders(GameObject go)
	{
		foreach (Collider2D c in go.GetComponentsInChildren<Collider2D>(true))
			if (c.gameObject != go) c.enabled = false;
	}

	// it is this side's turn and nothing moves
	public static bool Ready(mt.eplayer side)
	{
		main m = mt.mscript;
		return mt.player == side && m.startgame && !m.endgame && !m.goal && !mt.kick && !mt.findVel && !mt.motion && m.teleportPositions.Count == 0;
	}

	// A drag on the side's piece best placed behind the puck, back from the puck, so that it shoots the puck at the goal.
	public static void Shoot(mt.eplayer side, string goalTag)
	{
		Vector2 b = mt.mscript.ball.transform.position;
		Vector2 goal = GameObject.FindWithTag(goalTag).transform.position;
		Vector2 aim = (goal - b).normalized;
		fishka best = null;
		Vector2 dir = Vector2.zero;
		float score = float.MaxValue;
		foreach (fishka f in mt.mscript.fos)
		{
			if (f.player != side) continue;
			Vector2 d = (b - aim * (PieceRadius + BallRadius)) - (Vector2)f.transform.position;
			float s = Vector2.Angle(d, aim) + d.magnitude * 5f;
			if (s < score) { score = s; best = f; dir = d.normalized; }
		}
		Vector2 p = best.transform.position;
		Vector2 press = new Vector2(Mathf.Clamp(p.x, -8.1f, 8.1f), Mathf.Clamp(p.y, -5.05f, 4.05f));   // ControlManager takes touches inside the rink only
		Engine.Drag(press, p - dir * 2f, 5);
	}
}
