/*
 * Turns a scene object into a menu button that starts one game mode. Each frame it decides whether
 * the mode is available (connection, free flag, debug, coins or score) and keeps the locked
 * overlay in step. On a quick tap that hits its own collider, it starts the mode. Starting copies
 * the button's stake and goal settings into mt fields and may first show an in-app offer whose
 * close event calls back into OpenGame. It then schedules by name a loader that records the
 * current scene, leaves the room and loads the target scene. The static mt.cliclLock flag, set
 * while a mode is starting, blocks the quick-tap path on every button.
 */
using UnityEngine;

public class gameModes : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every button: the first-launch analytics event is sent at most
    /// once per run, whichever button is pressed first.
    /// </summary>
    static bool isFirstLaunch = false;

    /// <summary>
    /// Each value other than none has a branch in OpenGame that picks a loader; none matches no
    /// branch and starts nothing.
    /// </summary>
    public enum emodes
    {
        none,
        blitz,
        champ,
        friend,
        ai,
        twoplayers,
        worlchamp,
        blitzBids,
        worlchampBids
    }
    public emodes modes;

    /// <summary>
    /// Scene that the loaders open; Awake replaces it with AltScene on first launch when AltScene
    /// is set.
    /// </summary>
    public string scene;
    public string AltScene;
    public AudioClip click;

    /// <summary>
    /// When true, the press itself starts the mode, without waiting for release and without the
    /// click lock test.
    /// </summary>
    public bool isLongTap = false;
    Camera cam;
    /// <summary>
    /// Deadline for a quick tap, set to press time plus 0.2 s; a release after it starts nothing.
    /// </summary>
    public float tapTime;
    bool select = false;

    /// <summary>
    /// OpenGame copies these into mt. money becomes the bid and is the coin price checked on tap.
    /// score is both the bid score and the minimum mt.score for the world championship modes. exp
    /// is the bid XP, goals the goal count and variant the layer level.
    /// </summary>
    public int goals;
    public int money;
    public int exp;
    public int score;
    public int variant;
    /// <summary>
    /// Only written into info while the player's level is below it; the tap check does not read it.
    /// </summary>
    public int minLevel;
    /// <summary>
    /// Delay between the tap and the loader call, during which the push animation and click sound
    /// play.
    /// </summary>
    public float invokeTime = 0.35f;
    Animator anim;
    public GameObject button;
    public GameObject locked;
    public TextMesh info;

    void Awake()
    {
        // AltScene is used only when mt.isFirstLaunch is already set at Awake; a null or empty
        // AltScene keeps scene.
        if (mt.isFirstLaunch && AltScene != string.Empty && AltScene != null)
        {
            scene = AltScene;
        }

        // Instantiated only while InappOffers.Instance is null; without an instance the offer path
        // in Update opens the game directly.
        if (inappofferprfab != null && InappOffers.Instance == null)
        {
            Instantiate(inappofferprfab);
        }
    }

    /// <summary>
    /// isOnline modes unlock only while mt.online is true, isFree unlocks offline modes and skips
    /// the coin check, and isDebug unlocks regardless.
    /// </summary>
    public bool isDebug;
    public bool isOnline;
    public bool isRoomMode;
    public bool isFree;
    public int buttonID;
    public bool isLocked;
    /// <summary>
    /// When set, Start prints money as the price and tints the button if the player has less.
    /// </summary>
    public bool isDecr;
    public SpriteRenderer backMoney;
    public GameObject lockMoney;
    public Color32 lockColor;
    public TextMesh decr;
    // Use this for initialization
    void Start()
    {
        if (button != null)
        {
            anim = button.GetComponent<Animator>();
        }
        // Offset once in Start, before OpenGame copies variant to mt.Layerlevel.
        variant += mt.debug_variant;


        if (isDecr)
        {
            if (decr != null)
            {
                // The custom format keeps its spaces as group separators: 1500 gives " 1 500", and
                // Trim drops the leading space, so decr shows "1 500".
                decr.text = money.ToString("# ### ##0").Trim();
                // Checked once in Start, so the price overlay does not follow later changes of
                // mt.money.
                if (mt.money < money)
                {
                    if (lockMoney != null)
                    {
                        lockMoney.SetActive(true);
                        backMoney.color = lockColor;
                    }
                }
            }
        }
    }

    public bool isMakeTypeGame;
    public mt.eTypeGameFromStats typeGame;

    void Update()
    {
        // A press opens the 0.2 s tap window only while mt.cliclLock is clear.
        if (Input.GetMouseButtonDown(0))
        {
            if (!mt.cliclLock)
            {
                tapTime = Time.time + 0.2f;
                select = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            select = false;
        }
        if (mt.online && isOnline || !isOnline && isFree || (mt.online && isOnline && isFree) || isDebug)
        {
            isLocked = false;
            // Quick tap means released before tapTime, clicks not locked and no chat user info
            // shown; long-tap buttons instead fire on the press.
            if ((Input.GetMouseButtonUp(0) && !mt.cliclLock && Time.time < tapTime && !chatUserInfo.show) || (Input.GetMouseButtonDown(0) && isLongTap))
            {
                cam = Camera.main;
                // Casts from the cursor's world point to find the 2D collider under it; only a hit
                // on this button's own object counts, so every button can read the same input.
                RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);

                if (hit.collider != null && !isLocked)
                {
                    // Price rule: for all modes except the two world championship ones, needs
                    // mt.money >= money or isFree; for those two, needs mt.score >= score and
                    // coins are ignored. Example: money 500, mt.money 300, not free, blitz gives
                    // no start.
                    if (hit.collider.gameObject == button && ((mt.money >= money || isFree) && (modes != emodes.worlchampBids && modes != emodes.worlchamp) || (modes == emodes.worlchamp && mt.score >= score || modes == emodes.worlchampBids && mt.score >= score)))
                    {
                        // Offer path only when the player has fewer than 3 hints and this button
                        // enables offers; the offer shows when the timer is missing or has ended,
                        // and OpenGame runs when it closes.
                        if (mt.numHints < 3 && isOpenInappOffer)
                        {
                            if (InappOffers.Instance != null)
                            {
                                if (Timer.Instance.GetTimer("inapphints") != null)
                                {
                                    //чувак таймер нашелся

                                    if (Timer.Instance.GetTimer("inapphints").isEnded)
                                    {
                                        //оффер тайма закончился, или на первом запуске

                                        //пробую удалить таймер
                                        Timer.Instance.GetTimer("inapphints").Remove();
                                        //создаю новый
                                        Timer.Instance.AddTimer("inapphints", 21600);
                                        // Subscribed before Show so that closing the offer starts
                                        // the mode; OpenGame removes this handler again.
                                        InappOffers.Instance.OnClose += OpenGame;
                                        InappOffers.Instance.Show();
                                    }
                                    else
                                    {
                                        //таймер не закончился, открываем обычным путем
                                        OpenGame();
                                    }
                                }
                                else
                                {
                                    //чувак таймера мы не нашли, первый запуск
                                    Timer.Instance.AddTimer("inapphints", 21600);
                                    InappOffers.Instance.OnClose += OpenGame;
                                    InappOffers.Instance.Show();
                                }
                            }
                            else
                            {
                                OpenGame();
                            }
                        }
                        else
                        {
                            OpenGame();
                        }

                    }
                }
                // Cleared after every recognised tap, hit or not.
                select = false;
            }
        }
        else
        {
            // Unavailable: show the overlay and mark the button locked. The block at the end of
            // Update shows it again even if the level check below hid it.
            if (locked != null)
            {
                if (!locked.activeSelf)
                {
                    locked.SetActive(true);
                }
            }
            isLocked = true;
        }
        // A level below minLevel only writes the number into info and leaves the overlay as it is.
        // Otherwise, and in debug, the overlay is hidden, which later checks in the same frame may
        // undo.
        if (!isDebug)
        {
            if (mt.user1.level < minLevel)
            {
                if (info != null)
                {
                    info.text = "" + minLevel;
                }
            }
            else
            {
                if (locked != null)
                {
                    if (locked.activeSelf)
                    {
                        locked.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (locked != null)
            {
                if (locked.activeSelf)
                {
                    locked.SetActive(false);
                }
            }
        }

        if (isRoomMode)
        {
            if (isOnline)
            {
                if (!mt.online)
                {
                    if (locked != null)
                    {
                        if (!locked.activeSelf)
                        {
                            locked.SetActive(true);
                        }
                    }
                }
            }
        }

        // World championship modes show the overlay while mt.score is below score, the same rule
        // the tap check enforces.
        if (modes == emodes.worlchamp || modes == emodes.worlchampBids)
        {
            if (mt.score < score)
            {
                if (locked != null)
                {
                    locked.SetActive(true);
                }
            }
        }

        if (isLocked)
        {
            if (locked != null)
            {
                if (!locked.activeSelf)
                {
                    locked.SetActive(true);
                }
            }
        }

    }

    void OpenGame()
    {
        // The first start ever, tracked in Prefs, goes to the tutorial instead of the chosen mode.
        if (!Prefs.GetBool("TutorialFromFirstGame"))
        {
            tutorial.isOpenGame = true;
            Prefs.SetBool("TutorialFromFirstGame", true);
        }

        // Removes the handler added before InappOffers.Show so a later offer close does not start
        // this mode again.
        if (isOpenInappOffer && InappOffers.Instance != null)
        {
            InappOffers.Instance.OnClose -= OpenGame;
        }

        //открываем игру

        if (anim != null)
        {
            anim.SetTrigger("push");
        }

        // NoLock runs 0.2 s later; the loaders run after invokeTime (0.35 s by default), so the
        // lock is normally cleared before they do, and each loader clears it again.
        Invoke("NoLock", 0.2f);

        // Written before any scene loads, so the next scene reads this button's settings from mt.
        mt.Layerlevel = variant;
        mt.maxGoals = goals;

        if (isMakeTypeGame)
        {
            mt.typeGameFromStats = typeGame;
        }

        mt.bid = money;
        mt.bidScore = score;
        mt.bidXP = exp;
        mt.noFind = false;

        if (click != null)
        {
            AudioSource.PlayClipAtPoint(click, Vector3.zero, 0.3f);
        }

        // The tutorial start loads tut1 at once, skipping the invokeTime delay and the mode
        // branch.
        if (tutorial.isOpenGame)
        {
            if (mt.isFirstLaunch && !isFirstLaunch)
            {
                gstat_manager.SetEventFirstLaunch("FirstLaunch", "Open Tutorial - " + modes);
                isFirstLaunch = true;
            }
            openTutorial();
            return;
        }

        if (mt.isFirstLaunch && !isFirstLaunch)
        {
            gstat_manager.SetEventFirstLaunch("FirstLaunch", "Game Mode - " + modes);
            isFirstLaunch = true;
        }

        // Each mode schedules its loader by method name, so renaming a loader makes its Invoke
        // call find nothing.
        if (modes == emodes.blitz)
        {
            Invoke("blitz", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.champ)
        {
            Invoke("champ", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.friend)
        {
            Invoke("friend", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.ai)
        {
            Invoke("ai", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.twoplayers)
        {
            Invoke("twoplayers", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.worlchamp)
        {
            // The world championship modes also pass buttonID to fox.PushButtonChamp before the
            // delayed load.
            fox.PushButtonChamp(buttonID);

            Invoke("worldchamp", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.blitzBids)
        {
            Invoke("blitzBids", invokeTime);
            mt.cliclLock = true;
        }
        else if (modes == emodes.worlchampBids)
        {
            fox.PushButtonChamp(buttonID);

            Invoke("worldchampBids", invokeTime);
            mt.cliclLock = true;
        }
    }

    void NoLock()
    {
        mt.cliclLock = false;
    }

    void openTutorial()
    {
        // Appends the current scene name to mt.sreturn, creating the list on first use, then
        // stores the mode and loads tut1.
        if (mt.sreturn == null)
        {
            mt.sreturn = new System.Collections.Generic.List<string>();
        }

        mt.sreturn.Add(Application.loadedLevelName);
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel("tut1");
    }
    /// <summary>
    /// Same steps as the other scene loaders: record the current scene in mt.sreturn, clear the
    /// click lock, leave the room, store the mode, then load scene.
    /// </summary>
    void worldchamp()
    {
        if (mt.sreturn == null)
        {
            mt.sreturn = new System.Collections.Generic.List<string>();
        }

        mt.sreturn.Add(Application.loadedLevelName);
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);

    }

    void worldchampBids()
    {
        if (mt.sreturn == null)
        {
            mt.sreturn = new System.Collections.Generic.List<string>();
        }

        mt.sreturn.Add(Application.loadedLevelName);
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);

    }

    void blitz()
    {
        if (mt.sreturn == null)
        {
            mt.sreturn = new System.Collections.Generic.List<string>();
        }

        mt.sreturn.Add(Application.loadedLevelName);
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);
    }

    void champ()
    {
        if (mt.sreturn == null)
        {
            mt.sreturn = new System.Collections.Generic.List<string>();
        }

        mt.sreturn.Add(Application.loadedLevelName);
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);
        mt.cliclLock = false;

    }

    void blitzBids()
    {
        if (mt.sreturn == null)
        {
            mt.sreturn = new System.Collections.Generic.List<string>();
        }

        mt.sreturn.Add(Application.loadedLevelName);
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);
        mt.cliclLock = false;
    }

    /// <summary>
    /// Loads no scene and records no return entry; it opens the invitation box of GooglePlayRTM
    /// instead.
    /// </summary>
    void friend()
    {
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        SA.Common.Pattern.Singleton<GooglePlayRTM>.Instance.OpenInvitationBoxUI(1, 1);
    }

    /// <summary>
    /// Like twoplayers, it loads scene without appending to mt.sreturn.
    /// </summary>
    void ai()
    {
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);
    }
    void twoplayers()
    {
        mt.cliclLock = false;
        fox.LeaveRoom();
        mt.mode = modes;
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Read in Awake, Update and OpenGame; false skips the offer and starts the mode directly.
    /// </summary>
    public bool isOpenInappOffer = false;
    public GameObject inappofferprfab;
}
