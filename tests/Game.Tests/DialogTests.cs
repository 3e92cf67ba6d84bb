using System;
using System.Globalization;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Dialogs and bonuses ("[dialogs]"): seven days, slot machine, free and ad spins, bonus cards, gift box, reward video,
// coins for an ad after a match, promo code, out of hints, the low-hints offer, rate the app.
public class DialogTests
{
    // A player past the first launch, input unlocked.
    static void Fresh()
    {
        // LoadUserStat runs after Reset so that mt's fields come from the cleared prefs and not
        // from an earlier test.
        Engine.Reset();
        mt.LoadUserStat();
        mt.cliclLock = false;
        mt.isFirstLaunch = false;
    }

    // As if `seconds` had gone by for a running Timer: Timer reads the system clock and looks at its list every
    // half second of real time, so the timer's end is moved back and the test waits for that look.
    static void Pass(string timer, int seconds)
    {
        Timer.Instance.GetTimer(timer).time -= seconds;
        // 510 ms is a little over the half second, so at least one of Timer's looks falls inside
        // the wait. The frame after it lets components see the ended timer.
        System.Threading.Thread.Sleep(510);
        Engine.Frame();
    }

    /// <summary>
    /// Runs frames until done holds or `seconds` of Time.time pass. done is checked once more at
    /// the end, so a success on the last frame still counts.
    /// </summary>
    static bool Until(Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done() && Time.time < end) Engine.Frame();
        return done();
    }

    /// <summary>
    /// The date as MM/dd/yyyy in the invariant culture, the form written to daySevenDays below.
    /// Day(1) is yesterday.
    /// </summary>
    static string Day(int daysAgo) => DateTime.Now.AddDays(-daysAgo).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

    [Fact]
    public void SevenDaysGivesTheDaysGemsOnceADayAndStartsOverAfterAMissedDay()
    {
        Fresh();
        // the menu's window; the very first launch shows no reward
        sevenDays held = Engine.Spawn<sevenDays>("sevenDays");
        Assert.True(sevenDays.isnoShow);
        held.countGemsFromDays = new[] { 1, 2, 3, 4, 5, 6, 10 };
        held.days = Enumerable.Range(0, 7).Select(i => Engine.Spawn<dayFromSevenDays>("day" + i)).ToArray();
        held.colorNowDayBox = new Color32(255, 0, 0, 255);
        held.colorLastDayBox = new Color32(0, 0, 255, 255);
        // held is a template. Each Launch clones it, so every launch runs the window's start-up
        // anew.
        held.gameObject.SetActive(false);

        // a later launch (a new session) with the streak kept from an earlier day; the gems the window gives
        int Launch(string lastDay, int lastNum)
        {
            if (lastDay != null)
            {
                PlayerPrefs.SetString("daySevenDays", lastDay);
                PlayerPrefs.SetInt("numDayFromSevenDays", lastNum);
            }
            // isnoShow is static and the first window set it. It is cleared so the clone may show.
            sevenDays.isnoShow = false;
            sevenDays w = Object.Instantiate(held);
            w.win.gameObject.SetActive(true);
            w.gameObject.SetActive(true);
            Engine.Frame();
            // A destroyed window compares equal to null, so a launch whose window has gone pays 0.
            if (w == null) return 0;
            int gems = mt.gems;
            Engine.Tap(w.win.yes);
            Assert.True(w.animSlotMachine.gameObject.activeSelf && !w.animSlotMachine.isHide);
            // Unlocked again before the next launch taps.
            mt.cliclLock = false;
            return mt.gems - gems;
        }

        Assert.Equal(1, Launch(null, 0));
        Assert.Equal(0, Launch(null, 0));              // the same day again: nothing
        // numDayFromSevenDays holds the index of the last paid day. Yesterday with 0 pays index 1,
        // which is 2 gems. With 5 it pays index 6, which is 10 gems. With 6 it wraps to index 0,
        // which is 1 gem.
        Assert.Equal(2, Launch(Day(1), 0));           // the next day
        Assert.Equal((Color)held.colorNowDayBox, held.days[1].boxDay.color);
        Assert.Equal((Color)held.colorLastDayBox, held.days[0].boxDay.color);
        Assert.Equal(10, Launch(Day(1), 5));          // the seventh day
        Assert.Equal(1, Launch(Day(1), 6));           // after the seventh, day one again
        Assert.Equal(1, Launch(Day(2), 3));           // a missed day starts over
        // 1 + 0 + 2 + 10 + 1 + 1 = 15, so each payout reached the prefs and not only mt.gems.
        Assert.Equal(15, Prefs.GetInt("gems"));
        Assert.Empty(Engine.Errors);
    }

    // The slot machine window as the menu holds it: three cells paying 100, 200, 300 coins.
    static slotMachine Slot(slotMachine s)
    {
        s.widthCell = 1f;
        s.spinBall.gameObject.AddComponent<BoxCollider2D>();
        s.countGems.gameObject.AddComponent<Animator>();
        foreach (slotCell.echance c in new[] { slotCell.echance.low, slotCell.echance.mid, slotCell.echance.hi })
        {
            slotCell cell = Engine.Spawn<slotCell>("cell" + c);
            cell.chance = c;
            // count is 100 × (the enum's value + 1), giving the 100, 200 and 300 named above.
            cell.count = 100 * ((int)c + 1);
            cell.transform.SetParent(s.transform, false);
            s.cells.Add(cell);
        }
        return s;
    }

    /// <summary>
    /// selectedNumCell indexes cells in the order Slot added them. The expected pay is that cell's
    /// count, wherever the spin stops.
    /// </summary>
    static int Prize(slotMachine s) => s.cells[s.selectedNumCell].count;

    [Fact]
    public void SlotMachineSpinCostsAGemAndPaysWithNoGemsTheCrystalStoreOpens()
    {
        Fresh();
        Prefs.SetInt("firstgame", 1);
        Prefs.SetInt("gems", 1);
        // Reloaded so that mt.gems reads the gem just written.
        mt.LoadUserStat();
        settingsMainMenu menu = Engine.Spawn<settingsMainMenu>("settings");
        menu.sound.AddComponent<SpriteRenderer>();
        menu.lang.AddComponent<SpriteRenderer>();
        menu.btnSlotMachine.AddComponent<Animator>();
        slotMachine s = Slot(menu.animSlotWindow);
        Engine.Frame();

        Engine.Tap(menu.btnSlotMachine);
        Assert.True(s.gameObject.activeSelf && !s.isHide);
        Engine.Tap(s.spinBall);
        // The gem is taken at the tap, before the spin ends.
        Assert.Equal(0, Prefs.GetInt("gems"));
        Assert.True(Until(() => mt.money > 0, 20f));
        Assert.Equal(Prize(s), mt.money);

        Engine.Tap(s.spinBall);                       // no gems left
        Assert.Equal("nogems", s.spinBall.lastTrigger);
        Engine.Run(1.1f);
        Assert.Equal("store_inapp", SceneManager.GetActiveScene().name);
        Assert.Equal("InApp.Cristals", TabSystem.openTab);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FreeSpinOnceUntilItsTimerEndsAndASpinForAFinishedAd()
    {
        Fresh();
        slotMachine s = Slot(Engine.Spawn<slotMachine>("slot"));
        FreeSpin free = Engine.Spawn<FreeSpin>("free");
        TimerUISystem cooldown = Engine.Spawn<TimerUISystem>("freeTimer");   // on the same button
        cooldown.timerName = "freeSpin";
        // 43200 s is 12 hours. The free spin schedules a notification with the same number.
        cooldown.timerLenght = 43200;
        SlotAds ad = Engine.Spawn<SlotAds>("ad");
        ad.btn = Engine.Spawn<BtnSystem>("adBtn");
        foreach (BtnSystem b in new[] { free.btn, ad.btn })
        {
            b.gameObject.AddComponent<BoxCollider2D>();
            b.gameObject.SetActive(true);
        }
        Engine.Frame();
        var notes = Singleton<AndroidNotificationManager>.Instance.Scheduled;

        Engine.Tap(free.btn);
        Assert.True(Until(() => mt.money > 0, 20f));
        Assert.Equal(Prize(s), mt.money);
        Assert.Equal(0, mt.gems);
        Assert.Equal(43200, notes.Single().Time);

        int money = mt.money;
        Engine.Tap(free.btn);                          // again before the timer ends: nothing
        Engine.Run(15f);
        Assert.Equal(money, mt.money);
        Assert.False(free.btn.isActive);
        // Moving the end back by the whole 12 hours makes the timer due at its next look.
        Pass("freeSpin", 43200);
        Assert.True(free.btn.isActive);

        Engine.Tap(ad.btn);                            // no ad ready: no spin
        Engine.Run(15f);
        Assert.Equal(money, mt.money);
        Advertisement.testReady = true;
        Engine.Tap(ad.btn);
        Assert.True(Until(() => mt.money > money, 20f));
        Assert.Equal(money + Prize(s), mt.money);
        Assert.Equal(30, notes.Last().Time);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BonusCardPaysWhenItsTimeIsUpNotBefore()
    {
        Fresh();
        bonus_card card = Engine.Spawn<bonus_card>("card");
        card.timerName = "moneyFree";
        card.secondsToNew = 3600;
        card.TypeBonus.bonus = bonus_card.Bonus.ebonus.money;
        card.TypeBonus.count = 500;
        Animator button = card.button.AddComponent<Animator>();
        Engine.Frame();
        Assert.Equal(loc.get("getBonus"), card.buttonText.text);

        Engine.Tap(card.button);
        Engine.Tap(card.button);                       // a second tap before the bonus comes: still one bonus
        Engine.Run(0.4f);
        Assert.Equal(500, Prefs.GetInt("money"));
        // The bonus timer restarted at 3600 s and under half a second has run, so it reads 59
        // minutes and some seconds.
        Assert.StartsWith("59:", card.time.text);
        Engine.Tap(card.button);
        Engine.Run(0.4f);
        Assert.Equal("error", button.lastTrigger);
        Assert.Equal(500, Prefs.GetInt("money"));

        Pass("moneyFree", 3600);
        Engine.Tap(card.button);
        Engine.Run(0.4f);
        // 500 twice: once for the first pair of taps, once after the hour.
        Assert.Equal(1000, Prefs.GetInt("money"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GiftBoxGivesAPrizeThroughTheGiftDialogThenOnlyForAnAd()
    {
        Fresh();
        PrizeGiftSystem box = Engine.Spawn<PrizeGiftSystem>("giftBox");
        box.gameObject.AddComponent<BoxCollider2D>();
        box.bonusObj.AddComponent<Animator>();
        box.timerName = "PrizeMainMenu";
        box.secondTimer = 3600;
        box.prizes.Add(new PrizeGiftItem(PrizeGiftItem.EType.Cristal, 5) { chance = 100 });   // the top of its range
        Engine.Frame();
        win Open() { Engine.Tap(box); return Object.FindObjectOfType<win>(); }

        Engine.Tap(Open().yes);
        Assert.Equal(5, Prefs.GetInt("gems"));
        Assert.Equal("5", box.countText.text);
        win w = Open();
        Engine.Frame();
        Assert.True(w.isDisableYes);                   // the next prize is an hour away
        Engine.Tap(w.yes);
        Assert.Equal(5, Prefs.GetInt("gems"));
        Engine.Tap(w.no);                              // watch: no ad ready
        Assert.Equal(5, Prefs.GetInt("gems"));
        Advertisement.testReady = true;
        Engine.Tap(Open().no);
        // 5 from the first prize and 5 for the ad. The hour's wait does not hold back the ad's
        // prize.
        Assert.Equal(10, Prefs.GetInt("gems"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RewardVideoGivesCoinsOnlyForAFinishedVideo()
    {
        Fresh();
        rewardVideo video = Engine.Spawn<rewardVideo>("video");
        video.gameObject.AddComponent<BoxCollider2D>();
        video.gameObject.AddComponent<Animator>();
        Engine.Frame();
        Assert.Equal("no video", video.descr.text);
        Engine.Tap(video);
        Assert.Equal(0, Prefs.GetInt("money"));
        Advertisement.testReady = true;
        Engine.Tap(video);
        Assert.Equal(50, Prefs.GetInt("money"));
        Assert.Empty(Engine.Errors);
    }

    // A match against the AI (stake 100, first to 3) that main ends at 3:0 with `stars` stars picked up.
    static main Won(int stars)
    {
        mt.mode = mt.fmode = gameModes.emodes.ai;
        mt.bid = 100;
        mt.maxGoals = 3;
        mt.cliclLock = false;
        SceneManager.LoadScene("game");
        Match.Build();
        main m = Object.FindObjectOfType<main>();
        BtnSystem ads = m.EndLevel.starBar.btnAds;
        ads.gameObject.AddComponent<BoxCollider2D>();
        ads.gameObject.SetActive(true);
        m.EndLevel.starBar.gameObject.SetActive(true);
        Engine.Frame();
        starBar.instance.starsCount = stars;
        mt.scoreP1 = 3;
        mt.scoreP2 = 0;
        // At 3:0 with maxGoals 3, ExitGoal ends the match without a goal being played.
        m.ExitGoal();
        Engine.Frame();
        return m;
    }

    [Fact]
    public void CoinsForAFinishedAdAtTheEndOfAMatch()
    {
        Fresh();
        starBarEndGame bar = Won(2).EndLevel.starBar;
        int money = mt.money;
        Assert.Equal("100", bar.countCoinsText.text);  // half of the 200 won, for two stars
        Assert.True(bar.content.activeSelf);
        Engine.Tap(bar.btnAds);
        Assert.Equal(money, mt.money);
        Advertisement.testReady = true;
        Engine.Tap(bar.btnAds);
        Assert.Equal(money + 100, Prefs.GetInt("money"));
        // The content hides once paid, so the ad pays once per match.
        Assert.False(bar.content.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PromoCodePaysOnceAndAWrongCodeIsRefused()
    {
        Fresh();
        gift button = Engine.Spawn<gift>("gift");
        button.gameObject.AddComponent<BoxCollider2D>();
        button.code1 = "HOCKEY";
        button.code2 = "PUCK";
        Engine.Frame();
        codeEnter Open(string typed)
        {
            Engine.Tap(button);
            codeEnter c = Object.FindObjectOfType<codeEnter>();
            Engine.Type(typed);
            Assert.Equal(typed, c.code.text);
            Engine.Tap(c.ok);
            return c;
        }

        codeEnter box = Open("HOCKEI");
        Assert.Equal(loc.get("wrongcode"), box.title.text);
        Assert.Equal(0, Prefs.GetInt("money"));
        // The refused box stays open and takes a new code without reopening.
        Engine.Type("PUCK");
        Engine.Tap(box.ok);
        // A destroyed object compares equal to null, so this shows that a right code closes the
        // box.
        Assert.True(box == null);
        Assert.Equal(1000, Prefs.GetInt("money"));
        win gift = Object.FindObjectOfType<win>();
        Assert.Equal("+1000", gift.text.text);
        Engine.Tap(gift.yes);

        box = Open("PUCK");                            // used already
        Assert.Equal(loc.get("wrongcode"), box.title.text);
        Engine.Tap(box.cancel);
        Assert.True(box == null && !mt.cliclLock);
        Assert.Equal(1000, Prefs.GetInt("money"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OutOfHintsFreeHintsOnceAnHourOrTheStore()
    {
        main m = MatchTests.OpenIdleAi(hints: 0);
        inappingame Window()                           // the hint button at 0 hints opens the window, each time
        {
            Engine.Tap(m.b_pricel);
            Engine.Frame();
            return Object.FindObjectOfType<inappingame>();
        }

        inappingame window = Window();                 // the first hour's free hints not yet due: refused
        Assert.True(mt.cliclLock);
        Engine.Tap(window.freeHints);
        Assert.Equal("error", window.freeHints.GetComponent<Animator>().lastTrigger);
        Assert.Equal(0, Prefs.GetInt("hints"));
        // An hour on, the free hints' timer is due.
        Pass("freeHints", 3600);
        Engine.Tap(window.freeHints);
        Engine.Run(0.7f);
        Assert.Equal(3, Prefs.GetInt("hints"));
        Assert.True(window.winINN == null && !mt.cliclLock);

        // Back to 0 hints, since only at 0 does the hint button open the window.
        mt.RemoveHints(3);                             // used up again
        window = Window();
        Engine.Tap(window.shop);
        Engine.Run(0.7f);
        win exit = Object.FindObjectOfType<win>();
        Assert.Equal(loc.get("exitfull"), exit.text.text);
        Engine.Tap(exit.yes);
        Assert.Equal("store_inapp", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LowHintsOfferBeforeAGameOncePerSixHoursThenTheGameOpens()
    {
        Fresh();
        Prefs.SetBool("TutorialFromFirstGame", true);
        InappOffers offer = null;
        // the game-mode menu: the offer and the AI button; true when the offer shows
        bool Play()
        {
            mt.cliclLock = false;
            SceneManager.LoadScene("GameModes");
            offer = Engine.Spawn<InappOffers>("offers");
            gameModes button = Match.ModeButton(gameModes.emodes.ai);
            button.isOpenInappOffer = true;
            Engine.Tap(button.button);
            // Half a second is enough for the game scene to load when no offer holds it back.
            Engine.Run(0.5f);
            return SceneManager.GetActiveScene().name == "GameModes";
        }

        Assert.True(Play());
        Assert.True(offer.content.activeSelf);
        Engine.Tap(offer.close);
        Assert.False(offer.content.activeSelf);            // closed, and the game opens
        Engine.Run(0.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.False(Play());                          // within six hours: the game opens at once
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        // 21600 s is 6 hours, the wait between offers.
        Pass("inapphints", 21600);
        Assert.True(Play());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RateTheAppRateLaterOrAlreadyRatedIsRemembered()
    {
        Fresh();
        rateme button = Engine.Spawn<rateme>("rateme");
        button.gameObject.AddComponent<BoxCollider2D>();
        button.urlinit = "market://details?id=com.sylazo.minihockey";
        Engine.Frame();
        win Open() { Engine.Tap(button); return Object.FindObjectOfType<win>(); }

        Engine.Tap(Open().no);                         // later
        Assert.False(Prefs.GetBool("reatemeyes"));
        Assert.Null(Application.openedURL);
        Engine.Tap(Open().yes);                        // rate
        Assert.True(Prefs.GetBool("reatemeyes"));
        Assert.Equal(button.urlinit, Application.openedURL);
        // Cleared so that the next check proves a new open, not the one before.
        Application.openedURL = null;
        Assert.Null(Open());                           // rated: the store page at once
        Assert.Equal(button.urlinit, Application.openedURL);

        // after the second win the end screen asks; "already rated" is remembered
        Prefs.SetBool("reatemeyes", false);
        // The win played next counts on top of this: 1 becomes 2, the second win, which asks.
        Prefs.SetInt("countWinGameToMessage", 1);
        Won(0);
        win ask = Object.FindObjectOfType<win>();
        Assert.Equal("Уже оценил", ask.tCancel.text);
        Engine.Tap(ask.cancel);
        Assert.True(Prefs.GetBool("reatemeyes"));
        Prefs.SetInt("countWinGameToMessage", 9);
        Won(0);
        Assert.Null(Object.FindObjectOfType<win>());   // the tenth win asks no more
        Assert.Empty(Engine.Errors);
    }
}
