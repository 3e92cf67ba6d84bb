using System;
using System.Collections.Generic;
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

// Social ("[social]"): the global chat, the player card in a match, friends, Facebook friends and post, VK communities,
// the share panel and the +1 button.
// The server is the in-process stand-in; another player is a second SmartFox client of it.
public class SocialTests
{
	static GameServer Server => GameServer.Instance;
	static string Scene() => SceneManager.GetActiveScene().name;

	// a fresh install that logs in from "logo" (a guest, or the provider in "autologin"); "game" is the example's match scene
	static void LogIn(string autologin = "")
	{
		ServerTests.Fresh();
		PlayerPrefs.SetString("autologin", autologin);
		if (autologin == "fb") SPFacebook.LocalUser = new FB_UserInfo("42", "Ann");
		if (autologin == "vk") { VkApi.currentToken.user_id = "3"; VkApi.FirstName = "Cid"; VkApi.LastName = "Lee"; }
		// The handler is never removed, so every later load of "game" in the same run builds the
		// example's match again.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "game") Match.Build(); };
		ServerTests.Logo();
		Assert.Equal("main_menu", Scene());
	}

	// another player on a second client, named Bob, with an 8 px photo
	static SmartFox Other(string login, List<SFSObject> heard = null)
	{
		SmartFox c = ServerTests.Other(login);
		Texture2D t = new Texture2D(8, 8);
		Ext(c, "changePhoto", "photo", t.EncodeToPNG());
		// Each response is stored as {cmd, p}. Responses only arrive when bob.ProcessEvents runs,
		// which is why every check on heard follows that call.
		if (heard != null) c.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => heard.Add(GameServer.Obj("cmd", (string)e.Params["cmd"], "p", (SFSObject)e.Params["params"])));
		return c;
	}

	static void Ext(SmartFox c, string cmd, params object[] kv) => c.Send(new ExtensionRequest(cmd, GameServer.Obj(kv)));
	/// <summary>
	/// Last throws if no response with this cmd was heard, so a missing message fails the test
	/// here.
	/// </summary>
	static SFSObject Heard(List<SFSObject> heard, string cmd) => (SFSObject)heard.Last(h => h.GetUtfString("cmd") == cmd).GetSFSObject("p");

	// the card prefab of the friend lists, under an inactive holder
	static GameObject CardPrefab()
	{
		GameObject prefabs = new GameObject("prefabs");
		// FindObjectsOfType skips inactive objects, so the template card under this holder is
		// never counted by Card or by the card totals.
		prefabs.SetActive(false);
		friend_card card = Engine.Spawn<friend_card>("card");
		card.transform.SetParent(prefabs.transform);
		card.button.AddComponent<Animator>();
		return card.gameObject;
	}

	// the list's scroll, shown; only cards in it (its arrows are elsewhere)
	static void Show(scroll sc)
	{
		sc.width = 3f;
		sc.left_but.transform.SetParent(null);
		sc.right_but.transform.SetParent(null);
		sc.gameObject.SetActive(true);
	}

	/// <summary>
	/// Single fails the test when no card or two cards carry the id, so a duplicated friend is
	/// caught too.
	/// </summary>
	static friend_card Card(string id) => Object.FindObjectsOfType<friend_card>().Single(c => c.id == id);

	[Fact]
	public void GlobalChatSendsReceivesFiltersAndOpensTheUserCard()
	{
		LogIn();
		var heard = new List<SFSObject>();
		SmartFox bob = Other("fb_id7", heard);
		chatUserInfo info = Engine.Spawn<chatUserInfo>("userInfo");
		info.gameObject.AddComponent<Animator>();
		GameObject prefabs = new GameObject("prefabs");
		prefabs.SetActive(false);
		chatMessage bubble = Engine.Spawn<chatMessage>("message");
		bubble.transform.SetParent(prefabs.transform);
		bubble.userIco.tag = "photoZone";
		bubble.userIco.gameObject.AddComponent<BoxCollider2D>();
		chatIn chat = Engine.Spawn<chatIn>("chat");
		chat.idChat = "global";
		chat.messagePrefab = bubble.gameObject;
		chat.button.AddComponent<SpriteRenderer>();
		Animator send = chat.button.AddComponent<Animator>();
		Engine.Frame();

		chat.input.text = "   ";   // nothing typed: refused
		Engine.Tap(chat.button);
		bob.ProcessEvents();
		// An empty or blank input makes the send button play "error" and sends nothing Bob can
		// hear.
		Assert.Equal("error", send.lastTrigger);
		chat.input.text = " Hello Bob ";
		Engine.Tap(chat.button);
		bob.ProcessEvents();
		// The outer spaces are trimmed before sending, and the guest's name goes out as "Player".
		Assert.Equal("Hello Bob", Heard(heard, "chat").GetUtfString("text"));
		Assert.Equal("Player", Heard(heard, "chat").GetUtfString("name"));
		Assert.Equal("", chat.input.text);

		// Bob writes in a language other than the default, so the flag filter below hides his
		// message and keeps the player's.
		string other = loc.default_language == SystemLanguage.German ? "Spanish" : "German";
		Ext(bob, "setPref", "key", "exp", "value", 300, "type", "int", "id", 1);
		Ext(bob, "chat", "id", "global", "text", "Hallo", "lang", other, "level", 2);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "Player", "Bob" }, chat.messages.Select(m => m.userName.text));
		chatMessage hers = chat.messages[1];
		Assert.Equal("Hallo", hers.message.text);
		Assert.Equal("2", hers.level.text);
		// 12 words of 10 letters plus 11 spaces make 131 characters. The check allows one
		// character over the width of 50 on each wrapped line.
		string longText = string.Join(" ", Enumerable.Repeat("abcdefghij", 12));   // a word moved to the next line counts there
		Assert.All(hers.wrap(longText, 50).Split('\n'), line => Assert.True(line.Length <= 51, line));
		Assert.Equal(8, hers.userIco.sprite.texture.width);

		Engine.Tap(chat.flagButton);   // only the player's language
		Assert.Equal(new[] { "Player" }, chat.messages.Select(m => m.userName.text));
		Engine.Tap(chat.globalButton);
		Engine.Run(0.1f);
		Assert.Equal(2, chat.messages.Count);

		Engine.Tap(chat.messages[1].userIco);   // her photo: her card
		Engine.Run(0.1f);
		Assert.True(chatUserInfo.show && !chatIn.activeButton);
		Assert.Equal("Bob", info.NameUser.text);
		Assert.Equal("fb_id7", info.login);
		Assert.Equal("2", info.level.text);
		Assert.Equal(8, info.photo.sprite.texture.width);
		Engine.Tap(info.close);
		Engine.Frame();
		Assert.True(chat.input.interactable);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayerCardInAnOnlineMatchShowsTheOpponentAndAddsAFriend()
	{
		LogIn();
		SmartFox bob = Other("fb_id7");
		// Bob's statistics, synced to his server profile as his game does; paired with him, his profile packet carries them
		SFSObject stat = GameServer.Obj("wins", 7, "fwins", 2, "countgames", 12, "goals", 25);
		foreach (string k in stat.GetKeys()) Ext(bob, "setPref", "key", k, "value", stat.GetInt(k), "type", "int", "id", 1);
		// When Bob is paired, his client sends the profile packet his game would send. The card
		// array and the empty "at" object only fill the fields the packet needs.
		bob.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
		{
			if ((string)e.Params["cmd"] != "matchFound") return;
			SFSObject u = GameServer.Obj("cmd", "user", "name", "Bob", "level", 3, "at", new SFSObject());
			foreach (string k in stat.GetKeys()) u.PutInt(k, stat.GetInt(k));
			u.PutIntArray("card", new[] { 0, 0, 0 });
			bob.Send(new ExtensionRequest("roomMsg", u));
		});
		// Bob queues first with the same mode and stake of 100, so the player's search in blitz
		// pairs with him.
		Ext(bob, "findMatch", "mode", "blitz", "bid", 100, "score", 0);
		gameModes blitz = Match.ModeButton(gameModes.emodes.blitz);   // the online blitz, stake 100
		blitz.isOnline = true;
		Engine.Tap(blitz.button);
		Engine.Run(0.5f);   // "game" opens and finds Bob
		info_player card = Engine.Spawn<info_player>("info_player");
		card.gameObject.AddComponent<Animator>();
		card.button.AddComponent<Animator>();
		card.but_addFriend.AddComponent<Animator>();
		main m = mt.mscript;
		m.userInfo.gameObject.AddComponent<Animator>();
		m.lobb.anim = m.lobb.gameObject.AddComponent<Animator>();
		// Bob's client must process matchFound before his profile is sent, and the run lets it
		// reach the player.
		bob.ProcessEvents();
		Engine.Run(0.2f);

		Engine.Tap(m.userInfoPlayer2);   // the server's card
		Engine.Run(0.1f);
		Assert.Equal("Bob", m.userInfo.NameUser.text);
		// Wins over games played: 7 of 12.
		Assert.Equal("7 / 12", m.userInfo.wins.text);
		Assert.Equal(8, m.userInfo.photo.sprite.texture.width);

		Engine.Tap(card.player1);   // the player's own card has no "add friend"
		Assert.False(card.but_addFriend.activeSelf);
		Engine.Tap(card.button);
		Engine.Tap(card.player2);
		Assert.Equal("Bob", card.namePlayer.text);
		Assert.Equal("3", card.level.text);
		Assert.Equal("7", card.wins.text);
		Assert.Equal("12", card.gamecounts.text);
		Engine.Tap(card.but_addFriend);
		// The second tap leaves a single entry, not "fb_id7,fb_id7".
		Engine.Tap(card.but_addFriend);   // once only
		Assert.Equal("fb_id7", PlayerPrefs.GetString("friendsList"));
		Assert.Equal("Bob", PlayerPrefs.GetString("friendname-fb_id7"));
		Engine.Tap(card.button);
		Engine.Tap(card.player2);   // a friend already
		Assert.False(card.but_addFriend.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FriendsListShowsWhoIsOnlineChallengesAndRemoves()
	{
		LogIn("vk");
		SmartFox ann = Other("vk_5");
		// The login has already registered vk_5 with the server, so after the disconnect she is
		// listed as offline rather than unknown.
		ann.Disconnect();   // known to the server, offline
		var heard = new List<SFSObject>();
		SmartFox bob = Other("fb_id7", heard);
		PlayerPrefs.SetString("friendsList", "fb_id7,vk_5");
		PlayerPrefs.SetString("friendname-fb_id7", "Bob");
		PlayerPrefs.SetString("friendname-vk_5", "Ann");
		PlayerPrefs.SetString("friendphoto-fb_id7", "noData");
		// Ann's photo is the stored text of a 4 px PNG, so her card's sprite is 4 wide. Bob's
		// "noData" leaves his without one.
		PlayerPrefs.SetString("friendphoto-vk_5", fox.ConvertByteDataToString(new Texture2D(4, 4).EncodeToPNG()));
		SceneManager.LoadScene("friends");
		friend_list list = Engine.Spawn<friend_list>("friends");
		list.fcard = CardPrefab();
		list.reff = list.gameObject.AddComponent<Animator>();
		Show(list.sc);
		Engine.Run(0.2f);
		friend_card b = Card("fb_id7"), a = Card("vk_5");
		Assert.Equal(loc.get("online"), b.t_status.text);
		Assert.Equal(loc.get("offline"), a.t_status.text);
		Assert.Equal(4, a.UserIco.sprite.texture.width);

		Engine.Tap(a.button);   // offline: no challenge
		Engine.Run(0.4f);
		Assert.Equal("friends", Scene());
		Engine.Tap(a.clean);
		Engine.Frame();
		Assert.Equal("fb_id7", PlayerPrefs.GetString("friendsList"));
		// Removing a friend also deletes the photo kept under the friend's key.
		Assert.Equal("", PlayerPrefs.GetString("friendphoto-vk_5"));
		// Unity's == reports a destroyed object as null, so the card is gone.
		Assert.True(a == null);

		VkApi.Friends.Add("5");   // Ann is a VK friend: an invite card sends her the game's request through VK
		friend_card inv = Engine.Spawn<friend_card>("invite");
		inv.invite = true;
		inv.fid = "5";
		inv.button.AddComponent<Animator>();
		Engine.Frame();
		Engine.Tap(inv.button);
		Engine.Frame();
		// The invited id is appended with a trailing comma.
		Assert.Equal("5,", PlayerPrefs.GetString("ivite_friends"));
		Assert.Equal(new[] { "5:invite" }, VkApi.Requests);

		Engine.Tap(b.button);   // the challenge: this player waits in the match scene
		Engine.Run(0.4f);
		Assert.Equal("game", Scene());
		Assert.Equal(gameModes.emodes.friend, mt.mode);
		bob.ProcessEvents();
		Assert.Equal("Cid Lee", Heard(heard, "invite").GetUtfString("name"));
		// "vk_id3" is the player's server login, made from the VK user id 3 set in LogIn.
		Ext(bob, "answerInvite", "login", "vk_id3", "accept", false);
		Engine.Frame();
		Assert.Equal("Друг отменил вызов", lobby.Instance.state.text);

		SceneManager.LoadScene("main_menu");   // Bob's challenge reaches this player, who accepts
		// The invitation is addressed by the player's server id, not by login.
		Ext(bob, "invite", "id", Server.Find("vk_id3").Id, "mode", (int)gameModes.emodes.friend);
		Engine.Frame();
		win w = Object.FindObjectOfType<win>();
		Assert.Contains("Bob", w.text.text);
		Engine.Tap(w.yes);
		Engine.Frame();
		Assert.Equal("game", Scene());
		bob.ProcessEvents();   // the two are in one match room: each has found the other
		Assert.Equal("vk_id3", Heard(heard, "matchFound").GetUtfString("login"));
		Assert.Equal("fb_id7", streaming.login2);
		// Bob is in exactly one room after the accept.
		Assert.Single(Server.InRoom(bob));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FacebookFriendsInviteAndTheBonusForOneWhoJoinedPaidOnce()
	{
		FB_UserInfo bob = new FB_UserInfo("7", "Bob") { Installed = true }, cid = new FB_UserInfo("8", "Cid");
		LogIn("fb");
		SPFacebook.LocalFriends.AddRange(new[] { bob, cid });
		Other("fb_id7");
		fbfriends Screen()
		{
			SceneManager.LoadScene("friends");
			friend_card first = Engine.Spawn<friend_card>("fbfriends");   // the "invite friends" card, first in the list
			first.isFirst = true;
			fbfriends f = first.gameObject.AddComponent<fbfriends>();
			f.sc = Engine.Spawn<scroll>("scroll");
			f.but = new GameObject("but");
			f.but.AddComponent<BoxCollider2D>();
			f.but.transform.position = new Vector3(0f, 50f, 0f);
			f.fcard = CardPrefab();
			f.reff = first.gameObject.AddComponent<Animator>();
			Show(f.sc);
			Engine.Run(0.2f);
			return f;
		}
		fbfriends screen = Screen();
		Assert.Equal("Bob", Card("fb_id7").NamePlayer.text);
		Assert.Equal(loc.get("online"), Card("fb_id7").t_status.text);
		Assert.Equal(2, Object.FindObjectsOfType<friend_card>().Length);

		// Bob already has the game installed, so only Cid's id is recorded, with the fb_id prefix
		// and a trailing comma.
		SPFacebook.InvitePicks.AddRange(new[] { "7", "8" });   // Bob plays already: only Cid is counted
		Engine.Tap(screen.but);
		Engine.Run(0.1f);
		Assert.Equal("fb_id8,", PlayerPrefs.GetString("ivite_friends"));

		cid.Installed = true;   // Cid joins the game
		int money = mt.money;
		// Reopening the list after Cid installs pays 500 coins once. The reopening below adds
		// nothing.
		Screen();
		Assert.Equal(money + 500, mt.money);
		Assert.Equal("Бонус", Object.FindObjectOfType<win>().title.text);
		Screen();
		Assert.Equal(money + 500, mt.money);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void VkCommunityJoinedThroughTheDialog()
	{
		Engine.Reset();
		PlayerPrefs.SetString("autologin", "vk");
		VkApi.currentToken.user_id = "5";
		vkJoinGroup g = Engine.Spawn<vkJoinGroup>("vkJoinGroup");
		g.joinObj1.AddComponent<Animator>();
		g.joinObj2.AddComponent<Animator>();
		Engine.Run(0.1f);
		// Both communities have been checked, and neither is joined yet.
		Assert.True(g.vkObj.activeSelf && g.isCheck1 && g.isCheck2 && !g.isJoin1);

		Engine.Tap(g.joinObj2);   // asked, refused: not joined
		Engine.Tap(Object.FindObjectOfType<win>().no);
		Engine.Run(0.1f);
		Assert.Empty(VkApi.Groups);

		Engine.Tap(g.joinObj1);
		win w = Object.FindObjectOfType<win>();
		Assert.Equal("Вступить в сообщество\nMini Hockey?", w.text.text);
		Engine.Tap(w.yes);
		Engine.Run(0.1f);
		Assert.True(g.isJoin1);
		Assert.Equal(new[] { "97335319" }, VkApi.Groups);
		// Once joined, the tap opens the page instead of asking again.
		Engine.Tap(g.joinObj1);   // a member: the community's page, no dialog
		Assert.Null(Object.FindObjectOfType<win>());
		Assert.Equal("http://game-studio.example/vk.html", Application.openedURL);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WinSharedOnFacebookAfterTheSignIn()
	{
		Engine.Reset();
		// Only these fields feed the post text, which ends with the score "3:1".
		mt.sP1 = 3;   // the won online match leaves its score and the opponent
		mt.sP2 = 1;
		mt.user2 = new mt.User { name = "Bob" };
		fbpost post = Engine.Spawn<fbpost>("fbpost");
		post.gameObject.AddComponent<BoxCollider2D>();
		post.gameObject.AddComponent<Animator>();
		Engine.Frame();

		Engine.Tap(post);   // no Facebook account here: the sign-in fails, nothing is posted
		Engine.Run(0.1f);
		Assert.Empty(SPFacebook.Instance.FeedShares);

		SPFacebook.LocalUser = new FB_UserInfo("42", "Ann");
		Engine.Tap(post);
		Engine.Run(0.1f);
		string[] shared = SPFacebook.Instance.FeedShares.Single();
		Assert.Equal(loc.get("iwinto") + "Bob" + loc.get("withascoreof") + "3:1", shared[2]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SharePanelOpensAndClosesAndThePlusButtonIsClicked()
	{
		Engine.Reset();
		mt.cliclLock = false;
		string shown = "";
		// The log is collected because the +1 button reports its click only there.
		Application.logMessageReceived += (m, s, t) => shown += m;
		iosNativeSharing share = Engine.Spawn<iosNativeSharing>("share");
		share.gameObject.AddComponent<BoxCollider2D>();
		Engine.Spawn<buttonglpus>("plus").pos = new Vector2(40f, 700f);
		Engine.Frame();

		Engine.Tap(share);   // the panel opens; the next tap closes it
		Engine.Tap(share);
		Assert.Equal(new[] { "open", "close" }, share.anim.triggers);
		// These are the same coordinates given to the button's pos above.
		AN_PlusButton.ClickAt(40, 700);
		Assert.Contains("Click Detected", shown);
		Assert.Empty(Engine.Errors);
	}
}
