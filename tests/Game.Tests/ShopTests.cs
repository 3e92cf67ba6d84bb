using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using SA.IOSNative.StoreKit;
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
        // Money goes in through the prefs, and LoadUserStat reads it into mt.
        Prefs.SetInt("money", money);
        mt.LoadUserStat();
        mt.cliclLock = false;
        // Leaves no scene to go back to from an earlier test.
        mt.sreturn.Clear();
    }

    // built inactive, set up by the caller, then shown (Awake runs)
    static T BeforeAwake<T>(string name) where T : Component => Engine.Spawn<Held<T>>(name).item;

    static GameObject Sprite(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<SpriteRenderer>();
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    /// <summary>
    /// The handler stays subscribed, so the scene is built again on every later load of it.
    /// </summary>
    static void On(string scene, Action build) => SceneManager.sceneLoaded += (s, m) => { if (s.name == scene) build(); };

    static T Ui<T>(T c, params GameObject[] buttons) where T : Component
    {
        // The tests read the Animator's last trigger to see a refusal.
        foreach (GameObject b in buttons) { b.AddComponent<Animator>(); b.AddComponent<SpriteRenderer>(); }
        return c;
    }

    // ---- designs ----

    static card_construct[] cards;

    // "patterns_construct": the design cards (an empty card opens the editor, the scene "editor")
    static void Cards()
    {
        Engine.Spawn<MSD>("MSD");
        card_construct t = BeforeAwake<card_construct>("card");
        t.scene = "editor";
        Ui(t, t.button, t.gameObject);
        t.gameObject.AddComponent<BoxCollider2D>();
        cards = new card_construct[2];
        for (int i = 0; i < 2; i++)
        {
            // Copies of the inactive card start inactive, so each gets its id and place before its
            // Awake runs on SetActive.
            cards[i] = Object.Instantiate(t.gameObject).GetComponent<card_construct>();
            cards[i].id = "cardconstruct_" + (i + 1);
            // The cards sit 5 units apart and off the template's spot, so a tap lands on one card.
            cards[i].transform.position += new Vector3(0f, 5f * i + 5f, 0f);
            cards[i].gameObject.SetActive(true);
        }
    }

    [Fact]
    public void DesignIsMadeInTheEditorPaidAndUsedInTheMatch()
    {
        // 100 short of the 10 000 the 3D skin costs.
        Fresh(9900);
        bdsekect d3D = null;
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
                // Each tab is detached but keeps its world position, so it is tapped on its own.
                tab[i].transform.SetParent(null, true);
                bdsekect b = tab[i].AddComponent<bdsekect>();
                b.type = type[i];
                b.spref = item;
                b.msd = MSD.Instance;
                b.width = 2f;
                b.right = new GameObject("right" + i);
                // Each tab's next-skin button gets its own spot, clear of the tabs.
                b.right.transform.position = new Vector3(-10f, i, 0f);
                b.right.AddComponent<BoxCollider2D>();
            }
            d3D = tabs.D3D.GetComponent<bdsekect>();
        });
        SceneManager.LoadScene("patterns_construct");
        Engine.Frame();
        card_construct card = cards[0];
        Assert.True(card.create.activeSelf);

        Engine.Tap(card);                  // the empty card opens the editor
        Engine.Run(0.2f);
        Assert.Equal("editor", SceneManager.GetActiveScene().name);
        Engine.Tap(d3D.gameObject);        // the 3D tab, then the next skin
        Engine.Run(0.1f);
        Engine.Tap(d3D.right);
        Engine.Run(0.3f);
        // One step right from skin 0.
        Assert.Equal(1, pay.skin_num);
        Assert.Equal(manager_skin.etype.d3D, pay.type);
        Assert.Equal("10 000", pay.Total.text);

        Engine.Tap(pay.button_pay);        // too little money
        Assert.Equal("error", pay.button_pay.GetComponent<Animator>().lastTrigger);
        Assert.Equal(9900, mt.money);
        // 9900 + 600 = 10 500, and paying 10 000 leaves 500.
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
        // The piece uses skin 1 of the 3D sets, the one paid for.
        Assert.Same(MSD.Instance.S3dS1[1], piece.skin1.sprite);
        Assert.Same(MSD.Instance.S3dS2[1], piece.skin2.sprite);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DesignIsSelectedAndDeleted()
    {
        Fresh(0);
        // Two saved designs: card 1 is flags skin 3 and selected, card 2 is easy skin 2.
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
        // Selecting copies the card's type and skin number to type_skin and num_skin.
        Assert.Equal("easy", PlayerPrefs.GetString("type_skin"));
        Assert.Equal(2, PlayerPrefs.GetInt("num_skin"));
        Engine.Frame();
        Assert.False(cards[0].gselect.activeSelf);
        // The card no longer selected offers selecting again.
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
        // Deleting the selected design hands the selection back to card 1, with its type and skin.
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
        UpgradeWindow w = BeforeAwake<UpgradeWindow>("upgrade");
        // In its own scene the window shows at Awake and writes the parameters for the match. As a
        // panel it has no return button.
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
        // The scene the window's close returns to.
        mt.sreturn.Add("patterns_construct");
        UpgradeWindow w = Window(true);
        Engine.Frame();
        Assert.True(w.content.activeSelf && mt.cliclLock);
        // The "easy1" pattern has 5, 5, 0 of at most 35, 25, 10, and the same current values go to
        // the prefs.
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

        // Zeroed, so the match has to set them from what the window kept.
        mt.user1.SetParamCard(0, 0, 0);                    // the next match
        On("game", Match.Build);
        SceneManager.LoadScene("game");
        Engine.Frame();
        Assert.Equal((5, 5, 0), (mt.user1.force, mt.user1.accuracy, mt.user1.time));
        Assert.Empty(Engine.Errors);
    }

    // ---- rinks and formations ----

    static fields_card Rink(int n, int coins, bool free)
    {
        fields_card c = Engine.Spawn<fields_card>("field" + n);
        c.field_num = n;
        c.coins = coins;
        c.isFree = free;
        return Ui(c, c.button);
    }

    [Fact]
    public void RinkIsBoughtSelectedAndUsedInTheMatch()
    {
        Fresh(200);
        // 200 money against a 300 price.
        fields_card free = Rink(0, 0, true), dear = Rink(2, 300, false);
        Engine.Run(0.2f);
        Engine.Tap(free.button);
        Assert.Equal("field_0", PlayerPrefs.GetString("field_active"));
        Engine.Tap(dear.button);                           // too little money
        Assert.Equal("error", dear.button.GetComponent<Animator>().lastTrigger);
        Assert.Equal(200, mt.money);
        Assert.Equal("300", dear.text_button.text);

        // 200 + 800 = 1000, and paying 300 leaves 700.
        mt.AddMoney(800);
        Engine.Tap(dear.button);
        Engine.Frame();
        Assert.Equal(700, mt.money);
        Assert.Equal(1, PlayerPrefs.GetInt("isBuy-field_2"));
        Assert.Equal(loc.get("selected"), dear.text_button.text);
        Assert.Equal(loc.get("select"), free.text_button.text);

        manager_fields rink = BeforeAwake<manager_fields>("rink");  // the match's rink
        rink.fields = new[] { new Sprite(), new Sprite(), new Sprite() };
        rink.gameObject.SetActive(true);
        // The match's rink takes the background of rink 2, the one selected.
        Assert.Same(rink.fields[2], rink.backgroundLeft.sprite);
        Assert.Empty(Engine.Errors);
    }

    static poshop Formation(int n, int coins, bool free = false, bool manual = false)
    {
        poshop c = Engine.Spawn<poshop>("pos" + n);
        c.pos_num = n;
        c.coins = coins;
        c.isFree = free;
        c.isManual = manual;
        // Four pieces, one for each place of the formation.
        c.plobjs = Enumerable.Range(1, 4).Select(i => new GameObject("piece" + i)).ToArray();
        return Ui(c, c.button);
    }

    // the in-app store: one tab a currency
    static TabSystem Store()
    {
        TabSystem t = Engine.Spawn<TabSystem>("tabs");
        // The tab order is coins 0, hints 1, crystals 2.
        t.tabs = new[] { "InApp.Coins", "InApp.Hints", "InApp.Cristals" }.Select(n => new GameObject(n)).ToArray();
        return t;
    }

    [Fact]
    public void FormationIsBoughtSelectedAndUsedInTheMatch()
    {
        Fresh(1000);
        poshop owned = Formation(0, 0, true), cheap = Formation(3, 500), dear = Formation(5, 5000);
        TabSystem store = null;
        On("store_inapp", () => store = Store());
        Engine.Run(0.2f);
        Engine.Tap(cheap.button);
        // 1000 less the 500 price.
        Assert.Equal(500, mt.money);
        Assert.Equal(1, Prefs.GetInt("isBuy-pos_3"));
        Assert.Equal("pos_3", Prefs.GetString("pos_active"));
        Engine.Tap(owned.button);
        Assert.Equal("pos_0", Prefs.GetString("pos_active"));
        Engine.Tap(cheap.button);                          // owned now: selected, not paid again
        Assert.Equal(500, mt.money);
        // pos_selected holds the number, while pos_active holds the name.
        Assert.Equal(3, Prefs.GetInt("pos_selected"));

        Animator refused = dear.button.GetComponent<Animator>();
        Engine.Tap(dear.button);                           // too little money: the store's coins tab
        Assert.Equal("error", refused.lastTrigger);
        Engine.Frame();
        Assert.Equal("store_inapp", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { true, false, false }, store.tabs.Select(t => t.activeSelf));
        Assert.Equal(500, mt.money);

        On("game", Match.Build);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a phone that writes decimals with a comma
        SceneManager.LoadScene("game");
        Engine.Frame();
        // The culture is set back right after the load, so only the scene's loading runs under it.
        CultureInfo.CurrentCulture = culture;
        manager_position piece = Object.FindObjectsOfType<manager_position>().First(m => m.GetComponent<fishka>().player == mt.eplayer.player1);
        Assert.Equal(new Vector2(-3.5f, 0.6f), piece.pos[3]);                   // piece 1 in positions.xml
        Assert.Equal(3, piece.cp);
        // The piece stands at twice its position: (-3.5, 0.6) becomes (-7, 1.2).
        Assert.Equal(piece.pos[3] * 2f, (Vector2)piece.transform.localPosition);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ManualFormationIsEditedAndGivenToAPresetSlot()
    {
        Fresh(0);
        poshop manual = null;
        editor_lock locked = null;
        PrepareCardPositions slot = null;
        GameObject save = null;
        On("store_positions", () =>
        {
            // Formation 1001, free and manual.
            manual = Formation(1001, 0, true, true);
            locked = Engine.Spawn<editor_lock>("editor");
        });
        On("prepare", () =>
        {
            slot = Engine.Spawn<PrepareCardPositions>("prepare0");
            slot.id = "prepare0";
            slot.sceneToLoadFromPositions = "store_positions";
            slot.ObjList = Enumerable.Range(1, 4).Select(i => new GameObject("piece" + i)).ToList();
            slot.selectBtn.gameObject.SetActive(true);
            slot.selectBtn.gameObject.AddComponent<BoxCollider2D>();
        });
        On("strategy_editor", () =>
        {
            save = new GameObject("save");
            save.AddComponent<BoxCollider2D>().transform.position = new Vector3(5f, 5f, 0f);
            for (int i = 1; i <= 4; i++)
            {
                GameObject piece = new GameObject("piece" + i);
                piece.SetActive(false);
                piece.AddComponent<CircleCollider2D>().radius = 0.5f;
                manager_position m = piece.AddComponent<manager_position>();
                m.isManualEditor = true;
                m.tag = i.ToString();
                m.btnSave = save;
                m.rig = piece.AddComponent<Rigidbody2D>();
                piece.SetActive(true);
            }
        });
        SceneManager.LoadScene("store_positions");
        Engine.Run(0.2f);
        Assert.False(locked.but.enabled);                  // the editor button is locked below level 8
        Assert.True(locked.loc.activeSelf);
        Engine.Tap(manual.button);                         // select the manual formation
        Engine.Frame();
        // A selected manual formation's button offers editing.
        Assert.Equal("Редактировать", manual.text_button.text);

        CultureInfo culture = CultureInfo.CurrentCulture;
        // A comma culture again, for the slot's formation as it loads.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        SceneManager.LoadScene("prepare");                 // a preset slot asks for a formation
        Engine.Frame();
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(-2.64, slot.ObjList[0].transform.localPosition.y, 4);   // piece 1 of formation 0 in positions.xml
        Engine.Tap(slot.selectBtn);
        Engine.Run(0.2f);
        Engine.Tap(manual.button);                         // edit it
        Assert.Equal("strategy_editor", SceneManager.GetActiveScene().name);
        // The drag ends at (-5, -3), which the prefs for piece 1 then hold.
        Engine.Drag(new Vector2(-7f, 0f), new Vector2(-5f, -3f));
        Engine.Tap(save);
        Engine.Frame();

        Assert.True(Prefs.GetBool("isSavePos_1001"));
        Assert.Equal(-5f, Prefs.GetFloat("pos_1001_X_1"));
        Assert.Equal(-3f, Prefs.GetFloat("pos_1001_Y_1"));
        // The slot takes formation 1001, marked manual, and the game goes back to "prepare".
        Assert.Equal(1001, Prefs.GetInt("prepare0"));
        Assert.True(Prefs.GetBool("prepare0Manual"));
        Assert.Equal("prepare", SceneManager.GetActiveScene().name);
        Engine.Frame();
        Assert.Equal(0.69, slot.ObjList[0].transform.localPosition.x, 4);
        Assert.Equal(-2.0, slot.ObjList[0].transform.localPosition.y, 4);
        Assert.Empty(Engine.Errors);
    }

    // ---- the in-app store ----

    [Fact]
    public void CurrencyBarOpensTheStoreOnItsTab()
    {
        Fresh(1234);
        // 10 000 hints show as "unlim".
        mt.AddHints(10000);
        InnapPanel bar = null;
        TabSystem store = null;
        On("menu", () =>
        {
            bar = Engine.Spawn<InnapPanel>("bar");
            bar.sceneInapp = "store_inapp";
            Ui(bar, bar.btnCoins, bar.btnHints, bar.btnGems);
        });
        On("store_inapp", () => store = Store());
        for (int i = 0; i < 3; i++)
        {
            SceneManager.LoadScene("menu");
            Engine.Frame();
            Assert.Equal("1 234", bar.coins.text);
            Assert.Equal("unlim", bar.hints.text);
            // Button i opens the store with tab i alone on.
            Engine.Tap(new[] { bar.btnCoins, bar.btnHints, bar.btnGems }[i]);
            Engine.Frame();
            Assert.Equal("store_inapp", SceneManager.GetActiveScene().name);
            Assert.Equal(i, Array.FindIndex(store.tabs, t => t.activeSelf));
            Assert.Single(store.tabs, t => t.activeSelf);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StorePurchaseIsRefusedUnpaidAndGrantedOnceWhenPaid()
    {
        Fresh(0);
        CardInaap pack = null;
        inapp_pattern hints = null;
        On("store_inapp", () =>
        {
            Engine.Spawn<iosBilling>("billing");
            pack = Engine.Spawn<CardInaap>("pack");
            pack.sku = billing_manager.SKU.funnypack;
            pack.skuIOS = iosBilling.SKU.funnypackh;
            hints = Engine.Spawn<inapp_pattern>("hints");
            hints.skuIOS = iosBilling.SKU.aims50h;
        });
        SceneManager.LoadScene("store_inapp");
        Engine.Run(0.1f);

        Engine.Tap(pack.buttonInapp);                      // unpaid
        Engine.Run(0.1f);
        Assert.Equal("Error: Payment cancelled", IOSNativePopUpManager.lastMessage[1]);
        Assert.Equal(0, mt.money);
        Assert.True(pack.buttonInapp.activeSelf && !pack.buttonPattern.activeSelf);

        // Leaving the store and loading it again.
        SceneManager.LoadScene("menu");                    // the store is opened again
        SceneManager.LoadScene("store_inapp");
        Engine.Run(0.1f);
        // Only the next purchase succeeds.
        PaymentManager.SucceedNextPurchase();
        Engine.Tap(pack.buttonInapp);
        Engine.Run(0.1f);
        // The pack gives 100 000 coins once, and its buy button then gives way to the pattern
        // button.
        Assert.Equal(100000, mt.money);
        Assert.True(Prefs.GetBool("inapp_funnypack"));
        Assert.True(pack.buttonPattern.activeSelf && !pack.buttonInapp.activeSelf);
        win ok = Object.FindObjectOfType<win>();
        Engine.Tap(ok.yes);

        PaymentManager.SucceedNextPurchase();
        Engine.Tap(hints.button);
        Engine.Run(0.1f);
        Assert.Equal(50, mt.numHints);
        // The hints purchase leaves the money as it was.
        Assert.Equal(100000, mt.money);

        Engine.Tap(Object.FindObjectOfType<win>().yes);
        hints.skuIOS = iosBilling.SKU.aimsunlimh;          // not one the game registers: the store does not sell it
        PaymentManager.SucceedNextPurchase();
        Engine.Tap(hints.button);
        Engine.Run(0.1f);
        Assert.Equal("Error: Product not available", IOSNativePopUpManager.lastMessage[1]);
        Assert.Empty(Engine.Errors);
    }
}
