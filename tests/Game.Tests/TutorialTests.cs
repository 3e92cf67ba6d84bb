using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The tutorial on the first game, the mini-game and quitting ("[tutorial]").
// Scenes are the example's match (Match.Build) with what "tut1" and the mini-game scene add to it.
public class TutorialTests
{
    static gameModes modeButton;
    static help_manager help;

    // A fresh install with 1000 coins (the tutorial not played yet), input unlocked.
    static void Fresh()
    {
        Engine.Reset();
        Prefs.SetInt("money", 1000);
        mt.LoadUserStat();
        mt.cliclLock = false;
        mt.online = false;
        mt.isFirstLaunch = false;
        mt.isFacebook = false;
        mt.mode = gameModes.emodes.none;
        tutorial.isOpenGame = false;
    }

    static bool Until(Func<bool> done, float seconds)
    {
        // done is checked once more after the loop, so a goal on the final frame still counts. The
        // result is false only on timeout.
        float end = Time.time + seconds;
        while (!done() && Time.time < end) Engine.Frame();
        return done();
    }

    [Fact]
    public void FirstGameOpensTheTutorialWhoseGoalOpensTheChosenGame()
    {
        Fresh();
        // These handlers stay subscribed, so modeButton is looked up again each time "GameModes"
        // loads.
        SceneManager.sceneLoaded += (scene, m) =>
        {
            if (scene.name == "GameModes") modeButton = Match.ModeButton(gameModes.emodes.ai);   // stake 100, first to 3
            if (scene.name == "game") Match.Build();
            if (scene.name == "tut1")
            {
                Match.Build();
                main game = Object.FindObjectOfType<main>();
                game.isTestGame = true;                           // a practice game
                game.ball.GetComponent<ball>().isTutorial = true;
                KickButtons.Instance.isTutorial = true;
                Engine.Spawn<tutorial>("tutorial");
                help = Engine.Spawn<help_manager>("help");
                foreach (Collider2D c in help.GetComponentsInChildren<Collider2D>(true)) c.enabled = false;   // the hand is a picture
            }
        };
        SceneManager.LoadScene("GameModes");
        Engine.Tap(modeButton.button);
        Engine.Run(0.5f);
        Assert.Equal("tut1", SceneManager.GetActiveScene().name);
        Assert.True(Prefs.GetBool("TutorialFromFirstGame"));
        Assert.Equal(1000, mt.money);                             // no stake for the practice
        Assert.True(KickButtons.Instance.content.activeSelf);    // shot buttons shown though accuracy < 10

        // idle: after 10 s the hand points at the piece nearest the puck
        Engine.Run(9f);
        Assert.False(help.hand.activeSelf);
        Engine.Run(1.5f);
        Assert.True(help.hand.activeSelf);
        Assert.Equal("oneshoot", help.anim.lastTrigger);
        Vector2 b = mt.mscript.ball.transform.position;
        // The hint targets the player1 piece closest to the puck. Ties go to the first in fos
        // order.
        fishka nearest = mt.mscript.fos.Where(f => f.player == mt.eplayer.player1).OrderBy(f => Vector2.Distance(f.transform.position, b)).First();
        Assert.Equal((Vector2)nearest.transform.position, (Vector2)help.hand.transform.position);

        // shots until the puck is in goal 2: the chosen game opens and takes the stake
        bool Goal()
        {
            // The player shoots only when ready and aims at goal 2. The loop ends once "game" is
            // active.
            if (SceneManager.GetActiveScene().name == "tut1" && Match.Ready(mt.eplayer.player1)) Match.Shoot(mt.eplayer.player1, "vorota2");
            return SceneManager.GetActiveScene().name == "game";
        }
        Assert.True(Until(Goal, 300f));
        Engine.Frame();
        Assert.Equal(gameModes.emodes.ai, mt.mode);
        // 1000 minus the stake of 100 gives 900. The stake is taken only when the chosen game
        // opens.
        Assert.Equal(900, mt.money);
        Assert.False(tutorial.isOpenGame);

        // the next game opens the mode directly
        SceneManager.LoadScene("GameModes");
        Engine.Tap(modeButton.button);
        Engine.Run(0.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);

        // a first game from the Friend button: the goal opens the invitation box, whose OK opens the match Bob then joins
        GooglePlayManager.LocalPlayerId = "me";
        GP_RemotePlayer bob = new GP_RemotePlayer("bob", "Bob");
        Engine.Spawn<invite_manager>("invite_manager");
        // The flag is cleared so the next first game runs through the tutorial again, this time
        // from the Friend mode.
        Prefs.SetBool("TutorialFromFirstGame", false);
        SceneManager.LoadScene("GameModes");
        // The same button is reused with its mode switched to friend.
        modeButton.modes = gameModes.emodes.friend;
        Engine.Tap(modeButton.button);
        Engine.Run(0.5f);
        Assert.True(Until(Goal, 300f));
        Assert.Equal(gameModes.emodes.friend, mt.mode);
        bob.AcceptInvitation();
        Engine.Frame();
        Assert.True(streaming.connectOK);
        Assert.Empty(Engine.Errors);
    }

    // the mini-game's scene: the rink, pieces and puck of the match, and spawFromMiniGame with its prefabs
    static spawFromMiniGame MiniGame()
    {
        Match.Build();
        GameObject puck = Object.FindObjectOfType<main>().ball;
        puck.GetComponent<ball>().isLocalGame = true;
        puck.AddComponent<PuckClips>();
        GameObject prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        spawFromMiniGame mg = Engine.Spawn<spawFromMiniGame>("miniGame");
        mg.circle = Prefab(prefabs, "miniGameCircle", 1.2f);
        new GameObject("score").AddComponent<TextMesh>().transform.SetParent(mg.circle.transform, false);
        mg.hole = Prefab(prefabs, "miniGameHole", 0.5f);
        mg.bonus = Prefab(prefabs, "miniGameBonus", 0.4f);
        // These 3 steps are the starting count the shot total is built on.
        mg.steps = 3;
        return mg;
    }

    static GameObject Prefab(GameObject holder, string tag, float radius)
    {
        GameObject g = new GameObject(tag);
        g.tag = tag;
        CircleCollider2D c = g.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        c.radius = radius;
        g.AddComponent<Animator>();
        g.transform.SetParent(holder.transform, false);
        return g;
    }

    [Fact]
    public void MiniGameCountsStepsAndScoreAndTheStatisticsShowTheBest()
    {
        Fresh();
        spawFromMiniGame mg = null;
        SceneManager.sceneLoaded += (scene, m) => { if (scene.name == "miniGame") mg = MiniGame(); };
        SceneManager.LoadScene("miniGame");
        Engine.Frame();
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("miniGameCircle").Length);
        Assert.Single(GameObject.FindGameObjectsWithTag("miniGameHole"));
        Assert.Single(GameObject.FindGameObjectsWithTag("miniGameBonus"));

        // the puck at rest in a goal scores 10 once while its clip plays (and 1 as it leaves), then it is put back on the rink
        GameObject puck = mt.mscript.ball;
        // Without PuckClips the clip events do not fire, so the puck stays at rest in the goal. 11
        // is the 10 scored there plus 1 as it leaves.
        Object.Destroy(puck.GetComponent<PuckClips>());
        puck.transform.localPosition = new Vector3(8.9f, 0f, 0f);
        Engine.Run(0.3f);
        Assert.Equal(11, mg.score);
        puck.AddComponent<PuckClips>();
        Engine.Frame();

        // shots at a circle until the steps run out: a stop in a circle gives 3 steps and its score, passing one a step
        int steps = mg.steps, score = 0, stops = 0, passes = 0, shots = 0;
        float ready = 0f;
        Assert.True(Until(() =>
        {
            // A stop adds 3 steps net of the shot and 1 to 5 points. A pass adds a single step.
            if (mg.steps == steps + 3) { Assert.InRange(mg.score - score, 1, 5); stops++; }
            if (mg.steps == steps + 1) passes++;
            steps = mg.steps;
            score = mg.score;
            // A shot waits 0.3 s after the pieces become ready. Any frame that is not ready pushes
            // the wait back.
            if (!Match.Ready(mt.eplayer.player1)) ready = Time.time + 0.3f;
            else if (Time.time >= ready)
            {
                Match.Shoot(mt.eplayer.player1, "miniGameCircle");
                shots++;
            }
            return mg.isEnd;
        }, 300f));
        Assert.True(stops > 0);
        // With 2 stops and 1 pass, 3 + 6 + 1 = 10 shots, one step each.
        Assert.Equal(3 + 3 * stops + passes, shots);            // each shot took a step
        // With no steps left, no player has the turn.
        Assert.Equal(mt.eplayer.none, mt.player);               // none left: the game is over
        Assert.Equal("0", mg.textSteps.text);
        Assert.Equal(score.ToString(), mg.textScore.text);
        Assert.Empty(Engine.Errors);

        SceneManager.LoadScene("main_menu");
        stat st = Engine.Spawn<stat>("stat");
        Engine.Frame();
        Assert.Equal(score.ToString(), st.scoreMiniGame.text);
    }

    [Fact]
    public void QuitHandsThePortalFilesToTheSystemAndQuits()
    {
        Fresh();
        exit_but exit = Engine.Spawn<exit_but>("exit");
        exit.gameObject.AddComponent<BoxCollider2D>();
        exit.isMPCQuit = true;
        Engine.Frame();
        Assert.False(System.IO.File.Exists("play.url"));       // not there here: nothing is launched
        Engine.Tap(exit.gameObject);
        Assert.True(Application.quitCalled);
        Assert.Empty(Engine.Errors);
    }
}

// What the puck's "on" and "inHole" clips do with their events (the stand-in's Animator plays no clips).
public class PuckClips : MonoBehaviour
{
    void Update()
    {
        Animator a = GetComponent<Animator>();
        // The single & runs both Remove calls, so "on" and "inHole" are cleared in the same frame.
        // A short-circuit would leave "inHole" pending and replay the events on the next frame.
        if (!a.pendingTriggers.Remove("on") & !a.pendingTriggers.Remove("inHole")) return;
        // Kept in the clips' order: in, a new position, then out.
        SendMessage("SetAnimIN");
        SendMessage("SetNewPos");
        SendMessage("SetAnimOut");
    }
}
