using System;
using System.Linq;
using com.playGenesis.VkUnityPlugin;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The game server ("[server]"): log in and out from the "logo" scene, the profile kept on the server, name and photo,
// championships. The server is the in-process stand-in; another player is a second SmartFox client of it.
public class ServerTests
{
	static GameServer Server => GameServer.Instance;
	static string Scene() => SceneManager.GetActiveScene().name;

	// A fresh install; the host builds "logo" with the object that holds fox.
	internal static void Fresh()
	{
		Engine.Reset();
		mt.user1.name = "Player";
		mt.user1.ico = null;
		mt.LoadUserStat();
		mt.cliclLock = mt.isFacebook = mt.online = false;
		Prefs.SetBool("TutorialFromFirstGame", true, true);
		// The handler stays subscribed, so every later load of "logo" in the test gets a fox, not
		// only the first.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "logo") Engine.Spawn<fox>("fox"); };
	}

	internal static void Logo()
	{
		SceneManager.LoadScene("logo");
		// The 0.2 s of frames gives the connection and the log-in time to finish, and callers
		// assert on the scene only after it.
		Engine.Run(0.2f);
	}

	static void LoggedIn()
	{
		Fresh();
		Logo();
		// Every test built on this starts as guest1, online, in main_menu.
		Assert.True(mt.online && Scene() == "main_menu");
	}

	// another player on a second client: logged in as `login`, named Bob
	internal static SmartFox Other(string login)
	{
		SmartFox c = new SmartFox();
		c.Connect("localhost", 9933);
		// The password is empty. The name rides in the log-in parameters, which is how the server
		// and the tests see "Bob".
		c.Send(new LoginRequest(login, "", "MiniHockey", GameServer.Obj("name", "Bob")));
		return c;
	}

	/// <summary>
	/// The parameters go as key, value, key, value, as every call below passes them.
	/// </summary>
	static void Ext(SmartFox c, string cmd, params object[] kv) => c.Send(new ExtensionRequest(cmd, GameServer.Obj(kv)));

	static byte[] Png(int size)
	{
		Texture2D t = new Texture2D(size, size);
		// An all-white square. Its side is the width the tests later read back from a sprite: 8
		// for Bob's photo.
		t.SetPixels(Enumerable.Repeat(Color.white, size * size).ToArray());
		return t.EncodeToPNG();
	}

	static int Width(Sprite s) => s.texture.width;

	[Fact]
	public void LogInAsGuestOrSavedProviderLogOutAndSwitchAccount()
	{
		Fresh();
		Server.Host = "elsewhere";   // the server out of reach: the game goes on offline
		Logo();
		Assert.Equal("main_menu", Scene());
		Assert.False(mt.online || fox.isLogin || fox.isConnnected);

		Server.Host = "localhost";
		Logo();
		Assert.Equal("main_menu", Scene());
		Assert.True(mt.online && fox.isLogin && fox.isConnnected);
		// The first guest the server hands out; the next one is guest2.
		Assert.Equal("guest1", mt.user1.login);
		Assert.Equal("guest", mt.provider);
		Assert.False(mt.isFacebook);

		// settings: log out, back to "logo" offline; the same guest logs in again
		settingsMainMenu menu = Engine.Spawn<settingsMainMenu>("settings");
		menu.sound.AddComponent<SpriteRenderer>();
		menu.lang.AddComponent<SpriteRenderer>();
		Engine.Frame();
		Engine.Tap(menu.login);
		Assert.Equal("logo", Scene());
		Assert.False(mt.online || fox.isLogin);
		// Logging out keeps the saved guest, so the log-in that follows on "logo" brings back
		// guest1, not a new one.
		Engine.Run(0.2f);
		Assert.Equal("guest1", mt.user1.login);
		Assert.True(mt.online);

		// stat: switch account wipes what is kept here: a new guest
		stat s = Engine.Spawn<stat>("stat");
		s.login.AddComponent<SpriteRenderer>();
		Engine.Frame();
		Engine.Tap(s.login);
		Assert.Equal("logo", Scene());
		Assert.False(mt.online || fox.isLogin);
		Engine.Run(0.2f);
		// What was kept here is gone, so the server hands out the next guest.
		Assert.Equal("guest2", mt.user1.login);

		// Facebook saved in "autologin"
		PlayerPrefs.SetString("autologin", "fb");
		// The Facebook id makes the login: "fb_id" then 42.
		SPFacebook.LocalUser = new FB_UserInfo("42", "Ann");
		Logo();
		Assert.Equal("main_menu", Scene());
		Assert.True(mt.online && mt.isFacebook);
		Assert.Equal("fb_id42", mt.user1.login);
		Assert.Equal("Ann", mt.user1.name);
		Assert.Equal("fb", mt.provider);
		// Only the Facebook session is online, because the guest it replaced has left the server.
		Assert.Equal(new[] { "fb_id42" }, Server.Online.Select(c => c.MySelf.Name));

		// VK saved in "autologin": nobody signed in to VK, the guest; then VK's signed-in user
		PlayerPrefs.SetString("autologin", "vk");
		Logo();
		// With no VK user signed in, the log-in falls back to the last guest.
		Assert.Equal("guest2", mt.user1.login);
		VkApi.currentToken.user_id = "5";
		VkApi.FirstName = "Cid";
		VkApi.LastName = "Lee";
		Logo();
		// The VK id makes the login, and the first and last names joined by a space make the name.
		Assert.Equal("vk_id5", mt.user1.login);
		Assert.Equal("Cid Lee", mt.user1.name);
		Assert.Equal("vk", mt.provider);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PrefsReachTheServerAndComeBackOnTheNextLogIn()
	{
		Fresh();
		PlayerPrefs.SetString("autologin", "fb");
		SPFacebook.LocalUser = new FB_UserInfo("42", "Ann");
		Logo();
		mt.AddMoney(700);
		mt.AddGems(3);
		// Both changes wait in the queue. 0.2 s later they have reached the server and the queue
		// is empty.
		Assert.Equal(2, Prefs.Instance.prefs.Count);
		Engine.Run(0.2f);
		Assert.Empty(Prefs.Instance.prefs);
		Assert.Equal(700, Server.Find("fb_id42").Pref("money"));

		// another device: nothing kept here; the log-in brings the values back, but not over one waiting to be sent
		PlayerPrefs.DeleteAll();
		// Emptying the queue too makes this a device that has kept nothing.
		Prefs.Instance.Clear();
		PlayerPrefs.SetString("autologin", "fb");
		// This value waits to be sent before the log-in, so the server's value must not overwrite
		// it, and it reaches the server afterwards.
		Prefs.SetInt("gems", 5);
		Logo();
		Assert.Equal(700, mt.money);
		Assert.Equal(700, Prefs.GetInt("money"));
		Assert.Equal(5, mt.gems);
		Assert.Equal(5, Server.Find("fb_id42").Pref("gems"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChangeNameKeepsItHereAndOnTheServer()
	{
		LoggedIn();
		changeName cn = Engine.Spawn<changeName>("changeName");
		cn.winInstance = (GameObject)Resources.Load("yesno");
		Engine.Spawn<stat>("stat").login.AddComponent<SpriteRenderer>();   // the profile's stat: its XP bar, scaled to 0 at 0 XP, takes no tap
		Engine.Frame();
		// Opens the name dialog, checks that it starts from the current name, then types and
		// confirms.
		void Rename(string typed)
		{
			Engine.Tap(cn.edit);
			win input = Object.FindObjectOfType<win>();
			Assert.Equal(mt.user1.name, input.value);
			Engine.Type(typed);
			Assert.Equal(typed, input.input.text);
			Engine.Tap(input.yes);
			Engine.Frame();
		}
		Rename("  ;:<>()-+*,/|  ");   // only the characters a name loses: nothing changes
		Assert.Equal("Player", mt.user1.name);
		Assert.Equal("Player", Server.Find("guest1").Name);

		// Spaces, '-' and ';' are dropped: " Ann-Marie; " becomes "AnnMarie".
		Rename(" Ann-Marie; ");
		Assert.Equal("AnnMarie", mt.user1.name);
		Assert.Equal("AnnMarie", cn.statName.text);
		Assert.Equal("AnnMarie", Server.Find("guest1").Name);
		// Reloading from what is kept here gives the new name back.
		mt.LoadUserStat();
		Assert.Equal("AnnMarie", mt.user1.name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChangePhotoFromTheGalleryIsSquaredMaskedKeptAndSent()
	{
		LoggedIn();
		BlendAlphaFromSprites blend = Engine.Spawn<BlendAlphaFromSprites>("blend");
		Texture2D mask = new Texture2D(2, 2);   // the round mask at its coarsest: the bottom-left corner cut off
		mask.SetPixels(new[] { Color.clear, Color.white, Color.white, Color.white });
		blend.mask = Sprite.Create(mask, new Rect(0, 0, 2, 2), Vector2.one * 0.5f);
		ChangePhoto cp = Engine.Spawn<ChangePhoto>("ChangePhoto");
		Engine.Frame();

		Engine.Tap(cp.GalaryBtn);   // the player cancels the gallery: nothing changes
		Engine.Run(0.1f);
		Assert.Null(mt.user1.ico);
		Assert.Empty(Server.Find("guest1").Photo);

		Texture2D picked = new Texture2D(200, 150);
		picked.SetPixels(Enumerable.Repeat(Color.white, 200 * 150).ToArray());
		AndroidCamera.NextPickedImage = picked;
		Engine.Tap(cp.GalaryBtn);
		Engine.Run(0.1f);
		// The 200 x 150 pick comes back square at 128 x 128.
		Assert.Equal(128, Width(mt.user1.ico));
		Assert.Equal(128, mt.user1.ico.texture.height);
		Assert.Same(mt.user1.ico, cp.photoSpr.sprite);
		// The copy kept under "photo0" is 130 wide with the mask applied: the cut corner is
		// transparent and the opposite corner opaque.
		Texture2D skin = MSD.GetSpriteFromString(PlayerPrefs.GetString("photo0")).texture;
		Assert.Equal(130, skin.width);
		Assert.Equal(0f, skin.GetPixel(0, 0).a);
		Assert.Equal(1f, skin.GetPixel(129, 129).a);
		// LoadImage resizes the texture to the image, so its width is that of what the server
		// holds.
		Texture2D sent = new Texture2D(1, 1);
		Assert.True(sent.LoadImage(Server.Find("guest1").Photo));
		Assert.Equal(128, sent.width);

		Logo();   // the next log-in shows it again
		Assert.Equal(128, Width(mt.user1.ico));
		Assert.Empty(Engine.Errors);
	}

	// a championship card of the menu: three button states, tapped on its own collider
	static openChamp Card(int id, mt.eTypeGameFromStats type)
	{
		openChamp c = Engine.Spawn<openChamp>("champ" + id);
		// Cards sit 5 units apart, so a tap lands on one card's collider only.
		c.transform.position = new Vector3(5f * id, 20f, 0f);
		c.gameObject.AddComponent<Animator>();
		c.buttonColliders.Add(c.gameObject.AddComponent<BoxCollider2D>());
		// State 0 is the open button and state 2 the closed one, as the tests read them.
		for (int i = 0; i < 3; i++) c.buttons.Add(new GameObject("state" + i));
		c.id = id;
		c.typeGame = type;
		c.scene = "champ";
		return c;
	}

	// the championship scene: the entry panel, the country picker, the live leaderboard behind it and the user card
	static startChamp Entry()
	{
		chatUserInfo info = Engine.Spawn<chatUserInfo>("userInfo");
		info.gameObject.AddComponent<Animator>();
		champLobby lobby = Engine.Spawn<champLobby>("lobby");
		// The leaderboard stays hidden until the entry shows it as the next menu.
		lobby.gameObject.SetActive(false);
		// Rows are one unit apart, so the second row sits at y -1.
		lobby.row.width = 1f;
		lobby.row.liderNumberSprites = new Sprite[3];
		lobby.row.colorsnum = new Color32[5];
		lobby.row.farsh.AddComponent<SpriteRenderer>();
		startChamp st = Engine.Spawn<startChamp>("startChamp");
		// The stake taken on entry: the 1000 given in Entered leaves 500.
		st.day1Cost = 500;
		st.nextMenu = lobby.gameObject;
		st.button.AddComponent<Animator>();
		st.button.AddComponent<SpriteRenderer>();
		ChampSelectCountry csc = st.country;
		csc.gameObject.SetActive(true);
		csc.CountryIco.gameObject.AddComponent<BoxCollider2D>();
		csc.card.gameObject.AddComponent<BoxCollider2D>();
		// Two countries, so the picker has one to change to. Russia is the one the location
		// preselects.
		csc.countries.Add(new ChampSelectCountry.Country { Name = "Russia", ISO = "RU", Ico = new Sprite() });
		csc.countries.Add(new ChampSelectCountry.Country { Name = "Germany", ISO = "DE", Ico = new Sprite() });
		return st;
	}

	// Bob, another player, already in the 1-day championship, with a photo and 1500 points
	static SmartFox Bob()
	{
		SmartFox bob = Other("fb_id7");
		Ext(bob, "changePhoto", "photo", Png(8));
		Ext(bob, "startChamp", "id", 1, "country", "Germany");
		// Added to the 1000 an entry starts with, giving 1500 points.
		Ext(bob, "setScoreChamp", "score", 500, "add", true);
		return bob;
	}

	// the 1-day championship open, as its card's tap leaves it
	static startChamp Opened()
	{
		mt.champIDOpen = 1;
		mt.typeGameFromStats = mt.eTypeGameFromStats.countchamp1day;
		SceneManager.LoadScene("champ");
		startChamp st = Entry();
		Engine.Run(0.1f);
		return st;
	}

	static void Entered()
	{
		mt.AddMoney(1000);
		Engine.Tap(Opened().button);
		// The 0.5 s lets the entry reach the server and the leaderboard come up.
		Engine.Run(0.5f);
	}

	[Fact]
	public void ChampionshipsBrowse()
	{
		LoggedIn();
		// in none yet, so every championship is open; a tap opens one
		openChamp day = Card(1, mt.eTypeGameFromStats.countchamp1day), week = Card(2, mt.eTypeGameFromStats.countchamp7day);
		Engine.Spawn<menuChamps>("champs").ids = new[] { day, week };
		Engine.Run(0.1f);
		// State 0, open, shows on every card while the player is in no championship.
		Assert.True(day.buttons[0].activeSelf && week.buttons[0].activeSelf && week.isOpenChamp);
		Engine.Tap(day);
		Engine.Run(0.3f);
		Assert.Equal("champ", Scene());
		Assert.Equal(1, mt.champIDOpen);

		// in the week's now: the day's card is closed and its tap opens nothing
		fox.StartChamp(2, "Russia");
		SceneManager.LoadScene("main_menu");
		day = Card(1, mt.eTypeGameFromStats.countchamp1day);
		Engine.Spawn<menuChamps>("champs").ids = new[] { day, Card(2, mt.eTypeGameFromStats.countchamp7day) };
		Engine.Run(0.1f);
		Assert.True(day.buttons[2].activeSelf);
		Engine.Tap(day);
		Engine.Run(0.3f);
		Assert.Equal("main_menu", Scene());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChampionshipEntryTakesTheStakeOrSendsToTheStore()
	{
		LoggedIn();
		Bob();
		// the jackpot shown, the country from the location preselected, another one picked; too little money: the store
		startChamp st = Opened();
		// Thousands are grouped with a space.
		Assert.Equal("1 000", st.jackpot.text);
		Assert.Equal("Russia", st.country.SelectedCountry.Name);
		Engine.Tap(st.country.CountryIco);
		Engine.Tap(Object.FindObjectsOfType<CountryCard>().First(c => c.Country.Name == "Germany"));
		Assert.Equal("Germany", st.country.SelectedCountry.Name);
		Assert.False(mt.cliclLock);
		Engine.Tap(st.button);
		Engine.Run(0.3f);
		// The player's 0 money is below the 500 stake, so the store opens and nothing is joined on
		// the server.
		Assert.Equal("store_inapp", Scene());
		Assert.Single(Server.Champs[1].Members);

		Entered();
		Assert.Equal(500, mt.money);
		Assert.Equal(1, mt.countchamp1day);
		Assert.Equal(1000, mt.score);
		// Entered opens the scene again, so the preselected Russia joins, not the Germany picked
		// before.
		Assert.Equal("Russia", Server.Find("guest1").Member.Country);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChampionshipLeaderboardIsLiveAndOpensAPlayersCard()
	{
		LoggedIn();
		SmartFox bob = Bob();
		Entered();
		// rows with names and photos, the time left; Bob loses his stake and drops to second
		champLobby lobby = Object.FindObjectOfType<champLobby>();
		Assert.True(lobby.gameObject.activeSelf);
		// Bob's 1500 leads the player's 1000.
		Assert.Equal(new[] { "Bob", "Player" }, lobby.usersTop.OrderBy(r => r.numPos).Select(r => r.NamePlayer.text));
		champLider bobRow = lobby.usersTop.First(r => r.login == "fb_id7");
		Assert.Equal(8, Width(bobRow.photo.sprite));
		// The time left in a 1-day championship just entered.
		Assert.Equal("23:59", lobby.calendar.timeTip.text);
		// The stake is taken off: 1500 - 1000 = 500, below the player's 1000.
		Ext(bob, "setScoreChamp", "score", 1000, "isBid", true);
		// The 5 s gives the leaderboard time to hear the change.
		Engine.Run(5f);
		Assert.Equal(2, bobRow.numPos);
		Assert.Equal("500", bobRow.score.text);
		Assert.Equal(-1f, bobRow.transform.localPosition.y, 3);

		// a tap on his photo opens his card; its close button closes it
		Engine.Tap(bobRow.photoZone);
		Engine.Frame();
		chatUserInfo info = bobRow.userInfo;
		Assert.True(chatUserInfo.show);
		Assert.Equal("Bob", info.NameUser.text);
		Assert.Equal("0", info.level.text);
		Assert.Equal(8, Width(info.photo.sprite));
		Engine.Tap(info.close);
		Assert.False(chatUserInfo.show);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChampionshipEndShowsThePlacesAndPaysThePrizeOnce()
	{
		LoggedIn();
		SmartFox bob = Bob();
		Entered();
		Ext(bob, "setScoreChamp", "score", 1000, "isBid", true);   // Bob loses his stake
		// the end: first place, the prize paid once asked for
		Server.PassTime(86400f);
		SceneManager.LoadScene("champEnd");
		champEnd end = Engine.Spawn<champEnd>("end");
		for (int i = 0; i < 3; i++) end.users.Add(Engine.Spawn<champLider>("place" + i));
		end.me.noadded = true;
		end.users.ForEach(u => u.noadded = true);
		end.BonusMenu = end.cbonus.gameObject;   // the prize panel, beside the results
		end.cbonus.transform.SetParent(null);
		end.cbonus.skins = new Sprite[6];
		Engine.Run(0.1f);
		Assert.Equal("1", end.me.num.text);
		Assert.Equal("Bob", end.users[1].NamePlayer.text);
		Engine.Tap(end.button);
		Engine.Run(1.1f);
		// The 500 left after the stake plus a prize of 250 000.
		Assert.Equal(250500, mt.money);
		Assert.Equal(1, Prefs.GetInt("isBuy-prize0"));
		Assert.True(end.cbonus.prize2.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChampionshipButtonPressedByAnotherPlayerShowsTheirPhoto()
	{
		LoggedIn();
		GameObject prefabs = new GameObject("prefabs");
		// The template sits under an inactive holder, so it never shows by itself.
		prefabs.SetActive(false);
		champUser avatar = Engine.Spawn<champUser>("avatar");
		avatar.transform.SetParent(prefabs.transform);
		champUserDim dim = Engine.Spawn<champUserDim>("button3");
		dim.id = 3;
		dim.max = 4;
		dim.width = 1f;
		dim.Iuser = avatar.gameObject;
		gameModes mine = Match.ModeButton(gameModes.emodes.worlchamp);
		mine.buttonID = 3;
		mine.score = 100;
		Engine.Frame();

		SmartFox bob = Other("fb_id7");
		var heard = new System.Collections.Generic.List<SFSObject>();
		bob.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => heard.Add((SFSObject)e.Params["params"]));
		Ext(bob, "changePhoto", "photo", Png(8));
		// Only button 3 has a dim in the scene, so of these two presses only one avatar shows.
		Ext(bob, "pushButtonChamp", "button", 4);
		Ext(bob, "pushButtonChamp", "button", 3);
		Engine.Frame();
		champUser[] shown = Object.FindObjectsOfType<champUser>().Where(u => u.gameObject.activeInHierarchy).ToArray();
		Assert.Single(shown);
		Assert.Equal(8, Width(shown[0].userIco.sprite));
		Assert.Equal(dim.transform.position, shown[0].transform.position);
		// The avatar is destroyed after about 3 s. Unity's == null holds for a destroyed object.
		Engine.Run(3.1f);
		Assert.True(shown[0] == null);

		// this player's button: refused without the championship score it asks, heard by Bob once pressed
		Engine.Tap(mine.button);
		// Bob's client hears a press only once its queue is processed.
		bob.ProcessEvents();
		Assert.Empty(heard);
		// Now in a championship, the player has the score the button asks.
		fox.StartChamp(1, "Russia");
		Engine.Frame();
		Engine.Tap(mine.button);
		bob.ProcessEvents();
		Assert.Equal(3, heard.Single().GetInt("button"));
		Assert.Equal("guest1", heard.Single().GetUtfString("login"));
		Assert.Empty(Engine.Errors);
	}
}
