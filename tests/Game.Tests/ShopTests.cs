using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// A scene object whose Awake needs what the scene sets on it: Spawn gives a script field an inactive, filled placeholder.
public class Held<T> : MonoBehaviour where T : Component { public T item; }

// The shop ("[shop]"): piece designs and their editor, design parameters, rinks, formations, the store and in-app purchases.
public class ShopTests
{
	static void Fresh(int money)
	{
		Engine.Reset();
		Prefs.SetInt("money", money);
		mt.LoadUserStat();
		mt.cliclLock = false;
		mt.sreturn.Clear();
	}

	// built inactive, set up by the caller, then shown (Awake runs)
	static T Held<T>(string name) where T : Component => Engine.Spawn<Held<T>>(name).item;

	static GameObject Sprite(string name, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<SpriteRenderer>();
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	static void On(string scene, Action build) => SceneManager.sceneLoaded += (s, m) => { if (s.name == scene) build(); };

	static T Ui<T>(T c, params GameObject[] buttons) where T : Component
	{
		foreach (GameObject b in buttons) { b.AddComponent<Animator>(); b.AddComponent<SpriteRenderer>(); }
		return c;
	}

	// ---- designs ----

	static card_construct[] cards;

	// "patterns_construct": the design cards (an empty card opens the editor, the scene "editor")
	static void Cards()
	{
		Engine.Spawn<MSD>("MSD");
		card_construct t = Held<card_construct>("card");
		t.scene = "editor";
		Ui(t, t.button, t.gameObject);
		t.gameObject.AddComponent<BoxCollider2D>();
		cards = new card_construct[2];
		for (int i = 0; i < 2; i++)
		{
			cards[i] = Object.Instantiate(t.gameObject).GetComponent<card_construct>();
			cards[i].id = "cardconstruct_" + (i + 1);
			cards[i].transform.position += new Vector3(0f, 5f * i + 5f, 0f);
			cards[i].gameObject.SetActive(true);
		}
	}

	[Fact]
	public void DesignIsMadeInTheEditorPaidAndUsedInTheMatch()
	{
		Fresh(400);
		bdsekect easy = null;
		total_coins_pay pay = null;
		On("patterns_construct", Cards);
		On("editor", () =>
		{
			Engine.Spawn<MSD>("MSD");
			GameObject test = Sprite("TestSkin");
			Sprite("back", test); Sprite("forward", test); Sprite("1", test);
			GameObject prefabs = new GameObject("prefabs");
			prefabs.SetActive(false);
			GameObject item = Sprite("item", prefabs);
			item.AddComponent<BoxCollider2D>();
			item.AddComponent<id_zap>();
			GameObject one = Sprite("1", item);
			one.AddComponent<pseuodo3D>();
			one.AddComponent<posrot>();
			pay = Engine.Spawn<total_coins_pay>("pay");
			Ui(pay, pay.button_pay);
			red_tabs tabs = Engine.Spawn<red_tabs>("tabs");
			GameObject[] tab = { tabs.BASE, tabs.EASY, tabs.FLAGS, tabs.PREMIUM, tabs.PSEUDO, tabs.D3D };
			manager_skin.etype[] type = { manager_skin.etype.main, manager_skin.etype.easy, manager_skin.etype.flags,
				manager_skin.etype.premium, manager_skin.etype.pseudo, manager_skin.etype.d3D };
			for (int i = 0; i < 6; i++)
			{
				tab[i].transform.SetParent(null, true);
				bdsekect b = tab[i].AddComponent<bdsekect>();
				b.type = type[i];
				b.spref = item;
				b.msd = MSD.Instance;
				b.width = 2f;
				b.right = new GameObject("right" + i);
				b.right.transform.position = new Vector3(-10f, i, 0f);
				b.right.AddComponent<BoxCollider2D>();
			}
			easy = tabs.EASY.GetComponent<bdsekect>();
		});
		SceneManager.LoadScene("patterns_construct");
		Engine.Frame();
		card_construct card = cards[0];
		Assert.True(card.create.activeSelf);

		Engine.Tap(card);                  // the empty card opens the editor
		Engine.Run(0.2f);
		Assert.Equal("editor", SceneManager.GetActiveScene().name);
		Engine.Tap(easy.gameObject);       // the EASY tab, then the next skin
		Engine.Run(0.1f);
		Engine.Tap(easy.right);
		Engine.Run(0.3f);
		Assert.Equal(1, pay.skin_num);
		Assert.Equal(manager_skin.etype.easy, pay.type);
		Assert.Equal("500", pay.Total.text);

		Engine.Tap(pay.button_pay);        // too little money
		Assert.Equal("error", pay.button_pay.GetComponent<Animator>().lastTrigger);
		Assert.Equal(400, mt.money);
		mt.AddMoney(600);
		Engine.Tap(pay.button_pay);
		Engine.Run(0.2f);
		Assert.Equal(500, mt.money);
		Assert.Equal("patterns_construct", SceneManager.GetActiveScene().name);
		Engine.Frame();
		Assert.False(cards[0].isEmpty);
		Assert.True(cards[0].gselect.activeSelf);

		On("game", Match.Build);
		SceneManager.LoadScene("game");
		Engine.Frame();
		manager_skin piece = Object.FindObjectsOfType<manager_skin>().First(s => s.GetComponent<fishka>().player == mt.eplayer.player1);
		Assert.Same(MSD.Instance.Easy[1], piece.skin1.sprite);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DesignIsSelectedAndDeleted()
	{
		Fresh(0);
		PlayerPrefs.SetInt("cardconstruct_1empty", 1);
		PlayerPrefs.SetString("typecardconstruct_1", "flags");
		PlayerPrefs.SetInt("numskincardconstruct_1", 3);
		PlayerPrefs.SetInt("cardconstruct_2empty", 1);
		PlayerPrefs.SetString("typecardconstruct_2", "easy");
		PlayerPrefs.SetInt("numskincardconstruct_2", 2);
		PlayerPrefs.SetString("selectconscruct", "cardconstruct_1");
		Cards();
		Engine.Frame();

		Engine.Tap(cards[1].button);                       // select the second design
		Assert.Equal("cardconstruct_2", PlayerPrefs.GetString("selectconscruct"));
		Assert.Equal("easy", PlayerPrefs.GetString("type_skin"));
		Assert.Equal(2, PlayerPrefs.GetInt("num_skin"));
		Engine.Frame();
		Assert.False(cards[0].gselect.activeSelf);
		Assert.Equal(loc.get("select"), cards[0].button_text.text);
		Engine.Tap(cards[1].button);                       // already selected
		Assert.Equal("error", cards[1].button.GetComponent<Animator>().lastTrigger);

		Engine.Tap(cards[1].gclear);                       // delete it: yes
		win dialog = Object.FindObjectOfType<win>();
		Assert.Equal(loc.get("deletefull"), dialog.text.text);
		Engine.Tap(dialog.yes);
		Engine.Run(0.4f);
		Assert.Equal("clear", cards[1].GetComponent<Animator>().lastTrigger);
		cards[1].SendMessage("Clear");                     // the "clear" clip's event
		Engine.Frame();
		Assert.True(cards[1].isEmpty);
		Assert.Equal(0, PlayerPrefs.GetInt("cardconstruct_2empty"));
		Assert.Equal("cardconstruct_1", PlayerPrefs.GetString("selectconscruct"));
		Assert.Equal("flags", PlayerPrefs.GetString("type_skin"));
		Assert.Equal(3, PlayerPrefs.GetInt("num_skin"));
		Assert.Empty(Engine.Errors);
	}

	// ---- a design's parameters ----

	// the upgrade window: its own scene (shown at once, closing goes back) or a hidden panel of the design shop
	static UpgradeWindow Window(bool scene)
	{
		Engine.Spawn<MSD>("MSD");
		UpgradeWindow w = Held<UpgradeWindow>("upgrade");
		w.isAwakeShow = w.setToGameParam = scene;
		if (!scene) w.returnBtn = null;
		w.closeBtn.gameObject.SetActive(true);
		w.closeBtn.gameObject.AddComponent<BoxCollider2D>();
		w.gameObject.SetActive(true);
		return w;
	}

	[Fact]
	public void DesignParametersAreShownKeptForTheMatchAndClosed()
	{
		Fresh(0);
		PlayerPrefs.SetString("active_pattern", "easy1");
		mt.sreturn.Add("patterns_construct");
		UpgradeWindow w = Window(true);
		Engine.Frame();
		Assert.True(w.content.activeSelf && mt.cliclLock);
		Assert.Equal(new[] { 5, 5, 0 }, w.element.info.paramsUpgrade.Select(p => p.cur));
		Assert.Equal(new[] { 35, 25, 10 }, w.element.info.paramsUpgrade.Select(p => p.max));
		Assert.Equal(5, Prefs.GetInt("ForceCard"));
		Assert.Equal(5, Prefs.GetInt("AccuracyCard"));
		Assert.Equal(0, Prefs.GetInt("TimeCard"));

		Engine.Tap(w.closeBtn);                            // back where it was opened from
		Assert.Equal("patterns_construct", SceneManager.GetActiveScene().name);
		Assert.False(mt.cliclLock);

		UpgradeWindow panel = Window(false);               // in the design shop, opened from a design's card
		PatternUpgradeElement shopCard = Engine.Spawn<PatternUpgradeElement>("card");
		shopCard.gameObject.AddComponent<BoxCollider2D>();
		Engine.Frame();
		Engine.Tap(shopCard);
		Assert.True(panel.isShow);
		Assert.Equal(0, shopCard.info.paramsUpgrade[0].max);
		Engine.Tap(panel.closeBtn);
		Assert.False(panel.content.activeSelf || mt.cliclLock);
		Assert.Equal(new[] { 35, 25, 10 }, shopCard.info.paramsUpgrade.Select(p => p.max));

		mt.user1.SetParamCard(0, 0, 0);                    // the next match
		On("game", Match.Build);
		SceneManager.LoadScene("game");
		Engine.Frame();
		Assert.Equal((5, 5, 0), (mt.user1.force, mt.user1.accuracy, mt.user1.time));
		Assert.Empty(Engine.Errors);
	}
}
