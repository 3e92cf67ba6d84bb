using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The main menu's jobs: first launch, sound, language, own statistics, Play; and mt's economy rules they rest on.
public class MenuTests
{
    // A fresh install: empty store, mt reloaded from it, input unlocked.
    static void Fresh()
    {
        Engine.Reset();
        mt.LoadUserStat();
        mt.cliclLock = false;
        mt.isFacebook = false;
        mt.online = false;
        mt.user1.ico = null;
    }

    // settingsMainMenu as the main menu scene holds it: the sound and language buttons show a sprite.
    static settingsMainMenu Menu()
    {
        settingsMainMenu menu = Engine.Spawn<settingsMainMenu>("settings");
        menu.sound.AddComponent<SpriteRenderer>();
        menu.lang.AddComponent<SpriteRenderer>();
        return menu;
    }

    [Fact]
    public void FirstLaunchGivesCoinsHintsAndDefaultSkinOnce()
    {
        Fresh();
        settingsMainMenu menu = Menu();
        // One frame runs the menu's start-up, which is where a fresh store gets its first-launch
        // gifts.
        Engine.Frame();

        Assert.Empty(Engine.Errors);
        Assert.Equal(1000, mt.money);
        Assert.Equal(20, mt.numHints);
        Assert.Equal("easy", PlayerPrefs.GetString("type_skin"));
        // GetInt also returns 0 for a missing key, so the keys must be present before their sum of
        // 0 means anything.
        Assert.True(PlayerPrefs.HasKey("num_skin") && PlayerPrefs.HasKey("num_base"));
        Assert.Equal(0, PlayerPrefs.GetInt("num_skin") + PlayerPrefs.GetInt("num_base"));
        Assert.Equal("easy0", PlayerPrefs.GetString("active_pattern"));
        Assert.True(Prefs.GetBool("freeHints"));

        // the next launch: nothing is given again
        Object.Destroy(menu.gameObject);
        // Fresh is not called again, so the store from the first launch stays and this acts as a
        // second launch.
        Menu();
        Engine.Frame();
        // Reloaded so that the values asserted come from the store and not from memory.
        mt.LoadUserStat();
        Assert.Empty(Engine.Errors);
        Assert.Equal(1000, mt.money);
        Assert.Equal(20, mt.numHints);
    }

    [Fact]
    public void SoundButtonTogglesSoundAndMusicAndIsSaved()
    {
        Fresh();
        settingsMainMenu menu = Menu();
        Engine.Frame();
        Assert.True(mt.sound);
        Assert.Equal(1f, AudioListener.volume);

        Engine.Tap(menu.sound);
        Assert.False(mt.sound);
        Assert.False(mt.music);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(menu.sound_off, menu.sound.GetComponent<SpriteRenderer>().sprite);
        // Memory is set back to on, so only the saved setting can turn both off again.
        mt.sound = mt.music = true;
        mt.LoadSoundSetting();
        Assert.False(mt.sound);
        Assert.False(mt.music);

        Engine.Tap(menu.sound);
        mt.LoadSoundSetting();
        Assert.True(mt.sound && mt.music);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LanguageButtonsCycleTheSavedLanguageAndTexts()
    {
        Fresh();
        PlayerPrefs.SetString("lang", "Rus");
        settingsMainMenu menu = Menu();
        // This is a second language switcher. Both share the saved "lang" key, so the cycle Rus,
        // Eng, Cze continues whichever one is tapped.
        ChangeLanguage other = Engine.Spawn<ChangeLanguage>("lang");
        other.lang.AddComponent<SpriteRenderer>();
        Engine.Frame();
        Assert.Equal("Играть", loc.get("play"));

        Engine.Tap(menu.lang);
        Assert.Equal("Eng", PlayerPrefs.GetString("lang"));
        Assert.Equal("Eng", menu.tlang.text);
        Assert.Same(menu.eng, menu.lang.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("Play", loc.get("play"));

        Engine.Tap(other.lang);
        Assert.Equal("Cze", PlayerPrefs.GetString("lang"));
        Assert.Equal("Cze", other.tlang.text);
        Assert.Equal("Hrát", loc.get("play"));
        // An unknown id gives this marker text and raises no error.
        Assert.Equal("-noKeyLoc-", loc.get("no such id"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OwnStatisticsShowTheProfile()
    {
        Fresh();
        Prefs.SetString("name", "Alice");
        Prefs.SetInt("wins", 3);
        Prefs.SetInt("countgames", 4);
        Prefs.SetInt("goals", 7);
        // 250 exp: 100 of it reaches level 1, and the remaining 150 of the 200 that level needs
        // show as "150 / 200" and a 0.75 bar. 3 wins in 4 games give 75%.
        Prefs.SetInt("exp", 250);
        mt.LoadUserStat();
        stat s = Engine.Spawn<stat>("stat");
        s.login.AddComponent<SpriteRenderer>();
        Engine.Frame();

        Assert.Empty(Engine.Errors);
        Assert.Equal("Alice", s.namePlayer.text);
        Assert.Equal("1", s.level.text);
        Assert.Equal("150 / 200", s.exp_t.text);
        Assert.Equal(0.75f, s.exp_p.transform.localScale.x, 3);
        Assert.Equal("3", s.win.text);
        Assert.Equal("75%", s.winpr.text);
        Assert.Equal("4", s.totalgames.text);
        Assert.Equal("7", s.goals.text);
    }

    [Fact]
    public void PlayButtonOpensGameModes()
    {
        Fresh();
        stat_in_mainmenu m = Engine.Spawn<stat_in_mainmenu>("stat_in_mainmenu");
        m.play.AddComponent<Animator>();
        Engine.Frame();
        Engine.Tap(m.play);
        Engine.Run(0.5f);

        Assert.Empty(Engine.Errors);
        Assert.Equal("GameModes", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EconomyAndLevelsRaiseEventsAndPersist()
    {
        Fresh();
        var coins = new List<(bool, bool, int)>();
        var levels = new List<(int, int, int)>();
        // The handlers are kept in variables so the finally block can unsubscribe them. Otherwise
        // the static events would keep calling into this test's lists.
        Action<bool, bool, int> onCoins = (a, r, c) => coins.Add((a, r, c));
        Action<int, int, int> onLevel = (l, n, c) => levels.Add((l, n, c));
        mt.onChangeCoins += onCoins;
        mt.onLevelUp += onLevel;
        try
        {
            mt.AddMoney(50);
            mt.RemoveMoney(20);
            // Each event carries whether coins were added, whether they were removed, and the
            // amount.
            Assert.Equal(new[] { (true, false, 50), (false, true, 20) }, coins);
            mt.AddGems(5);
            mt.RemoveGems(2);
            mt.AddHints(3);
            // Adding 3 hints and removing 5 leaves 0, so the count stops at zero.
            mt.RemoveHints(5);
            Assert.Equal(0, mt.numHints);

            mt.AddExp(90);
            Assert.Empty(levels);
            // 90 + 20 = 110 exp gives level 1 with 10 carried over, and 200 needed for the next
            // level.
            mt.AddExp(20);
            Assert.Equal(new[] { (1, 200, 10) }, levels);

            // Setting -1 in memory means the values below can only come from the store: 50 - 20 =
            // 30 coins and 5 - 2 = 3 gems.
            mt.money = mt.gems = mt.total_exp = -1;
            mt.LoadUserStat();
            Assert.Equal(30, mt.money);
            Assert.Equal(3, mt.gems);
            Assert.Equal(1, mt.user1.level);
            Assert.Equal(10, mt.current_exp);

            // 10000 hints and more are unlimited: spending does not lower them
            mt.AddHints(10000);
            mt.RemoveHints(1);
            mt.LoadUserStat();
            Assert.Equal(10000, mt.numHints);
        }
        finally
        {
            mt.onChangeCoins -= onCoins;
            mt.onLevelUp -= onLevel;
        }
    }
}
