/*
 * Runs one match of a turn-based piece-flicking game, reading and writing turn state through the
 * static mt class. Start gathers every id_stream and fishka in the scene and sets up the lobby,
 * the match panel, the AI game or the local two-player game according to mt.mode. Each frame,
 * Update watches Simulation.Instance.isPlay, mt.motion, mt.kick, goal and the teleport queue to
 * tell when a shot has settled. It then passes the turn between player1 and player2 and checks the
 * turn clock. Kick starts a shot, and SetGoal scores it and schedules a timed Invoke chain ending
 * in ExitGoal, which resets pieces and decides whether the match is over. WinSetup, LoserSetup and
 * LeaveLostConnection end a match early, and all of them, like ExitGoal, are guarded by
 * isUserLeave so rewards are granted once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class main : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component; ExitGoal sets it after granting the 100 XP
    /// first-launch bonus so the bonus is not granted again.
    /// </summary>
    public static bool addFirstLaunchXP;
    /// <summary>
    /// Every id_stream in the scene except the one whose id is "main"; filled in Start and walked
    /// for arrows, animators, skins, resets and free-spot checks.
    /// </summary>
    public List<id_stream> gos;
    /// <summary>
    /// Every fishka found in Start; Update reads their inIsAnim flags and holds back turn changes
    /// while any is animating.
    /// </summary>
    public fishka[] fos;
    public GameObject ball;
    /// <summary>
    /// True from SetGoal until ExitGoal; while set, Update neither passes the turn nor runs the
    /// turn clock.
    /// </summary>
    public bool goal = false;
    /// <summary>
    /// SetGoal marks the side that conceded; ExitGoal gives that side the next turn and then clears
    /// both flags.
    /// </summary>
    bool p1 = false, p2 = false;
    public TextMesh score;
    /// <summary>
    /// Kept equal to mt.maxGoals by Update, which also rewrites the info text whenever the two
    /// differ.
    /// </summary>
    public int maxgoal = 3;
    public Sprite defSp, AiSp;
    public SpriteRenderer userIco1, userIco2;
    public Animator animUserIco1, animUserIco2;
    public TextMesh userName1, userName2;
    public TextMesh userLevel1, userLevel2;
    public TimerInGame time1, time2;
    public Animator AnimGoal, AnimFoul, AnimFXGoal1, AnimFXGoal2;
    public Animator LineFX, Line2FX;
    public GameObject FXGoal1, FXGoal2, FXGoalShaiba;
    /// <summary>
    /// Overwritten every frame in Update with mt.player; NormalMode and ForceMode likewise track
    /// mt.mode and mt.fmode.
    /// </summary>
    public mt.eplayer Cplayer;
    public gameModes.emodes NormalMode, ForceMode;
    /// <summary>
    /// Positions queued by SetToPosFree; Update neither passes a turn nor runs the turn clock while
    /// this list is not empty. Start is the only place in this class that empties it.
    /// </summary>
    public List<Vector2> teleportPositions;
    public lobby lobb;
    public match matc;
    public endlevel EndLevel;
    /// <summary>
    /// Counts rematch requests; Revans restarts the match on the second call and sets it back to
    /// zero.
    /// </summary>
    public int revans = 0;
    public bool startgame = false, endgame = false;
    /// <summary>
    /// Time.time at which the current turn runs out; set by setAnimUserState and Turn, compared in
    /// Update.
    /// </summary>
    float timeTurn;
    public TextMesh debug, debug2;
    public mini_skin mini_skin1, mini_skin2;
    public TextMesh info;
    public chatsystem chat;
    public AudioClip sound_perehod, sound_goalEnd;
    public AudioClip sound_end_round;
    public AudioClip sound_win;
    public AudioClip[] sound_kick;
    public float noiseGate;
    public GameObject b_pricel, line1, line2, circle;
    public TextMesh b_pricel_num;
    public Animator InfoPanel;
    public TextMesh TextInfoPanel;
    public GameObject XP_bar;
    public TextMesh cLevel, nLevel;
    public Animator CoinsPanel;
    public TextMesh textCoins;
    public bids bids, champbids;
	public TextMesh moneyScoreText;
	public SpriteRenderer moneyScoreRenderer;
	public Sprite moneyScoreSprite;
    public Animator shake; // анимация ударам по воротам       

    // chatUserInfo class
    public chatUserInfo userInfo;
    public GameObject userInfoPlayer1;
    public GameObject userInfoPlayer2;

    public AI ai;

    public posgamebtn positionBtn;

    /// <summary>
    /// Stops the end-of-match routines from running twice; ExitGoal and the three early-end methods
    /// set it, and Revans clears it for the next match.
    /// </summary>
    public bool isUserLeave = false;

    /// <summary>
    /// This class arms the deadline at 120 s at start and after a network turn change, at 60 s when
    /// player2's turn begins locally, and at 10 s when the clock hands the turn to player2.
    /// </summary>
    public float timeToResetTurn;
    public bool isResetTurn;
    public float timeToReciveResetTurn;
    public bool isReciveResetTurn;

    /// <summary>
    /// Reported in the debug2 status line that Update writes.
    /// </summary>
    public eErrorConnect errorConnect;

    public enum eErrorConnect
    {
        None,
        TimeOut,
        Leave, 
        NoUser
    }
    public TextMesh pingText2Player;

    public GameObject leaveGameLostConnection, leaveGameLostConnectionButton;
    public TextMesh leaveGameLostConnectionText;

    /// <summary>
    /// Set when the opponent's end-of-turn arrives; while it is player2's move, Update passes the
    /// turn only once this is true, then clears it.
    /// </summary>
    public bool isReciveEndTurn = false;

    /// <summary>
    /// Static, so the first-launch analytics events in Start fire once while the app runs rather
    /// than once per scene load.
    /// </summary>
    public static bool isFirstLaunch;
    public static bool isFirstLaunchGameMode;

    public GameInfoPanel gameInfoPanel;
    /// <summary>
    /// When set, Start turns the scene into a local two-player game with player1 moving first, 3
    /// goals to win and zero hints removed.
    /// </summary>
    public bool isTestGame;
    public inappingame outOfHints;

    private void Awake()
    {
        // Caches the AI component, which Start enables for AI games and the end routines disable.
        ai = GetComponent<AI>();

        // Removes a "pauseGame" timer if one is still registered, so an earlier pause does not
        // carry into this match.
        if (Timer.Instance.GetTimer("pauseGame") != null) {
            Timer.Instance.RemoveTimer("pauseGame");
        }
    }
	void Start()
	{
        // Both handlers are removed in OnDestroy; the events are static and would otherwise keep
        // calling this component.
        mt.onChangeCoins += OnChangeCoins;
        PhotoСache.OnLoadSprite += OnLoadUserPhoto;

        // mt is static and keeps values from the previous match, so the turn flags and current
        // player are cleared before anything reads them.
        mt.motion = false;
        mt.kick = false;
        mt.findVel = false;
        mt.AI = false;
        mt.player = mt.eplayer.none;
        mt.LoadUserStat();

        // mt.mscript lets other classes, and this one in Revans and OnLoadUserPhoto, reach this
        // component.
        mt.mscript = GetComponent<main>();
        gos = new List<id_stream>(FindObjectsOfType<id_stream>());
        // If several id_stream objects carry the id "main", the loop keeps the last one found, and
        // only that one is removed from gos.
        id_stream main = null;

        foreach (var gom in gos)
        {
            if (gom.id == "main")
            {
                main = gom;
            }
        }
        if (main!=null) { gos.Remove(main); }
		fos = FindObjectsOfType<fishka>();
        
		// The name is written only when it is non-empty, so the scene's default text stays
		// otherwise.
		if (mt.user1.name != string.Empty)
        { 
			userName1.text = mt.user1.name;
		}
		userLevel1.text = mt.user1.level.ToString();
        if (mt.user1.ico != null)
        {
            userIco1.sprite = mt.user1.ico;
        }

		teleportPositions = new List<Vector2>();
		mt.scoreP1 = 0;
		mt.scoreP2 = 0;
		// fmode keeps the mode the match started in; Update can switch mt.mode to ai, and every
		// end routine restores mt.mode from fmode.
		mt.fmode = mt.mode;
        if (mt.isFirstLaunch && !isFirstLaunch)
        {
            isFirstLaunch = true;
            gstat_manager.SetEventFirstLaunch(mt.mode.ToString(), "StartLevelEvent");
        }
        // Online modes show the lobby and start matchmaking unless mt.noFind is set.
        if (mt.mode == gameModes.emodes.blitz||mt.mode == gameModes.emodes.worlchamp||mt.mode==gameModes.emodes.blitzBids||mt.mode == gameModes.emodes.worlchampBids)
		{
			lobb.gameObject.SetActive(true);
            if (!mt.noFind) { streaming.FindMatch(); }
		}
		if (mt.mode == gameModes.emodes.friend)
		{
			lobb.gameObject.SetActive(true);
		}
		// AI game: the bid is taken up front, and the local player1 moves first with the position
		// button ready.
		if (mt.mode == gameModes.emodes.ai)
		{
            ai.enabled = true;
			userLevel2.text = "AI";
            mt.user2.login = "bot";
            AITWO();
			mt.RemoveMoney(mt.bid);
			startgame = true;
			mt.player = mt.eplayer.player1;
            if (positionBtn) { positionBtn.isReady = true; }
            timeToResetTurn = Time.time + 120f;

            if (mt.isFirstLaunch && !isFirstLaunchGameMode)
            {
                isFirstLaunchGameMode = true;
                gstat_manager.SetEventFirstLaunch("AI", "FindOponentEvent");
            }

            // Replaces the %goals% placeholder with the goal target; with mt.maxGoals 3, the
            // message names 3 goals.
            gameInfoPanel.Show(loc.get("startGameInfoKick").Replace("%goals%", mt.maxGoals.ToString()));
        }
        if (mt.mode == gameModes.emodes.champ)
        {
            matc.gameObject.SetActive(true);
        }

        if (mt.mode == gameModes.emodes.twoplayers)
        {
            // Random.Range with int arguments excludes the upper bound, so t is 0 or 1 and either
            // side starts with equal chance.
            int t = Random.Range(0, 2);
            switch (t)
            {
                case 0:
                    mt.player = mt.eplayer.player1;
                    break;
                case 1:
                    mt.player = mt.eplayer.player2;
                    break;
            }
            // The position button is readied only when the local side moves first.
            if (mt.player == mt.eplayer.player1) {
                if (positionBtn) { positionBtn.isReady = true; }
            }
            AITWO();
            mt.RemoveMoney(mt.bid);
            mt.user2.login = "bot";
            startgame = true;
            timeToResetTurn = Time.time + 120f;

            if (mt.isFirstLaunch && !isFirstLaunchGameMode)
            {
                isFirstLaunchGameMode = true;
                gstat_manager.SetEventFirstLaunch("TwoPlayers", "FindOponentEvent");
            }

            gameInfoPanel.Show(loc.get("startGameInfoKick").Replace("%goals%", mt.maxGoals.ToString()));
        }

		// Highlights whoever moves first, or sets both icons idle when mt.player is still none, as
		// in online modes before a match is found.
		setAnimUserState(mt.player);

        mini_skin1.SetSkin(PlayerPrefs.GetString("type_skin"), PlayerPrefs.GetInt("num_skin"));

		// countkick starts at 0 so the first kick of a round cannot count as a goal (see SetGoal).
		mt.countkick = 0; maxgoal = mt.maxGoals;
		info.text = maxgoal.ToString();

        // World championship modes show bidScore with its own icon instead of the coin bid. The
        // format groups digits with spaces, so 1500 becomes "1 500" once Trim removes the leading
        // spaces left by empty placeholders.
        if (mt.mode != gameModes.emodes.worlchamp && mt.mode != gameModes.emodes.worlchampBids)
        {
            moneyScoreText.text = mt.bid.ToString("# ### ###").Trim();
        }
        else
        {

            moneyScoreText.text = mt.bidScore.ToString("# ### ###").Trim();
            moneyScoreRenderer.sprite = moneyScoreSprite;
        }

        // Applied after the mode setup above, so these values override whatever that setup chose.
        if (isTestGame)
        {
            mt.mode = gameModes.emodes.twoplayers;
            mt.player = mt.eplayer.player1;
            setAnimUserState(mt.player);
            startgame = true;
            streaming.connectOK = false;
            mt.maxGoals = 3;
            mt.RemoveHints(0);
            mt.LoadSoundSetting();
            if (positionBtn)
                positionBtn.isReady = true;
        }

        // SetLevelExp runs after the handlers are attached, taking the XP baseline before the
        // match grants anything.
        mt.onAddExp += OnAddExp;
        mt.onLevelUp += OnLevelUp;
        SetLevelExp();

        // The star bar is spawned for every mode except champ and the enum's default value.
        if (mt.mode != gameModes.emodes.champ && mt.mode != default(gameModes.emodes))
		{
            starBar.instance.Spawn();
        }

        mt.NoHints = false;

    }

    /// <summary>
    /// Copies the current XP totals into mt's FromEndLevel fields and prints them. It runs at Start
    /// and on each rematch, so the baseline always predates the XP the coming match grants.
    /// </summary>
    public void SetLevelExp()
    {
        mt.totalExpFromEndLevel = mt.total_exp;
        mt.currentExpFromEndLevel = mt.current_exp;
        mt.levelExpExpFromEndLevel = mt.level_exp;
        mt.nextExpFromEndLevel = mt.Get_next_exp();


        print("totalExpFromEndLevel: " + mt.total_exp);
        print("currentExpFromEndLevel: " + mt.current_exp);
        print("levelExpExpFromEndLevel: " + mt.level_exp);
        print("nextExpFromEndLevel: " + mt.Get_next_exp());
    }

    /// <summary>
    /// Removes the four handlers that Start attached.
    /// </summary>
    void OnDestroy()
    {
        mt.onAddExp -= OnAddExp;
        mt.onLevelUp -= OnLevelUp;

        mt.onChangeCoins -= OnChangeCoins;

        PhotoСache.OnLoadSprite -= OnLoadUserPhoto;
    }

    /// <summary>
    /// Shows the coins panel with a signed amount. If add and remove are both true, the "+" text is
    /// written last and is the one left showing.
    /// </summary>
    void OnChangeCoins(bool add, bool remove, int coins)
    {
        if (remove)
        {
            if (CoinsPanel != null)
                CoinsPanel.SetTrigger("on");
            if (CoinsPanel != null)
                textCoins.text = "-" + coins.ToString("# ### ###").Trim();
        }

        if (add)
        {
            if (CoinsPanel)
                CoinsPanel.SetTrigger("on");
            if (CoinsPanel != null)
                textCoins.text = "+" + coins.ToString("# ### ###").Trim();
        }
    }

    /// <summary>
    /// The bar's x scale is the fraction of the level reached; for example, curExp 30 of
    /// toNextLevelExp 120 gives 0.25.
    /// </summary>
    void OnAddExp(int exp, int toNextLevelExp, int curExp, int curLevel)
    {
        InfoPanel.SetTrigger("on");
        TextInfoPanel.text = "+" + exp + " XP";
        cLevel.text = curLevel.ToString();
        nLevel.text = (curLevel + 1).ToString();
        float s = (float)curExp / (float)toNextLevelExp;
        XP_bar.transform.localScale = new Vector3(s, 1, 1);
    }

    /// <summary>
    /// Same bar update as OnAddExp, but the panel announces the new level instead of the XP gained.
    /// </summary>
    void OnLevelUp(int level, int toNextLevelExp, int curExp)
    {
        InfoPanel.SetTrigger("on");
        TextInfoPanel.text = "Level UP! - " + level;
        cLevel.text = level.ToString();
        nLevel.text = (level + 1).ToString();
        float s = (float)curExp / (float)toNextLevelExp;
        XP_bar.transform.localScale = new Vector3(s, 1, 1);
    }

	/// <summary>
	/// Each call counts one rematch vote. On the second call it restores the side saved in
	/// mt.revPlayer, charges the bid again, retakes the XP baseline, resets the star bar, and
	/// clears isUserLeave so the end routines can run for the new match.
	/// </summary>
	public void Revans()
	{
		revans++;
		if (revans >= 2)
		{
			EndLevel.gameObject.SetActive(false);
			mt.scoreP1 = 0;
			mt.scoreP2 = 0;
			mt.player = mt.revPlayer;
			setAnimUserState(mt.player);
			revans = 0;
			endgame = false;

			mt.RemoveMoney(mt.bid); ads.counter = 0;
            SetLevelExp();
            starBar.instance.ResetSystem();
            isUserLeave = false;

            if (mt.player == mt.eplayer.player1) {
                if (mt.mscript.positionBtn) { mt.mscript.positionBtn.isReady = true; }
            }
        }
	}

    /// <summary>
    /// Shows whose turn it is and starts that side's clock at 15 s plus the user's time bonus; for
    /// example, user1.time 5 gives 20 s. For none, both icons go idle and both clocks stop, but
    /// timeTurn is left unchanged. In every case, each piece's aim arrow is hidden and its
    /// selection cleared.
    /// </summary>
    public void setAnimUserState(mt.eplayer animPlayer)
    {
        if (animPlayer == mt.eplayer.player1)
        {
            animUserIco1.SetTrigger("active");
            animUserIco2.SetTrigger("inactive");
            time1.EnabTimer(true);
            time2.EnabTimer(false);
            timeTurn = Time.time + 15f + mt.user1.time;
            time1.SetTimer(timeTurn - Time.time);
            LineFX.SetTrigger("player1");
            Line2FX.SetTrigger("player1");
            // The hint button appears only on player1's turn and never in local two-player games;
            // counts above 10000 are shown as "unlim".
            if (mt.mode != gameModes.emodes.twoplayers)
            {
                b_pricel.SetActive(true);
                b_pricel_num.text = mt.numHints.ToString();
                if (mt.numHints > 10000)
                {
                    b_pricel_num.text = "unlim";
                }
            }
        }

        if (animPlayer == mt.eplayer.player2)
        {
            animUserIco2.SetTrigger("active");
            animUserIco1.SetTrigger("inactive");
            time1.EnabTimer(false);
            time2.EnabTimer(true);
            timeTurn = Time.time + 15f + mt.user2.time;
            time2.SetTimer(timeTurn - Time.time);
            LineFX.SetTrigger("player2");
            Line2FX.SetTrigger("player2");
            b_pricel.SetActive(false);
        }
        
        if (animPlayer == mt.eplayer.none)
        {
            animUserIco2.SetTrigger("idle");
            animUserIco1.SetTrigger("idle");
            time1.EnabTimer(false);
            time2.EnabTimer(false);
        }

        foreach (var go in gos)
        {
            if (go.GetComponent<fishka>() != null)
            {
                go.GetComponent<fishka>().arrow.SetActive(false);
                go.GetComponent<fishka>().selected = false;
            }
        }
    }

    /// <summary>
    /// Starts a shot. The kick data goes to Simulation with isKickedByServer true when the local
    /// player1 is the one moving.
    /// </summary>
    public void Kick(Dictionary<string, SerializableVector3> kicks, Dictionary<string, List<Simulation.Key>> keys = null)
    {
        bool isKickedByServer = false;

        if (mt.player == mt.eplayer.player1)
            isKickedByServer = true;

        if (sound_kick.Length > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so any clip in sound_kick
            // can be picked.
            AudioSource.PlayClipAtPoint(sound_kick[Random.Range(0, sound_kick.Length)], Vector3.zero, 0.3f);
        }

        // mt.kick stays true until the shot settles in Update or a goal clears it, which keeps the
        // turn clock and position button off.
        mt.kick = true;

        if (mt.player == mt.eplayer.player1)
            time1.EnabTimer(false);

        if (mt.player == mt.eplayer.player2)
            time2.EnabTimer(false);

        // SetGoal reads this count: a goal counts only when countkick is above 1.
        mt.countkick++;
        // Re-enables every piece's animator and clears its "mega" flag before the shot is
        // simulated.
        foreach (var go in gos)
        {
            go.GetComponent<Animator>().enabled = true;
            go.GetComponent<Animator>().SetBool("mega", false);
        }
        foreach (var go in gos)
        {
            fishka f = go.GetComponent<fishka>();
            if (f)
                f.arrow.SetActive(false);
        }

        Simulation.Instance.Kick(kicks, isKickedByServer, keys);

        ControlManager.Instance.Turn();

        if (ForceKickBtn.Instance)
            ForceKickBtn.Instance.ResetState();
        if (KickButtons.Instance != null)
            KickButtons.Instance.SetState(false);

    }

    /// <summary>
    /// Applies a turn change that arrives over the network: it swaps the side to move (leaving none
    /// as it is), clears the shot flags, and rearms the 120 s reset deadline.
    /// </summary>
    public void Turn()
    {
        if (debug != null)
        {
            lock (debug)
            {
                debug.text += "Получен переход из сети \n";
            }
        }

        if (mt.player == mt.eplayer.player1)
        {
            mt.player = mt.eplayer.player2;
        }
        else if (mt.player == mt.eplayer.player2)
        {
            mt.player = mt.eplayer.player1;
        }

        mt.mscript.setAnimUserState(mt.player);
        mt.kick = false;
        mt.motion = false;
        mt.findVel = false;

        isResetTurn = false;
        isReciveResetTurn = false;
        timeToResetTurn = Time.time + 120f;

        // The 30 s value remains only when mt.player is none; either player gets 15 s plus that
        // user's time bonus, matching setAnimUserState.
        timeTurn = Time.time + 30f;
        if (mt.player == mt.eplayer.player1)
        {
            timeTurn = Time.time + 15f + mt.user1.time;
        }
        if (mt.player == mt.eplayer.player2)
        {
            timeTurn = Time.time + 15f + mt.user2.time;
        }
    }

    /// <summary>
    /// Finds a free grid spot at least 2.4 units from every body in gos and queues it as obj's
    /// teleport target. Left scans x from -7.5 upward and right scans from 7.5 downward; both scan
    /// y from 2 down toward -3.4 in steps of 0.2. obj's own body is among those checked if obj is
    /// in gos.
    /// </summary>
    public void SetToPosFree(GameObject obj,bool left, bool right)
    {
        List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        foreach (var go in gos)
        {
            if (go.GetComponent<Rigidbody2D>())
            {
                bodies.Add(go.GetComponent<Rigidbody2D>());
            }
        }
        bool iconv = false;
        // For player2 in online modes the board is seen mirrored, so the sides swap and every body
        // position is negated before the distance test.
        if (mt.player == mt.eplayer.player2 && mt.mode != gameModes.emodes.ai && mt.mode != gameModes.emodes.twoplayers)
        {
            iconv = true; left = !left; right = !right;
        }
        if (left)
        {
            for (float i = -7.5f; i < 7.5f; i += 0.2f)
            {
                for (float j = 2f; j > -3.4f; j -= 0.2f)
                {
                    Vector3 pos = new Vector3(i, j, obj.transform.localPosition.z);
                    bool f = false;
                    foreach (var body in bodies)
                    {
                        if (!iconv)
                        {
                            if (Vector2.Distance(body.transform.localPosition, pos) < 2.4f)
                            {
                                f = true;
                            }
                        }
                        else
                        {
                            Vector3 p = body.transform.localPosition; p *= -1;
                            if (Vector2.Distance(p, pos) < 2.4f)
                            {
                                f = true;
                            }
                        }
                    }
                    // The break leaves only the column loop. Later columns still test points, but
                    // isAnimCheck, now true, stops a second position being queued; if it was
                    // already true on entry, nothing is queued at all.
                    if (!f)
                    {
                        fishka fish = obj.GetComponent<fishka>();
                        if (fish.isAnimCheck == false)
                        {
                            fish.isAnimCheck = true;
                            // Maps the mirrored point back into real coordinates; with the parent
                            // at the origin, a spot found at (-7.5, 2) becomes (7.5, -2).
                            if (iconv)
                            {
                                pos *= -1;
                                pos += fish.transform.parent.position * 2;
                            }
                            fish.newPos = pos;
                            teleportPositions.Add(pos);
                            obj.GetComponent<Animator>().SetTrigger("on");
                        }

                        break;
                    }
                }
            }
        }
        if (right)
        {
            for (float i = 7.5f; i > -7.5f; i -= 0.2f)
            {
                for (float j = 2f; j > -3.4f; j -= 0.2f)
                {
                    Vector3 pos = new Vector3(i, j, obj.transform.localPosition.z);
                    bool f = false;
                    foreach (var body in bodies)
                    {
                        if (!iconv)
                        {
                            if (Vector2.Distance(body.transform.localPosition, pos) < 2.4f)
                            {
                                f = true;
                            }
                        }
                        else
                        {
                            Vector3 p = body.transform.localPosition; p *= -1;
                            if (Vector2.Distance(p, pos) < 2.4f)
                            {
                                f = true;
                            }
                        }
                    }
                    if (!f)
                    {
                        fishka fish = obj.GetComponent<fishka>();
                        if (fish.isAnimCheck == false)
                        {
                            fish.isAnimCheck = true;
                            if (iconv)
                            {
                                pos *= -1;
                                pos += fish.transform.parent.position * 2;
                            }
                            fish.newPos = pos;
                            teleportPositions.Add(pos);
                            obj.GetComponent<Animator>().SetTrigger("on");
                        }

                        break;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // These fields only mirror mt for display; nothing in this class reads them.
        Cplayer = mt.player; NormalMode = mt.mode; ForceMode = mt.fmode;
        if (maxgoal != mt.maxGoals) { maxgoal = mt.maxGoals; info.text = maxgoal.ToString(); }
        // While the AI component is enabled, mt.mode is forced to ai every frame; the end routines
        // disable it and restore the mode from fmode.
        if (ai.enabled && mt.mode != gameModes.emodes.ai)
        {
            mt.mode = gameModes.emodes.ai;
        }
        bool isAnimFish = false;
        // findVel is recomputed each frame and is true only while the simulation plays. mt.motion
        // is set here but never cleared here, so it stays true until the settle check below
        // handles it.
        mt.findVel = false;

        if (Simulation.Instance.isPlay)
        {
            mt.findVel = true;
            mt.motion = true;
        }

        // Piece animations are only counted while some side has the turn.
        if (mt.player != mt.eplayer.none)
        {
            foreach (var go in fos)
            {
                if (go.inIsAnim) { isAnimFish = true; }
            }
        }

        // Any movement hides and disarms the position button.
        if (mt.findVel || mt.kick || mt.motion)
        {
            if (positionBtn) {
                positionBtn.isReady = false;
                positionBtn.Hide(false);
            }
        }


        // A shot has settled when motion was seen, the simulation has stopped, and no goal,
        // teleport or piece animation is pending.
        if (!mt.findVel && mt.motion && !goal && teleportPositions.Count == 0 && !isAnimFish && !Simulation.Instance.isPlay)
        {

            // The turn passes here only for local player1, AI and local two-player games; when
            // player2 is moving online, it waits for the opponent's end-of-turn message in
            // isReciveEndTurn.
            if (mt.player == mt.eplayer.player1 || mt.AI || mt.mode == gameModes.emodes.twoplayers|| (mt.player == mt.eplayer.player2 && isReciveEndTurn))
            {
                mt.eplayer old = mt.player;
                mt.motion = false; mt.kick = false;
                isReciveEndTurn = false;
                if (mt.player != mt.eplayer.none)
                {
                    if (mt.player == mt.eplayer.player1)
                    {
                        mt.player = mt.eplayer.player2;
                    }
                    else if (mt.player == mt.eplayer.player2)
                    {
                        mt.player = mt.eplayer.player1;
                    }

                    // Only a finished player1 turn sends setEndTurnEvent to the other side.
                    if (old == mt.eplayer.player1)
                    {
                        streaming.AddActionMacro("setEndTurnEvent:");
                    }

                    if (mt.player == mt.eplayer.player2)
                    {
                        isResetTurn = false;
                        isReciveResetTurn = false;
                        timeToResetTurn = Time.time + 60f;
                    }
                    print("Переход хода стандарт");
                }
                // Runs even when mt.player is none, which sets both icons idle and stops both
                // clocks.
                setAnimUserState(mt.player);
                foreach (var f in fos)
                {
                    f.isMotion = false;
                }
                PlaySound2DPoint.Create("Perehod", sound_perehod, 0.5f, false, false);
                ControlManager.Instance.Turn();
                if (ForceKickBtn.Instance)
                    ForceKickBtn.Instance.ResetState();
                if (KickButtons.Instance != null)
                    KickButtons.Instance.SetState(false);

            }
            // The button is hidden whenever a shot has settled, even if this client is still
            // waiting for the opponent's end-of-turn.
            if (positionBtn) {
                positionBtn.isReady = false;
                positionBtn.Hide(true);
            }
        }

        score.text = mt.scoreP1 + ":" + mt.scoreP2;

        // The turn clock runs only while nothing is moving or pending, and only on the side that
        // drives the clock: local player1, AI, or two-player games.
        if (!mt.motion && !goal && !isAnimFish && teleportPositions.Count == 0 && !mt.kick)
        {
            if (mt.player == mt.eplayer.player1 || mt.mode == gameModes.emodes.ai || mt.mode == gameModes.emodes.twoplayers || mt.AI)
            {
                if (Time.time >= timeTurn)
                {
                    GetComponent<timer>().Turn();
                    foreach (var f in fos)
                    {
                        f.isMotion = false;
                    }
                    if (positionBtn) {
                        positionBtn.isReady = false;
                        positionBtn.Hide(true);
                    }
                    // If the clock passed the turn to player2, the reset deadline is shortened to
                    // 10 s.
                    if (mt.player == mt.eplayer.player2)
                    {
                        isResetTurn = false;
                        timeToResetTurn = Time.time + 10f;
                    }
                    ControlManager.Instance.Turn();
                    if (ForceKickBtn.Instance)
                        ForceKickBtn.Instance.ResetState();
                    if (KickButtons.Instance != null)
                        KickButtons.Instance.SetState(false);
                }
            }
        }

        // Counts of 10000 or more are shown as "unlim" instead of a number.
        if (b_pricel_num.text != mt.numHints.ToString() && mt.numHints < 10000)
        {
            b_pricel_num.text = mt.numHints.ToString();
        }
        if (mt.numHints >= 10000)
        {
            b_pricel_num.text = "unlim";
        }

        // When hints are disabled, the button is hidden and any active hint is cancelled.
        if (mt.NoHints && b_pricel.activeSelf)
            b_pricel.SetActive(false);

        if (mt.NoHints)
        {
            mt.isHint = false;
        }

        // Every collider under the pointer along the z axis is checked. Clicks are ignored while
        // mt.cliclLock is set or before startgame.
        if (Input.GetMouseButtonDown(0) && !mt.cliclLock && startgame)
        {
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            foreach (var ht in hit)
            {
                // Игрок использовал подсказку
                if (ht.collider != null)
                {
                    if (ht.collider.gameObject == b_pricel)
                    {
                        // A hint can be used only when none is active, the count is positive and
                        // hints are allowed. Counts of 10000 or more are not lowered, so they act
                        // as unlimited.
                        if (!mt.isHint && mt.numHints > 0 && !mt.NoHints)
                        {
                            if (mt.numHints < 10000)
                            {
                                mt.RemoveHints(1);
                            }

                            mt.isHint = true;
                            b_pricel_num.text = mt.numHints.ToString();
                            b_pricel.GetComponent<Animator>().SetTrigger("push");
                            // Switches the circle of each player1 piece to its hint sprite.
                            foreach (var fish in fos)
                            {
                                if (fish.player == mt.eplayer.player1)
                                {
                                    if (fish.noramlCircle != null && fish.hintCircle != null)
                                        fish.circle.GetComponent<SpriteRenderer>().sprite = fish.hintCircle;
                                }
                            }
                        }
                        else
                        {
                            // Any refused press plays the error animation; the out-of-hints panel
                            // opens only when the count is exactly 0.
                            b_pricel.GetComponent<Animator>().SetTrigger("error");
                            if (mt.numHints == 0 && !mt.NoHints)
                                Instantiate(outOfHints.gameObject).SetActive(true);
                        }
                    }

                    // Tapping either avatar fills the chat user panel with that user's name and
                    // login and opens it.
                    if (ht.collider.gameObject == userInfoPlayer2)
                    {
                        userInfo.NameUser.text = mt.user2.name;
                        userInfo.login = mt.user2.login;
                        userInfo.SetUserInfo();
                        userInfo.GetComponent<Animator>().SetTrigger("chat");
                    }
                    if (ht.collider.gameObject == userInfoPlayer1)
                    {
                        userInfo.NameUser.text = mt.user1.name;
                        userInfo.login = mt.user1.login;
                        userInfo.SetUserInfo();
                        userInfo.GetComponent<Animator>().SetTrigger("chat");
                    }
                }
            }
        }

        // The opponent icon is refreshed every frame and falls back to defSp when no photo is set.
        if (mt.user2.ico != null) { userIco2.sprite = mt.user2.ico; }
        else { userIco2.sprite = defSp; }

        debug2.text = "PL: " + mt.player + " | GO: " + goal + " | FV: " + mt.findVel + " | MO: " + 
                       mt.motion + " | KI: " + mt.kick + " | FA: " + 
                       isAnimFish + " | TC: " + 
                       teleportPositions.Count + " | AI: " + 
                       ai.enabled + " | Er: " + errorConnect;

        // Online games show the ping in whole milliseconds (0.0837 s shows as 83 ms), the send
        // queue and the timeout. After more than 10 s without a sync packet, the overlay shows a
        // waiting message with no button; from 30 s on, it offers the cancel button.
        if (mt.mode != gameModes.emodes.ai && mt.mode != gameModes.emodes.twoplayers)
        {
            pingText2Player.text = 
                (int)(fox.timePing2Player * 1000) + " ms\n" + 
                "[" + fox.packetsToSend.Count + "] -> " + fox.numberPackSend + "\n" +
                "TimeOut: " + fox.timeToTimeOut.ToString("0.00#") + " sec";

            if (fox.timeLastSyncPack > 10f)
            {
                leaveGameLostConnection.SetActive(true);

                if (fox.timeLastSyncPack < 30f)
                {
                    leaveGameLostConnectionButton.SetActive(false);
                    leaveGameLostConnectionText.text = "Ждем оппонента";
                }
                if (fox.timeLastSyncPack >= 30f)
                {
                    leaveGameLostConnectionText.text = "Отменить игру?";
                    if (!leaveGameLostConnectionButton.activeSelf)
                        leaveGameLostConnectionButton.SetActive(true);
                }
            }
            else
            {
                leaveGameLostConnection.SetActive(false);
            }

        }
        else
        {
            pingText2Player.text = string.Empty;
            leaveGameLostConnection.SetActive(false);
        }
    }
    
    /// <summary>
    /// Handles a goal scored by player. The goal counts only when countkick is above 1; otherwise
    /// the foul animation and kickoff message play and the score stays as it was. The conceding
    /// side is marked to move next. Setting mt.player to none at once stops Update's turn and clock
    /// logic during the celebration.
    /// </summary>
    public void SetGoal(mt.eplayer player, bool send, bool clearActions = false)
    {
        goal = true;
        mt.player = mt.eplayer.none;
        mt.motion = false;

        if (player == mt.eplayer.player1)
        {
            if (mt.countkick > 1)
            {
                mt.scoreP1++;
                mt.AddGoals();
                FXGoal2.SetActive(false);
                FXGoal2.SetActive(true);
            }
            p2 = true;
            AnimFXGoal2.SetTrigger("on");
            // The local user always gains XP: 10 when player1 scores, 2 when player2 scores.
            mt.AddExp(10);
            shake.SetTrigger("vorota2"); //  анимация ударам по воротам                              
        }
        if (player == mt.eplayer.player2)
        {
            if (mt.countkick > 1)
            {
                mt.scoreP2++;
                FXGoal1.SetActive(false);
                FXGoal1.SetActive(true);
            }
            p1 = true;
            AnimFXGoal1.SetTrigger("on");
            mt.AddExp(2);
            shake.SetTrigger("vorota1"); //  анимация ударам по воротам 
        }
        mt.sP1 = mt.scoreP1; mt.sP2 = mt.scoreP2;
        
        if(mt.countkick > 1)
        {
            AnimGoal.SetTrigger("on");
        } else
        {
            AnimFoul.SetTrigger("on");
            gameInfoPanel.Show(loc.get("kickoff"));
        }
        print("EnterGoal");

        // The visual steps happen at fixed times after the goal: the ball effect at 2.45 s, piece
        // positions at 3 s, the ball animation at 3.45 s and ExitGoal at 4.45 s.
        Invoke("SetBallAnimFX", 2.45f);
        Invoke("SetAnimPos", 3f);
        Invoke("SetBallPos", 3.45f);
        Invoke("ExitGoal", 4.45f);

        // When requested, every id_stream drops its queued actions.
        if (clearActions)
            foreach (id_stream go in gos)
            {
                go.ClearActions();
            }
    }

    void CloseLeaveGameConnection()
    {
        leaveGameLostConnection.SetActive(false);
    }

    /// <summary>
    /// Last visual step of the goal sequence, 3.45 s after SetGoal.
    /// </summary>
    public void SetBallPos()
    {
        ball.GetComponent<Animator>().SetTrigger("on");
        print("SetBallPos");
    }

    /// <summary>
    /// Runs 2.45 s after a goal. It stops the simulation and clears the shot flags so Update does
    /// not treat the goal shot as a settled turn. Toggling the effect object off and on makes it
    /// run its activation again even if it was still active.
    /// </summary>
    public void SetBallAnimFX()
    {
        Simulation.Instance.isPlay = false;
        mt.motion = false;
        mt.kick = false;
        mt.findVel = false;
        FXGoalShaiba.SetActive(false);
        FXGoalShaiba.SetActive(true);
        print("SetBallAnimFX");
    }

    /// <summary>
    /// Stops every body. Each piece except the ball records its current position as endPos, with
    /// animPos set and timePos 0.45 s ahead.
    /// </summary>
    public void SetAnimPos()
    {
        foreach (id_stream go in gos)
        {
            go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            if (go.id != "ball")
            {
                go.endPos = go.transform.localPosition;
                go.animPos = true;
                go.timePos = Time.time + 0.45f;
            }
        }
        print("SetAnimPos");
    }

    /// <summary>
    /// Ends a goal sequence: countkick returns to 0, so the next round's first kick cannot score.
    /// Pieces are reset and the conceding side gets the turn; if both p1 and p2 were set, player2
    /// wins because it is checked last.
    /// </summary>
    public void ExitGoal()
    {
        print("ExitGoal");
        goal = false;
        mt.countkick = 0;
        foreach (id_stream go in gos)
        {
            go.ResetPosition();
        }
        if (p1)
        {
            mt.player = mt.eplayer.player1;
        }
        if (p2)
        {
            mt.player = mt.eplayer.player2;
        }
        setAnimUserState(mt.player);

        // Match over once either score reaches maxGoals.
        if (mt.scoreP1 >= mt.maxGoals || mt.scoreP2 >= mt.maxGoals)
        {
            if (sound_end_round != null)
            {
                AudioSource.PlayClipAtPoint(sound_end_round, Vector3.zero, 0.3f);
            }
            // A clean-sheet win adds a flawless win; with maxGoals 3, a 3:0 result counts.
            if (mt.scoreP1 >= mt.maxGoals && mt.scoreP2 == 0)
            {
                mt.AddFWins();
            }
            mt.AddCountGames();
            // The local win grants 15 XP, a win, and twice the bid except in champ games.
            if (mt.scoreP1 >= mt.maxGoals)
            {
                mt.AddExp(15);
                mt.AddWins();

                if (mt.isFirstLaunch && !addFirstLaunchXP)
                {
                    mt.AddExp(100);
                    addFirstLaunchXP = true;
                }
                if (mt.fmode != gameModes.emodes.champ)
                {
                    mt.AddMoney(mt.bid + mt.bid);
                }
                EndLevel.gameObject.SetActive(true);
                EndLevel.SetWinner();
                // A match that started as blitz but is now running as ai is also reported to
                // EndLevel as the opponent leaving.
                if (mt.fmode == gameModes.emodes.blitz && mt.mode == gameModes.emodes.ai)
                {
                    EndLevel.UserLeft();
                }
                isUserLeave = true;
                if (mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp)
                {
                    fox.SetScoreChamp(mt.bidScore + mt.bidScore, true, false);
                }
                PlaySound2DPoint.Create("ExitGoal", sound_win, 0.5f, false, false);
            }
            // A loss grants 5 XP and no coins.
            if (mt.scoreP2 >= mt.maxGoals)
            {
                mt.AddExp(5);

                if (mt.isFirstLaunch && !addFirstLaunchXP)
                {
                    mt.AddExp(100);
                    addFirstLaunchXP = true;
                }

                EndLevel.gameObject.SetActive(true);
                EndLevel.SetLoser();
                isUserLeave = true;
            }
            if (mt.mode == gameModes.emodes.champ || mt.fmode == gameModes.emodes.champ)
            {
                fox.LeftRoom();
                GetComponent<streaming>().Stopet();
            }
            if (mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp)
            {
                fox.LeftRoom();
                GetComponent<streaming>().Stopet();
            }
            // revPlayer keeps the side due to move next, which Revans restores on a rematch.
            mt.revPlayer = mt.player;
            mt.player = mt.eplayer.none;
            setAnimUserState(mt.player);
            endgame = true;
            ai.enabled = false;
            mt.mode = mt.fmode;
            mt.AI = false;
            streaming.connectionTime = Time.time + 30;
        }

        // After a finished match mt.player is none, so the button is readied only when play
        // continues with player1 to move.
        if (mt.player == mt.eplayer.player1)
        {
            if (positionBtn) { positionBtn.isReady = true; }
        }

        p1 = false; p2 = false;
        mt.kick = false;
        PlaySound2DPoint.Create("ExitGoal", sound_goalEnd, 0.5f, false, false);
    }

    /// <summary>
    /// Ends the match early as a local win, at most once. It pays twice the bid when ahead, the bid
    /// back when tied and nothing when behind, still counting a win with 15 XP. It also closes the
    /// network session 1 s later through Stoped.
    /// </summary>
    public void WinSetup()
    {
        if(!isUserLeave)
        {
            // Если победил локальный пользователь
            isUserLeave = true;
            mt.AddExp(15);
            mt.AddWins();
            mt.AddCountGames();
            if (mt.scoreP2 < mt.scoreP1)
            {
                if (mt.fmode != gameModes.emodes.champ)
                {
                    mt.AddMoney(mt.bid + mt.bid);
                }
                if (mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp)
                {
                    fox.SetScoreChamp(mt.bidScore + mt.bidScore, true, false);
                }
            }
            if (mt.scoreP1 == mt.scoreP2)
            {
                if (mt.fmode != gameModes.emodes.champ)
                {
                    mt.AddMoney(mt.bid);
                }
                if (mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp)
                {
                    fox.SetScoreChamp(mt.bidScore, true, false);
                }
            }
            EndLevel.gameObject.SetActive(true);
            EndLevel.SetWinner();
            EndLevel.UserLeft();
            Invoke("Stoped", 1f);
            mt.revPlayer = mt.player;
            mt.player = mt.eplayer.none;
            setAnimUserState(mt.player);
            endgame = true;
            startgame = false;
            ai.enabled = false;
            mt.mode = mt.fmode;
            mt.AI = false;
            streaming.connectionTime = Time.time + 30;
        }
    }

    /// <summary>
    /// Ends the match early as a local loss, at most once, granting 5 XP and no coins, then closes
    /// the network session 1 s later.
    /// </summary>
    public void LoserSetup()
    {
        // Если проиграл локальный пользователь
        if(!isUserLeave)
        {
            isUserLeave = true;
            mt.AddExp(5);
            mt.AddCountGames();
            EndLevel.gameObject.SetActive(true);
            EndLevel.SetLoser();
            Invoke("Stoped", 1f);
            mt.revPlayer = mt.player;
            mt.player = mt.eplayer.none;
            setAnimUserState(mt.player);
            endgame = true;
            ai.enabled = false;
            mt.mode = mt.fmode;
            mt.AI = false;
            streaming.connectionTime = Time.time + 30;
        }
    }

    // оппонент отключился
    public void LeaveLostConnection()
    {
        // Treats the opponent's disconnect as a win with 5 XP, and returns the bid once except in
        // champ games.
        if (!isUserLeave)
        {
            // Если победил локальный пользователь
            isUserLeave = true;
            mt.AddExp(5);
            mt.AddWins();
            mt.AddCountGames();
            EndLevel.gameObject.SetActive(true);
            EndLevel.SetWinner();
            Invoke("Stoped", 1f);
            mt.revPlayer = mt.player;
            mt.player = mt.eplayer.none;
            setAnimUserState(mt.player);
            endgame = true;
            ai.enabled = false;
            mt.mode = mt.fmode;
            mt.AI = false;
            streaming.connectionTime = Time.time + 30;
            if (mt.fmode != gameModes.emodes.champ)
            {
                mt.AddMoney(mt.bid);
            }
            // mt.mode was already set to fmode above, so this test passes only when the match
            // started in worlchamp.
            if (mt.mode == gameModes.emodes.worlchamp && mt.fmode == gameModes.emodes.worlchamp)
            {
                fox.SetScoreChamp(mt.bidScore, true, false);
            }
        }
    }

    /// <summary>
    /// Called through Invoke 1 s after an early ending; it leaves the room, stops streaming and
    /// tells EndLevel the user left.
    /// </summary>
    void Stoped()
    {
        fox.LeftRoom();
        GetComponent<streaming>().Stopet();
        EndLevel.UserLeft();
    }

	/// <summary>
	/// Fills in the opponent's icon, name and level, then updates the lobby or the match panel for
	/// the mode. Bid modes open their bids panel 2 s later.
	/// </summary>
	public void SetIco2()
	{
		
		if (mt.user2.ico != null) { userIco2.sprite = mt.user2.ico; }
		if (mt.user2.name != string.Empty)
		{
			userName2.text = mt.user2.name;
		}
		
		userLevel2.text = mt.user2.level.ToString();
        if (mt.mode == gameModes.emodes.blitz || mt.mode == gameModes.emodes.friend || mt.fmode == gameModes.emodes.blitz || mt.fmode == gameModes.emodes.friend || mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp)
		{
			lobb.SetUser();
		}
		if (mt.mode == gameModes.emodes.blitzBids)
		{
			Invoke("SetBlitzBids", 2f);
            lobb.SetUser();
        }
        if (mt.mode == gameModes.emodes.worlchampBids)
        {
            Invoke("SetChampBids", 2f);
            lobb.SetUser();
        }
        if (mt.mode == gameModes.emodes.champ || mt.fmode == gameModes.emodes.champ)
        {
            matc.SetUser();
        }
    }

    /// <summary>
    /// Applies a loaded photo only when the opponent uses the photo skin type and the login
    /// matches. The image is made square at 130 px and blended, then turned into a sprite at 130
    /// pixels per unit, so it spans one world unit. It is set on the opponent's mini skin and on
    /// every player2 piece.
    /// </summary>
    public void OnLoadUserPhoto(PhotoСache.Photo photo)
    {
        if (mt.user2.typeskin == manager_skin.etype.photo.ToString())
        {
            if (photo.UserLogin == mt.user2.login && photo.UserSp != null)
            {
                Texture2D noCompressTexture = photo.UserSp.texture;
                var s = noCompressTexture.EncodeToPNG();
                var newt = ChangePhoto.TextureToSquare(s, 130);
                Texture2D blendTexture = BlendAlphaFromSprites.Instance.GetTexture(newt);
                Sprite finalSprite = Sprite.Create(blendTexture, new Rect(0, 0, blendTexture.width, blendTexture.height), new Vector2(0.5f, 0.5f), 130f);
                mt.mscript.mini_skin2.SetSkinFromSprite(finalSprite);

                foreach (var go in mt.mscript.gos)
                {
                    if (go.GetComponent<fishka>() != null)
                    {
                        if (go.GetComponent<fishka>().player == mt.eplayer.player2)
                        {
                            manager_skin m = go.GetComponent<manager_skin>();
                            m.SetSkinFromSprite(finalSprite);
                        }
                    }
                }

                SetIco2();
            }
        }
    }

    /// <summary>
    /// Runs 2 s after SetIco2, so the mode is checked again; Update may have changed it during the
    /// delay.
    /// </summary>
    void SetChampBids()
    {
        if (mt.mode == gameModes.emodes.worlchampBids)
        {
            champbids.gameObject.SetActive(true);
            if (mt.user1.ico != null) { champbids.photo1.sprite = mt.user1.ico; }
            if (mt.user2.ico != null) { champbids.photo2.sprite = mt.user2.ico; }
            champbids.level1.text = mt.user1.level.ToString();
            champbids.level2.text = mt.user2.level.ToString();
        }
    }

    void SetBlitzBids()
    {
        if (mt.mode == gameModes.emodes.blitzBids)
        {
            bids.gameObject.SetActive(true);
            if (mt.user1.ico != null) { bids.photo1.sprite = mt.user1.ico; }
            if (mt.user2.ico != null) { bids.photo2.sprite = mt.user2.ico; }
            bids.level1.text = mt.user1.level.ToString();
            bids.level2.text = mt.user2.level.ToString();
        }
    }

    /// <summary>
    /// Gives the opponent a random easy skin, distinct from the player's saved skin number when
    /// possible. For example, with 5 easy skins and the player on 4, a roll of 4 moves down to 3.
    /// With a single easy skin, the skins stay the same.
    /// </summary>
    public void AITWO()
    {
        MSD msd = (FindObjectOfType<MSD>()).GetComponent<MSD>();
        int pskin = PlayerPrefs.GetInt("num_skin");
        int ai = Random.Range(0, msd.Easy.Length);

        if (pskin == ai)
        {
            if (ai + 1 < msd.Easy.Length) ai++;
            else if (ai - 1 >= 0) ai--;
        }

        // The int overload of Random.Range gives a layout index from 0 to 6, applied to player2
        // pieces only in AI games.
        int pos = Random.Range(0, 7);
        mini_skin2.SetSkin(manager_skin.etype.easy.ToString(), ai);
        foreach (var go in gos)
        {
            if (go.GetComponent<fishka>() != null)
            {
                if (go.GetComponent<fishka>().player == mt.eplayer.player2)
                {
                    go.GetComponent<manager_skin>().SetSkin(manager_skin.etype.easy, ai, 0, "");
                    if (mt.mode == gameModes.emodes.ai)
                    {
                        manager_position mp = go.GetComponent<manager_position>();
                        mp.SetReverPos(pos);
                    }
                }
            }
        }
    }
}
