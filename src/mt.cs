/*
 * Holds the process-wide state that the other scripts read and write directly: the match in
 * progress, both players' profiles, the economy and the championship counters. The static
 * constructor loads the saved values on first use of mt. Each Add/Remove helper goes through Save,
 * which changes the field and writes it back under its key at once. Coin and XP changes also raise
 * events for listeners. LevelOf defines the level curve that Get_next_exp, AddExp and the
 * leaderboards all share. Angle2 and Angle2Vector convert between directions and degrees in the
 * conventions used for aiming.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Global game state: the running match, the local player's profile, economy and statistics.
// Persistent values are saved with Prefs (synced to the server) and loaded by LoadUserStat.
public static class mt
{
	/// <summary>
	/// Empty and user1 are aliases, so they compare equal to none and player1.
	/// </summary>
	public enum eplayer
	{
		none,
		player1,
		player2,
		Empty = none,
		user1 = player1
	}

	// which statistics counter a game feeds; the names are also the save keys
	public enum eTypeGameFromStats
	{
		none,
		countchamp2,
		countchamp3,
		countchamp4,
		countchamp1day,
		countchamp7day
	}

	// a player's profile: user1 is the local player, user2 the opponent
	public class User
	{
		public string name = string.Empty;
		public string login = string.Empty;
		public int level;
		public int wins, fwins, countgames, goals;
		public Sprite ico;
		public int force, accuracy, time;
		public string typeskin = string.Empty;
		public int numskin;

		public void SetParamCard(int force, int accuracy, int time)
		{
			this.force = force;
			this.accuracy = accuracy;
			this.time = time;
		}
	}

	// the match
	public static gameModes.emodes mode, fmode;
	public static eplayer player, revPlayer;
	public static bool kick, motion, findVel, endTurn, AI;
	public static int countkick;
	public static int scoreP1, scoreP2, sP1, sP2;
	public static string sName { get { return user2.name; } } // the opponent's name, for the Facebook post
	public static int maxGoals;
	public static int bid, bidScore, bidXP;
	public static bool noFind, isHint, NoHints;
	public static int Layerlevel, debug_variant;
	public static eTypeGameFromStats typeGameFromStats;
	public static int champIDOpen;
	public static main mscript;
	public static prepare pre;
	public static tutorial tutr;
	public static fox fox;
	public static string pos = string.Empty;
	public static List<string> sreturn = new List<string>();
	public static bool cliclLock;

	// the player
	public static User user1 = new User();
	public static User user2 = new User();
	public static int money, gems, numHints; // numHints >= 10000: unlimited
	public static int score, like;
	public static int total_exp, current_exp, level_exp;
	public static int totalExpFromEndLevel, currentExpFromEndLevel, levelExpExpFromEndLevel, nextExpFromEndLevel;
	public static int countchamp2, countchamp3, countchamp4, countchamp1day, countchamp7day;
	public static int winchamp2, winchamp3, winchamp4;
	public static bool isFirstLaunch, online, isFacebook, old_version, isVip;
	public static bool innapEnable = true;
	public static string provider = string.Empty;
	public static bool sound = true, music = true;

	public static event Action<bool, bool, int> onChangeCoins;
	public static event Action<int, int, int, int> onAddExp;
	public static event Action<int, int, int> onLevelUp;

	/// <summary>
	/// This runs once, the first time any member of mt is touched, so the saved stats are loaded
	/// before anything reads them. isFirstLaunch is true when the stored "firstgame" value is 0.
	/// </summary>
	static mt()
	{
		isFirstLaunch = Prefs.GetInt("firstgame") == 0;
		LoadUserStat();
		LoadSoundSetting();
	}

	public static void LoadUserStat()
	{
		money = Prefs.GetInt("money");
		gems = Prefs.GetInt("gems");
		numHints = Prefs.GetInt("hints");
		total_exp = Prefs.GetInt("exp");
		level_exp = LevelOf(total_exp, out current_exp);
		user1.level = level_exp;
		user1.wins = Prefs.GetInt("wins");
		user1.fwins = Prefs.GetInt("fwins");
		user1.countgames = Prefs.GetInt("countgames");
		user1.goals = Prefs.GetInt("goals");
		countchamp2 = Prefs.GetInt("countchamp2");
		countchamp3 = Prefs.GetInt("countchamp3");
		countchamp4 = Prefs.GetInt("countchamp4");
		countchamp1day = Prefs.GetInt("countchamp1day");
		countchamp7day = Prefs.GetInt("countchamp7day");
		winchamp2 = Prefs.GetInt("winchamp2");
		winchamp3 = Prefs.GetInt("winchamp3");
		winchamp4 = Prefs.GetInt("winchamp4");

		// A saved name wins. Otherwise a name already set in memory is kept, and "Player" is used
		// only when both are empty.
		if (Prefs.GetString("name") != string.Empty)
			user1.name = Prefs.GetString("name");
		else if (user1.name == string.Empty)
			user1.name = "Player";
		user1.typeskin = PlayerPrefs.GetString(statics.STR.type_skin);
		user1.numskin = PlayerPrefs.GetInt(statics.STR.num_skin);

		// the card's force/accuracy/time, +5 each while the "AddFree5Points" bonus runs (as manager_skin sets them)
		int bonus = Timer.Instance.GetTimer("AddFree5Points") != null && !Timer.Instance.GetTimer("AddFree5Points").isEnded ? 5 : 0;
		user1.SetParamCard(Prefs.GetInt("ForceCard") + bonus, Prefs.GetInt("AccuracyCard") + bonus, Prefs.GetInt("TimeCard") + bonus);
	}

	public static void LoadSoundSetting()
	{
		sound = !Prefs.GetBool("soundOff");
		music = !Prefs.GetBool("musicOff");
	}

	public static void SaveSoundSetting()
	{
		Prefs.SetBool("soundOff", !sound, true);
		Prefs.SetBool("musicOff", !music, true);
	}

	/// <summary>
	/// This adds first and then stores the new total, so a negative add works as a removal.
	/// </summary>
	static void Save(string key, ref int value, int add)
	{
		value += add;
		Prefs.SetInt(key, value);
	}

	public static void AddMoney(int coins)
	{
		Save("money", ref money, coins);
		// The arguments are (added, removed, amount); RemoveMoney passes (false, true, amount).
		onChangeCoins?.Invoke(true, false, coins);
	}
	public static void RemoveMoney(int coins)
	{
		Save("money", ref money, -coins);
		onChangeCoins?.Invoke(false, true, coins);
	}

	public static void AddGems(int count) { Save("gems", ref gems, count); }
	public static void RemoveGems(int count) { Save("gems", ref gems, -count); }

	public static void AddHints(int count) { Save("hints", ref numHints, count); }
	public static void RemoveHints(int count)
	{
		// Counts of 10000 or more are unlimited and never go down. Otherwise the count cannot drop
		// below zero: with 3 hints, removing 5 takes off 3 and leaves 0.
		if (numHints < 10000)
			Save("hints", ref numHints, -Mathf.Min(count, numHints));
	}

	public static void AddWins() { Save("wins", ref user1.wins, 1); }
	public static void AddFWins() { Save("fwins", ref user1.fwins, 1); }
	public static void AddCountGames() { Save("countgames", ref user1.countgames, 1); }
	public static void AddGoals() { Save("goals", ref user1.goals, 1); }

	public static void AddCountChamp2() { Save("countchamp2", ref countchamp2, 1); }
	public static void AddCountChamp3() { Save("countchamp3", ref countchamp3, 1); }
	public static void AddCountChamp4() { Save("countchamp4", ref countchamp4, 1); }
	public static void AddCountChamp1Day() { Save("countchamp1day", ref countchamp1day, 1); }
	public static void AddCountChamp7Day() { Save("countchamp7day", ref countchamp7day, 1); }
	public static void AddWinChamp2() { Save("winchamp2", ref winchamp2, 1); }
	public static void AddWinChamp3() { Save("winchamp3", ref winchamp3, 1); }
	public static void AddWinChamp4() { Save("winchamp4", ref winchamp4, 1); }

	// levels start at 0; level n takes 100*(n+1) XP to reach level n+1
	public static int LevelOf(int totalExp, out int inLevel)
	{
		// The loop peels off each level's cost in turn. For example, 250 XP: level 0 costs 100,
		// leaving 150 at level 1; level 1 costs 200 and 150 < 200, so it returns level 1 with 150
		// in the level. A negative total stays at level 0 with a negative remainder.
		int level = 0;
		inLevel = totalExp;
		while (inLevel >= (level + 1) * 100)
		{
			inLevel -= (level + 1) * 100;
			level++;
		}
		return level;
	}

	// XP size of the level that holds the current (or the given) total XP
	public static int Get_next_exp()
	{
		return Get_next_exp(total_exp);
	}
	public static int Get_next_exp(int totalExp)
	{
		int inLevel;
		// For example, 250 XP is level 1, so the answer is 200.
		return (LevelOf(totalExp, out inLevel) + 1) * 100;
	}

	public static void AddExp(int exp)
	{
		int oldLevel = level_exp;
		Save("exp", ref total_exp, exp);
		level_exp = LevelOf(total_exp, out current_exp);
		user1.level = level_exp;
		// onAddExp fires on every call. onLevelUp fires only when the level went up, and only once
		// even if several levels were passed, with the final level. A negative add can lower the
		// level without any event saying so.
		onAddExp?.Invoke(exp, Get_next_exp(), current_exp, level_exp);
		if (level_exp > oldLevel)
			onLevelUp?.Invoke(level_exp, Get_next_exp(), current_exp);
	}

	// angle in degrees of the direction b -> a.
	// mode 0: 0 = +Y, clockwise (direction = (sin, cos)); mode 1: 0 = +X, counter-clockwise (Unity's z rotation);
	// mode 2: as mode 1 for the line through a and b, folded to [-90, 90)
	public static float Angle2(Vector3 a, Vector3 b, int mode)
	{
		Vector3 d = a - b;
		if (mode == 0)
			return Mathf.Atan2(d.x, d.y) * Mathf.Rad2Deg;
		float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
		// Mode 2 makes opposite directions equal. For example, d = (-1, 0) gives 180 in mode 1,
		// and Repeat(270, 180) - 90 = 0, the same as for d = (1, 0). Any mode other than 0 or 2
		// behaves as mode 1.
		return mode == 2 ? Mathf.Repeat(angle + 90f, 180f) - 90f : angle;
	}

	// unit direction for an angle in Angle2's convention
	public static Vector2 Angle2Vector(float angle, int mode)
	{
		float r = angle * Mathf.Deg2Rad;
		// This is the inverse of Angle2 for modes 0 and 1; for example, 90 in mode 0 gives (1, 0).
		// Any non-zero mode uses the mode-1 formula.
		return mode == 0 ? new Vector2(Mathf.Sin(r), Mathf.Cos(r)) : new Vector2(Mathf.Cos(r), Mathf.Sin(r));
	}

	public static Sprite CreateSpriteFromTexture(Texture2D tex)
	{
		if (tex == null)
			return null;
		// The pivot is the centre, and the pixels per unit is the mean of width and height, so the
		// sprite is about one unit across. For example, 256×256 gives 1×1, and 200×100 gives a PPU
		// of 150, or about 1.33×0.67.
		Sprite newSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), 0.5f * Vector2.one, (tex.width + tex.height) / 2f);
		newSprite.name = "AutoSprite";
		return newSprite;
	}
}
