using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The match ("[match]"): a game against the AI and on one device, aiming and shooting, the hint, the back shot,
// stars; and the rules they rest on (Simulation's replay, goals, the end of the match).
// The scene is the example's (Match.Build); the rink's centre is (0, -0.5), player1 plays from the left at "vorota2".
public class MatchTests
{
    /// <summary>
    /// Set by the sceneLoaded handler in Open when GameModes loads, and read right after the load.
    /// </summary>
    static gameModes modeButton;

    // A fresh install with 1000 coins opens the match from the game-mode button of this mode (stake 100, first to 3).
    static main Open(gameModes.emodes mode, int hints = 0, int accuracy = 0)
    {
        Engine.Reset();
        Prefs.SetInt("money", 1000);
        Prefs.SetInt("hints", hints);
        Prefs.SetInt("AccuracyCard", accuracy);
        Prefs.SetBool("TutorialFromFirstGame", true);
        mt.LoadUserStat();
        mt.cliclLock = false;
        mt.online = false;
        mt.isFirstLaunch = false;
        // mt keeps match state in static fields. They are cleared here so an earlier test's score,
        // turn and kicks do not carry over.
        mt.scoreP1 = mt.scoreP2 = 0;
        mt.kick = mt.motion = mt.findVel = mt.AI = false;
        mt.isHint = mt.NoHints = false;
        mt.countkick = 0;
        mt.player = mt.eplayer.none;
        SceneManager.sceneLoaded += (scene, m) =>
        {
            if (scene.name == "GameModes") modeButton = Match.ModeButton(mode);
            if (scene.name == "game") Match.Build();
        };
        SceneManager.LoadScene("GameModes");
        Engine.Tap(modeButton.button);
        // Half a second for the game scene to replace GameModes.
        Engine.Run(0.5f);
        Engine.Frame();
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        return mt.mscript;
    }

    // Opens a match against the AI and keeps the AI from kicking (its turns only time out).
    internal static main OpenIdleAi(int hints = 0, int accuracy = 0)
    {
        main m = Open(gameModes.emodes.ai, hints, accuracy);
        m.ai.enabled = false;
        return m;
    }

    static fishka Piece(string id) => mt.mscript.fos.First(f => f.GetComponent<id_stream>().id == id);
    static Vector2 Pos(Component c) => c.transform.position;
    static IEnumerable<id_stream> Bodies() => mt.mscript.gos.Where(g => g.GetComponent<Rigidbody2D>() != null);
    static bool Still() => Bodies().All(g => g.GetComponent<Rigidbody2D>().velocity.magnitude <= 0.1f);

    static bool Until(Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done() && Time.time < end) Engine.Frame();
        return done();
    }

    // XP starBar pays for the first `count` stars
    static int StarXp(int count) => (count >= 1 ? 5 : 0) + (count >= 2 ? 10 : 0) + (count >= 3 ? 20 : 0);

    [Fact]
    public void AiMatchFromTheModeButtonIsPlayedToTheEndAndPaid()
    {
        main m = Open(gameModes.emodes.ai);
        Assert.Equal(900, mt.money);                      // the stake is taken at the start
        Assert.Equal(900, Prefs.GetInt("money"));

        int expAtLastGoal = -1, starsAtLastGoal = 0;
        // 900 s of game time caps a match that never ends.
        float limit = Time.time + 900f;
        while (!m.endgame && Time.time < limit)
        {
            if (Match.Ready(mt.eplayer.player1)) Match.Shoot(mt.eplayer.player1, "vorota2");
            else Engine.Frame();
            // A snapshot at the goal that reaches 3, so the XP check below can add the
            // end-of-match amounts to it.
            if (expAtLastGoal < 0 && (mt.scoreP1 >= 3 || mt.scoreP2 >= 3))
            {
                expAtLastGoal = mt.total_exp;
                starsAtLastGoal = starBar.instance.starsCount;
            }
        }
        Engine.Run(2f);

        bool won = mt.scoreP1 >= 3;
        Assert.True(m.endgame);
        Assert.True(won || mt.scoreP2 >= 3);
        Assert.True(m.EndLevel.gameObject.activeSelf);
        Assert.Equal(loc.get(won ? "winner" : "loser"), m.EndLevel.text.text);
        Assert.Equal(mt.scoreP1 + ":" + mt.scoreP2, m.score.text);
        // 1100 is 900 plus twice the 100 stake. A loss leaves 900.
        Assert.Equal(won ? 1100 : 900, mt.money);
        Assert.Equal(mt.money, Prefs.GetInt("money"));
        Assert.Equal(won ? 1 : 0, Prefs.GetInt("wins"));
        Assert.Equal(won && mt.scoreP2 == 0 ? 1 : 0, Prefs.GetInt("fwins"));
        Assert.Equal(1, Prefs.GetInt("countgames"));
        Assert.Equal(mt.scoreP1, Prefs.GetInt("goals"));
        // Win 15 or loss 5, plus the star XP for stars gained after the snapshot. For example, one
        // star before and two after adds 15 - 5 = 10.
        Assert.Equal(expAtLastGoal + (won ? 15 : 5) + StarXp(starBar.instance.starsCount) - StarXp(starsAtLastGoal), mt.total_exp);
        Assert.Equal(mt.total_exp, Prefs.GetInt("exp"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TwoPlayersOnOneDeviceTakeTurns()
    {
        Open(gameModes.emodes.twoplayers);
        mt.eplayer first = mt.player;
        Assert.NotEqual(mt.eplayer.none, first);
        mt.eplayer second = first == mt.eplayer.player1 ? mt.eplayer.player2 : mt.eplayer.player1;

        foreach (mt.eplayer side in new[] { first, second })
        {
            Assert.True(Match.Ready(side));
            // the side's topmost piece, pulled down: it shoots up, away from the puck
            fishka piece = mt.mscript.fos.Where(f => f.player == side).OrderByDescending(f => f.transform.position.y).First();
            Vector2 p = Pos(piece);
            int kicks = mt.countkick;
            Engine.Drag(p, p + new Vector2(0f, -1.5f));
            Assert.Equal(kicks + 1, mt.countkick);
            Engine.Run(0.1f);
            Assert.True(Pos(piece).y > p.y + 0.3f);       // the drag shot this side's piece
            Assert.Equal(side, mt.player);                // the turn waits for the pieces to stop
            Assert.True(Until(() => mt.player != side, 10f));
            Assert.True(Still());
            Assert.Equal(side == first ? second : first, mt.player);
        }
        Assert.Equal("0:0", mt.mscript.score.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AimingShowsTheArrowShortDragsAreRefusedAndTurnsPass()
    {
        main m = OpenIdleAi();
        float turnTime = 15f + mt.user1.time;

        // a turn that times out passes (and player2's, idle, passes back)
        Engine.Run(turnTime - 0.5f);
        Assert.Equal(mt.eplayer.player1, mt.player);
        Engine.Run(1f);
        Assert.Equal(mt.eplayer.player2, mt.player);
        Assert.True(Until(() => mt.player == mt.eplayer.player1, 16f));

        fishka piece = Piece("player1_1");
        Vector2 p = Pos(piece);

        // the countdown of the side whose turn it is shows the seconds left, the other side's is hidden
        Engine.Run(1f);
        Assert.True(m.time1.text.gameObject.activeInHierarchy);
        // The countdown rounds up. With turnTime 15, one second into the turn it reads 14.
        Assert.Equal(Mathf.CeilToInt(turnTime - 1f).ToString(), m.time1.text.text);
        Assert.False(m.time2.text.gameObject.activeInHierarchy);

        // too short: no kick, the turn stays
        Engine.Drag(p, p + new Vector2(0.1f, -0.1f));
        Assert.Equal(0, mt.countkick);
        Assert.False(mt.kick);
        Assert.Equal(mt.eplayer.player1, mt.player);
        Assert.Equal(p, Pos(piece));

        // the arrow follows the drag, pointing where the piece will go (away from the pull)
        Engine.Press(p);
        foreach (Vector2 pull in new[] { new Vector2(1.5f, 0f), new Vector2(0.6f, -1.5f) })
        {
            Engine.Move(p + pull);
            Assert.True(piece.arrow.activeSelf);
            // The arrow's up axis must point within 1° of -pull, opposite the drag.
            Assert.True(Vector2.Angle(piece.arrow.transform.rotation * Vector3.up, -pull) < 1f);
        }
        // Released at the last pull (0.6, -1.5), so the piece goes up and a little to the left.
        Engine.Release(p + new Vector2(0.6f, -1.5f));
        Assert.Equal(1, mt.countkick);
        Assert.True(mt.kick);
        Assert.False(piece.arrow.activeSelf);
        Engine.Run(0.1f);
        Assert.True(Pos(piece).y > p.y + 0.3f);

        // the turn passes once the pieces stop
        Assert.Equal(mt.eplayer.player1, mt.player);
        Assert.True(Until(() => mt.player != mt.eplayer.player1, 10f));
        Assert.Equal(mt.eplayer.player2, mt.player);
        Assert.True(Still());
        Assert.Empty(Engine.Errors);
    }

    // The puck in front of player2's goal with a piece of player1 behind it (player2's goalkeeper aside), and the shot.
    static void ShotAtGoal()
    {
        // player2_0 is moved out of the way to (6.5, 2.5). The puck at (7, -0.5) and player1_3 at
        // (5.5, -0.5) line up on y = -0.5.
        Piece("player2_0").transform.position = new Vector3(6.5f, 2.5f, 0f);
        mt.mscript.ball.transform.position = new Vector3(7f, -0.5f, 0f);
        fishka piece = Piece("player1_3");
        piece.transform.position = new Vector3(5.5f, -0.5f, 0f);
        Engine.Frame();
        // Pulled 1.5 to the left, the piece shoots right into the puck and on toward vorota2.
        Engine.Drag(Pos(piece), Pos(piece) + new Vector2(-1.5f, 0f));
    }

    [Fact]
    public void KickOffGoalIsAFoul()
    {
        main m = OpenIdleAi();
        ShotAtGoal();
        Assert.True(Until(() => m.goal, 5f));
        // countkick 1 marks a kick-off, and a goal from it is a foul.
        Assert.Equal(1, mt.countkick);
        Engine.Frame();
        Assert.Equal("0:0", m.score.text);
        Assert.Contains("on", m.AnimFoul.triggers);
        Assert.DoesNotContain("on", m.AnimGoal.triggers);
        Assert.Equal(0, Prefs.GetInt("goals"));

        // after the goal the other side kicks off
        Engine.Run(5f);
        Assert.False(m.goal);
        Assert.Equal(mt.eplayer.player2, mt.player);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HintButtonSpendsAHintAndShowsThePath()
    {
        main m = OpenIdleAi(hints: 0);
        HintSystem hint = ControlManager.Instance.hintSystem;
        fishka piece = Piece("player1_3");     // in front of the puck
        Vector2 p = Pos(piece);
        Vector2 pull = new Vector2(-1.5f, 0f);

        // no hint: the aim shows no path (at 0 hints the button opens the out-of-hints window, DialogTests)
        Engine.Press(p);
        Engine.Move(p + pull);
        Assert.False(hint.line.gameObject.activeSelf);
        Engine.Release(p);                      // back on the piece: no kick
        Assert.Equal(0, mt.countkick);

        // one hint bought: the tap spends it and the aim shows the path to the puck
        mt.AddHints(1);
        Engine.Tap(m.b_pricel);
        Assert.Equal(0, mt.numHints);
        Assert.Equal(0, Prefs.GetInt("hints"));
        Assert.True(mt.isHint);
        Assert.Equal("0", m.b_pricel_num.text);
        Assert.Equal("push", m.b_pricel.GetComponent<Animator>().lastTrigger);
        Engine.Press(p);
        Engine.Move(p + pull);
        Assert.Same(piece.hintCircle, piece.circle.GetComponent<SpriteRenderer>().sprite);
        Assert.True(hint.line.gameObject.activeSelf);
        Assert.True(hint.line2.gameObject.activeSelf);
        Assert.True(hint.rootCircle.activeSelf);
        // the path's first line ends at the contact circle, next to the puck it hits
        Assert.Equal(hint.rootCircle.transform.position, hint.line.GetPosition(1));
        float contact = Vector2.Distance(hint.line.GetPosition(1), mt.mscript.ball.transform.position);
        // At contact, the distance between centres is the sum of the two radii, within 0.1.
        Assert.InRange(contact, Match.PieceRadius + Match.BallRadius - 0.1f, Match.PieceRadius + Match.BallRadius + 0.1f);
        Engine.Release(p);
        Assert.Empty(Engine.Errors);
    }

    // The piece's displacement shortly after a drag pulling it to the right, with the back button tapped first.
    static Vector2 BackButtonShot(int accuracy, out bool isBack)
    {
        OpenIdleAi(accuracy: accuracy);
        // The back button is tapped before the drag. It takes effect only with accuracy 10, as the
        // test below shows.
        Engine.Tap(KickButtons.Instance.back);
        isBack = KickButtons.Instance.isBack;
        fishka piece = Piece("player1_1");
        Vector2 p = Pos(piece);
        Engine.Drag(p, p + new Vector2(1.5f, 0f));
        Engine.Run(0.1f);
        Assert.Empty(Engine.Errors);
        return Pos(piece) - p;
    }

    [Fact]
    public void BackShotNeedsAccuracyTenAndShootsThePieceTheOtherWay()
    {
        bool isBack;
        Vector2 back = BackButtonShot(10, out isBack);
        Assert.True(isBack);
        Assert.True(back.x > 0.3f);                     // along the pull

        Vector2 normal = BackButtonShot(9, out isBack);
        Assert.False(isBack);
        Assert.False(KickButtons.Instance.content.activeSelf);
        Assert.True(normal.x < -0.3f);                  // away from the pull, as a normal shot
    }

    [Fact]
    public void StarHitByThePuckOnPlayersShotGivesXp()
    {
        main m = OpenIdleAi();
        GameObject star = GameObject.FindGameObjectsWithTag("star").Single(s => s.activeInHierarchy);
        // The shot drives the puck from the centre (0, -0.5) to the right along y = -0.5.
        star.transform.position = new Vector3(2f, -0.5f, 0f);     // where player1_3's shot sends the puck
        int exp = mt.total_exp;
        Assert.Equal(Color.black, starBar.instance.starsObj[0].color);
        fishka piece = Piece("player1_3");
        Engine.Drag(Pos(piece), Pos(piece) + new Vector2(-1.5f, 0f));

        Assert.True(Until(() => starBar.instance.starsCount == 1, 10f));
        // +5 is StarXp(1), the first star.
        Assert.Equal(exp + 5, mt.total_exp);
        Assert.Equal("+5 XP", m.TextInfoPanel.text);
        Assert.Equal(Color.white, starBar.instance.starsObj[0].color);
        Assert.True(star == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("star"), s => s.activeInHierarchy);   // the next one
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SimulationReplaysRecordedKeysToTheSameEndPositions()
    {
        main m = OpenIdleAi();
        List<id_stream> bodies = Bodies().ToList();
        Dictionary<id_stream, Vector3> start = bodies.ToDictionary(b => b, b => b.transform.localPosition);
        fishka piece = Piece("player1_3");
        Engine.Drag(Pos(piece), Pos(piece) + new Vector2(-1.5f, 0f));      // into the puck
        Assert.True(Until(() => mt.player == mt.eplayer.player2, 10f));
        Assert.False(m.goal);
        Dictionary<id_stream, Vector3> end = bodies.ToDictionary(b => b, b => b.transform.localPosition);
        // At least two bodies moved more than 0.5, so the replay has a real collision to
        // reproduce.
        Assert.True(bodies.Count(b => Vector3.Distance(start[b], end[b]) > 0.5f) >= 2);
        Dictionary<string, List<Simulation.Key>> keys = Simulation.Instance.keys;

        // Every body goes back to its start before the recorded keys are replayed. End positions
        // must then match within 1e-3.
        foreach (id_stream b in bodies) b.transform.localPosition = start[b];
        Simulation.Instance.Kick(null, false, keys);
        Engine.Frame();
        Assert.True(Simulation.Instance.isPlay);
        Assert.True(Until(() => !Simulation.Instance.isPlay, 30f));
        foreach (id_stream b in bodies)
            Assert.True(Vector3.Distance(end[b], b.transform.localPosition) < 1e-3f, b.id + " ends at " + b.transform.localPosition + ", not " + end[b]);
        Assert.Empty(Engine.Errors);
    }

    // The opponent's kick runs on normal physics: the puck that lands in a goal is caught by ball.
    static void PuckInGoal(mt.eplayer kicking, int countkick, string goalTag)
    {
        mt.player = kicking;
        mt.countkick = countkick;
        mt.mscript.ball.transform.position = GameObject.FindWithTag(goalTag).transform.position;
    }

    [Fact]
    public void GoalCountsOnceForTheRightSideAndNotAtKickOff()
    {
        main m = OpenIdleAi();

        // the opponent scores in player1's goal: player2 is credited once, however long the puck stays
        PuckInGoal(mt.eplayer.player2, 2, "vorota1");
        Engine.Run(1f);
        Assert.True(m.goal);
        Assert.Equal("0:1", m.score.text);
        Assert.Contains("on", m.AnimGoal.triggers);
        Engine.Run(4f);                                  // ExitGoal: back to the places, the conceding side kicks off
        Assert.False(m.goal);
        Assert.Equal(mt.eplayer.player1, mt.player);
        // Exactly the rink's centre, (0, -0.5).
        Assert.Equal(new Vector3(0f, -0.5f, 0f), m.ball.transform.position);

        // the opponent's puck in its own goal counts for player1
        PuckInGoal(mt.eplayer.player2, 2, "vorota2");
        Engine.Run(1f);
        Assert.Equal("1:1", m.score.text);
        // goals counts only player1's goals, so player2's earlier goal adds nothing.
        Assert.Equal(1, Prefs.GetInt("goals"));
        Engine.Run(4f);
        Assert.Equal(mt.eplayer.player2, mt.player);

        // the opponent's kick-off straight into the goal is a foul
        PuckInGoal(mt.eplayer.player2, 1, "vorota1");
        Engine.Run(1f);
        Assert.True(m.goal);
        Assert.Equal("1:1", m.score.text);
        Assert.Contains("on", m.AnimFoul.triggers);
        Assert.Empty(Engine.Errors);
    }

    // A match at p1:p2 (one goal short of 3) ends with a goal: player1's shot, or the opponent's puck in vorota1.
    static main LastGoal(int p1, int p2, bool player1Scores)
    {
        main m = OpenIdleAi();
        // isFirstLaunch is set so that the first-launch XP is in play.
        mt.isFirstLaunch = true;
        mt.scoreP1 = p1;
        mt.scoreP2 = p2;
        if (player1Scores)
        {
            // Four kicks in, so the shot is not a kick-off.
            mt.countkick = 4;
            ShotAtGoal();
        }
        else PuckInGoal(mt.eplayer.player2, 4, "vorota1");
        // 6 s covers the goal and ExitGoal, which ends the match at 3.
        Engine.Run(6f);
        Assert.True(m.endgame);
        Assert.Empty(Engine.Errors);
        return m;
    }

    [Fact]
    public void LastGoalEndsTheMatchAndPaysWinnerAndLoser()
    {
        // a win to nil on the first launch: twice the stake, a win and a win to nil, XP +10 goal +15 win +100 once
        main.addFirstLaunchXP = false;
        main m = LastGoal(2, 0, true);
        Assert.Equal("3:0", m.score.text);
        Assert.Equal(loc.get("winner"), m.EndLevel.text.text);
        // 1000 - 100 stake + 200 won = 1100.
        Assert.Equal(1100, Prefs.GetInt("money"));
        Assert.Equal(1, Prefs.GetInt("wins"));
        Assert.Equal(1, Prefs.GetInt("fwins"));
        Assert.Equal(1, Prefs.GetInt("countgames"));
        Assert.Equal(1, Prefs.GetInt("goals"));
        // 10 + 15 + 100 = 125.
        Assert.Equal(125, Prefs.GetInt("exp"));

        // a win conceding a goal: no win to nil, no second +100
        m = LastGoal(2, 1, true);
        Assert.Equal("3:1", m.score.text);
        Assert.Equal(1, Prefs.GetInt("wins"));
        Assert.Equal(0, Prefs.GetInt("fwins"));
        // Each LastGoal starts from a fresh install, so 10 + 15 = 25.
        Assert.Equal(25, Prefs.GetInt("exp"));

        // a loss: the stake stays lost, a game and no win, XP +2 goal against +5
        m = LastGoal(1, 2, false);
        Assert.Equal("1:3", m.score.text);
        Assert.Equal(loc.get("loser"), m.EndLevel.text.text);
        Assert.Equal(900, Prefs.GetInt("money"));
        Assert.Equal(0, Prefs.GetInt("wins"));
        Assert.Equal(0, Prefs.GetInt("fwins"));
        Assert.Equal(1, Prefs.GetInt("countgames"));
        // 2 + 5 = 7.
        Assert.Equal(7, Prefs.GetInt("exp"));
    }
}
