/*
 * Drives the end-of-match panel: SetWinner or SetLoser fills it through Config, records the game
 * statistics, credits the star bar and, in champ mode, schedules NextGame (win) or Exit (loss)
 * five seconds later. Config reads the static mt state (modes, bids, users, the experience
 * snapshot) to choose which buttons show and to seed the experience bars, then arms the bar
 * animation after 1.5 seconds. Update plays that animation one experience point per frame,
 * granting a level and a gem whenever a threshold is crossed, and handles clicks on the rematch,
 * like and add-friend buttons. Revans and UserLeft are called from outside and clear or set press,
 * which gates the rematch click.
 */
using UnityEngine;
using I2.Loc;
using System;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System.Linq;

public class endlevel : MonoBehaviour
{
	/// <summary>
	/// Static, so the first-launch event in Config is sent at most once per process even if the
	/// panel is created again.
	/// </summary>
	public static bool isFirstLaunch;
	public static endlevel Instance;
	public Animator cubok;
	public TextMesh text;
	public GameObject button;
	public TextMesh button_text;
	public GameObject back;
	public SpriteRenderer userIco1;
	public SpriteRenderer userIco2;
	public Animator moneys;
	public Sprite score;
	public Animator message;
	public TextMesh message_text;
	/// <summary>
	/// True once the rematch click has been used or is unavailable; a further click on the button
	/// then only plays the error animation.
	/// </summary>
	public bool press;
	public TextMesh bid;

    public GameObject but_addFriend;
    public TextMesh but_addFriend_text;
    /// <summary>
    /// Opponent login captured in Config; the add-friend handler stores it in the comma-separated
    /// friendsList preference.
    /// </summary>
    public string id_friend;
    public GameObject but_facebook;

    public bool noRateMe;
    public bool isDisabSocialBut;

    /// <summary>
    /// Gates the experience-bar animation in Update; set by setIsExpAnim 1.5 seconds after Config.
    /// </summary>
    public bool isExpAnim;
    public TextMesh currentLevelText;
    public TextMesh newLevelText;
    public Transform oldExpBar;
    public Transform newExpBar;

    public bool isLevelUP;
    public int currentLevel;
    /// <summary>
    /// currentExp is experience within the current level, currentExpToTotal the amount added since
    /// the last level-up, currentOldExp the last integer value seen, and addedExp what is still
    /// left to play.
    /// </summary>
    public float currentExp;
    public float currentExpToTotal;
    public int currentOldExp;
    public int addedExp;

    public GameObject btnAddLike;
    public Animator getBonusAnim;
    public but_return but_Return;
    public starBarEndGame starBar;

	public void SetWinner(){
		Config ();
        cubok.SetTrigger("win");
        moneys.SetTrigger("win");
		text.text = loc.get ("winner");
        if (mt.mscript.isUserLeave)
        {
            text.text = loc.get("connectionuserlostText");
        }
		// In champ mode the match flags are cleared now and the next round starts through NextGame
		// after 5 seconds, so neither the rate prompt nor the social button appears.
		if(mt.fmode == gameModes.emodes.champ){
            mt.mscript.endgame = false;
            mt.mscript.startgame = false;
            Invoke ("NextGame",5f);
		}
		else
		{
            if (mt.fmode != gameModes.emodes.twoplayers && mt.fmode != gameModes.emodes.ai)
            {
                but_facebook.SetActive(true);
            }
            // The counter grows only until the player rates or cancels; choosing later keeps it
            // counting toward the next milestone.
            if (!noRateMe && !Prefs.GetBool("reatemeyes"))
            {
                Prefs.SetInt("countWinGameToMessage", Prefs.GetInt("countWinGameToMessage") + 1);
                int countWin = Prefs.GetInt("countWinGameToMessage");
                // Prompts only on these win counts, e.g. the third win passes silently while the
                // tenth shows the alternate dialog text.
                if (countWin == 2 || countWin == 10 || countWin == 20 || countWin == 30 || countWin == 40 || countWin == 50 || countWin == 100 || countWin == 200)
                {

                    GameObject winPanel = Instantiate(Resources.Load("rate-yesnocancel"), Vector3.zero, Quaternion.identity) as GameObject;
                    string winText = loc.get("ratemedialog");
                    if (countWin == 10 || countWin == 30 || countWin == 100)
                    {
                        winText = loc.get("ratemedialog_2");
                    }
                    winPanel.GetComponent<win>().SetWin(loc.get("rateit"), winText, loc.get("rateit"), loc.get("ratelater"), "Уже оценил");
                    winPanel.GetComponent<win>().OnResult += this.YesNOCancel;

                }
            }
		}


        if (isDisabSocialBut)
        {
            but_facebook.SetActive(false);
        }
        // A win is recorded with positive bid values; SetLoser records the same values negated.
        fox.AddGameStat(streaming.login2, mt.bidScore, mt.bid, mt.fmode.ToString(), mt.mscript.ai.enabled, mt.scoreP1 + ":" + mt.scoreP2);
        // The star bar gets twice the stake on a win, e.g. a bid of 50 gives 100; world-champion
        // modes use bidScore instead of bid.
        int currentBid = mt.bid * 2;
        if (mt.mode == gameModes.emodes.worlchamp || mt.mode == gameModes.emodes.worlchampBids || mt.fmode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchampBids)
        {
            currentBid = mt.bidScore * 2;
        }
        starBar.Set(currentBid);
    }
    /// <summary>
    /// Ok opens the rating URL and cancel stops future prompts; any other result leaves the flag
    /// unset, so later milestones prompt again.
    /// </summary>
    private void YesNOCancel(win.eresult res)
    {
        if (res == win.eresult.ok)
        {
            Prefs.SetBool("reatemeyes", true);
            Application.OpenURL("market://details?id=com.sylazo.minihockey");

        }
        if (res == win.eresult.cancel)
        {
            Prefs.SetBool("reatemeyes", true);
        }
    }
	public void SetLoser(){
		Config ();
		cubok.SetTrigger ("lose");
		moneys.SetTrigger ("lose");
		text.text = loc.get ("loser");
		if (mt.fmode == gameModes.emodes.champ) {
			Invoke ("Exit", 5f);
		}else {
            but_facebook.SetActive(false);
        }
        if (isDisabSocialBut)
        {
            but_facebook.SetActive(false);
        }
        fox.AddGameStat(streaming.login2, -mt.bidScore, -mt.bid, mt.fmode.ToString(), mt.mscript.ai.enabled, mt.scoreP1 + ":" + mt.scoreP2);
        int currentBid = mt.bid;
        if (mt.mode == gameModes.emodes.worlchamp || mt.mode == gameModes.emodes.worlchampBids || mt.fmode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchampBids)
        {
            currentBid = mt.bidScore;
        }
        starBar.Set(currentBid);
    }
	/// <summary>
	/// Called when the opponent asks for a rematch; clearing press lets the next click on the
	/// button accept it.
	/// </summary>
	public void Revans(){
		message.SetTrigger ("on");
		message_text.text = loc.get("rematch");
		button_text.text = loc.get ("accept");
		press = false;
	}
	/// <summary>
	/// Starts the next championship round: restores mode from fmode, drops AI, opens a 30-second
	/// connection window, leaves the room and hands control to the championship screen before
	/// hiding this panel.
	/// </summary>
	void NextGame(){
        mt.mscript.endgame = false;
        mt.mscript.startgame = false;
        mt.mscript.GetComponent<AI>().enabled = false;
        mt.mode = mt.fmode;
		mt.AI = false;
		streaming.connectionTime = Time.time + 30f;
		mt.fmode = gameModes.emodes.champ;
		fox.LeaveRoom ();
		mt.mscript.matc.gameObject.SetActive (true);
		mt.mscript.matc.Winer ();
		mt.mscript.GetComponent<streaming>().instance = false;
		gameObject.SetActive (false);
        mt.mscript.isUserLeave = false;
	}
	void Exit(){
		fox.LeaveRoom ();
		Application.LoadLevel ("main_menu");
	}

	/// <summary>
	/// Shows the next-time message and hides the rematch button; setting press keeps any click from
	/// sending a rematch.
	/// </summary>
	public void UserLeft(){
		message.SetTrigger ("on");
		message_text.text = loc.get ("nexttime");
		this.button.SetActive (false);
		press = true;
	}
	void Config(){
        // Icons are replaced only when present, so a missing avatar keeps the sprite already on
        // the renderer.
        if (mt.user1.ico != null)
        {
            userIco1.sprite = mt.user1.ico;
        }
        if (mt.user2.ico != null)
        {
            userIco2.sprite = mt.user2.ico;
        }
        btnAddLike.SetActive(true);
		message.SetTrigger ("off");
		bid.text = mt.bid.ToString();
		// In world-champion mode the stake shown is bidScore and every child renderer of the coin
		// animation switches to the score sprite.
		if (mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp) {
			bid.text = mt.bidScore.ToString();
			foreach(Transform g in moneys.gameObject.transform){
				SpriteRenderer s = g.GetComponent<SpriteRenderer> ();
				if (s != null) {
					s.sprite = score;
				}
			}

		}
		button_text.text = loc.get("rematch");
		press = false;

		// Rematch is not offered in AI, two-player, championship or world-champion modes, or when
		// the player's money cannot cover the bid.
		if (mt.mode == gameModes.emodes.ai || mt.mode == gameModes.emodes.twoplayers || mt.mode == gameModes.emodes.champ || mt.mode == gameModes.emodes.worlchamp || mt.money < mt.bid) {
			button.SetActive (false);
			if (mt.mode == gameModes.emodes.worlchamp) {
				message.gameObject.SetActive (false);
			}
		}
		if (mt.mode == gameModes.emodes.ai || mt.mode == gameModes.emodes.twoplayers) {
			UserLeft ();
		}
		if (mt.fmode == gameModes.emodes.champ) {
			back.SetActive (false);
			moneys.gameObject.SetActive (false);
		}

        id_friend = mt.user2.login;
        but_addFriend_text.text = loc.get("addfriend");
        if (mt.fmode == gameModes.emodes.ai || mt.fmode == gameModes.emodes.twoplayers)
        {
            but_addFriend.SetActive(false);
        }
        // An empty preference splits into a single empty entry, which never matches a login.
        List<string> friendsList = PlayerPrefs.GetString("friendsList").Split(',').OfType<string>().ToList();
        foreach(string s in friendsList)
        {
            if (id_friend == s)
            {
                but_addFriend.SetActive(false);
            }
        }
        if (isDisabSocialBut) {
            but_facebook.SetActive(false);
        }

        isExpAnim = false;
        Invoke("setIsExpAnim", 1.5f);
        // Both bars start at the pre-match ratio, e.g. 30 of 120 experience gives a scale of 0.25;
        // only the new bar grows afterwards.
        float oldExpBarScale = (float)mt.currentExpFromEndLevel / (float)mt.nextExpFromEndLevel;
        oldExpBar.localScale = new Vector2(oldExpBarScale, 1);
        newExpBar.localScale = new Vector2(oldExpBarScale, 1);
        currentExp = mt.currentExpFromEndLevel;
        currentLevel = mt.levelExpExpFromEndLevel;
        currentLevelText.text = currentLevel.ToString();
        newLevelText.text = (currentLevel+1).ToString();
        currentOldExp = (int)currentExp;
        // Experience earned this match is the current total minus the snapshot taken before it.
        addedExp = mt.total_exp - mt.totalExpFromEndLevel;
        if(mt.isFirstLaunch && !isFirstLaunch)
        {
            gstat_manager.SetEventFirstLaunch("FirstLaunch", "Game complete (EndLevel) - " + mt.mode + "(" + mt.fmode + ")");
            isFirstLaunch = true;
        }
    }
    private void setIsExpAnim()
    {
        isExpAnim = true;
    }
    private void Awake()
    {
        Instance = this;
    }

    void Start () {
        
    }
	// Update is called once per frame
	void Update () {
        if (isExpAnim)
        {
            // Runs before this frame's increment, so a bar that reached the threshold shows full
            // for one frame; the overflow carries over, e.g. 100 of 100 becomes 0 at the next
            // level, whose threshold Get_next_exp computes from the total reached so far.
            if ((int)currentExp >= mt.nextExpFromEndLevel)//повышение уровня
            {
                int nextCalcExp = mt.Get_next_exp(mt.totalExpFromEndLevel + (int)currentExpToTotal);
                currentExpToTotal = 0;
                currentExp = (int)currentExp - mt.nextExpFromEndLevel;
                currentOldExp = 0;
                // Writes the new threshold back into mt, so later scale calculations and level-up
                // checks use it.
                mt.nextExpFromEndLevel = nextCalcExp;
                currentLevel++;
                currentLevelText.text = currentLevel.ToString();
                newLevelText.text = (currentLevel + 1).ToString();
                mt.AddGems(1);
                oldExpBar.localScale = new Vector2(0, 1);
                getBonusAnim.SetTrigger("on");
            }


            // Plays one point per frame; addedExp drops by the integer change, so the animation
            // stops after exactly the earned amount.
            if (addedExp > 0)
            {
                currentExp += 1;
                currentExpToTotal += 1;
                if (currentOldExp != (int)currentExp)
                {
                    addedExp -= ((int)currentExp - currentOldExp);
                    currentOldExp = (int)currentExp;
                }
            }
   
            float newExpBarScale = (float)currentExp / (float)mt.nextExpFromEndLevel;
            newExpBar.localScale = new Vector2(newExpBarScale, 1);

        }
        // Clicks are resolved by a 2D raycast from the pointer's world position and are ignored
        // while mt.cliclLock is set.
        if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
        {
            RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),
                                                 Vector3.forward);
            if (ray.collider != null)
            {
                if (ray.collider.gameObject == button)
                {
                    // The first press sends the rematch action to the opponent and sets press;
                    // later presses only play the error animation.
                    if (!press)
                    {
                        streaming.AddActionMacro("revans:1:");
                        mt.mscript.Revans();
                        button.GetComponent<Animator>().SetTrigger("push");
                        press = true;
                        button_text.text = loc.get("wait");
                    }
                    else
                    {
                        button.GetComponent<Animator>().SetTrigger("error");
                    }
                }
                if (ray.collider.gameObject == btnAddLike)
                {
                    // Hiding the button allows one like per panel display.
                    btnAddLike.SetActive(false);
                    fox.AddLikeToUser(mt.user2.login);
                }

                if (ray.collider.gameObject == but_addFriend)
                {                    
                    List<string> friendsList = PlayerPrefs.GetString("friendsList").Split(',').OfType<string>().ToList();
                    // Re-reads the stored list so an entry added since Config is not added twice.
                    bool f = true;
                    foreach (string s in friendsList)
                    {
                        if (s == id_friend)
                        {
                            f = false;
                        }
                    }
                    if (f)
                    {
                        but_addFriend.GetComponent<Animator>().SetTrigger("push");
                        but_addFriend_text.text = loc.get("addedf");

                        friendsList.Add(id_friend);
                        // The avatar is stored as a string made from its PNG bytes, or noData when
                        // there is none, under keys built from the login.
                        string photoFriend = "noData";
                        if (mt.user2.ico != null)
                        {
                            photoFriend = fox.ConvertByteDataToString(mt.user2.ico.texture.EncodeToPNG());                            
                        }
                        PlayerPrefs.SetString("friendphoto-" + id_friend, photoFriend);
                        PlayerPrefs.SetString("friendname-" + id_friend, mt.user2.name);
                    }
                    // Rebuilds the list without empty entries, e.g. an empty preference plus login
                    // bob becomes bob rather than a leading comma.
                    string newFriendsList = string.Empty;
                    foreach (string s in friendsList)
                    {
                        if (s != string.Empty)
                        {
                            newFriendsList += s + ' ';
                        }
                    }
                    newFriendsList = newFriendsList.Trim().Replace(" ", ",");
                    PlayerPrefs.SetString("friendsList", newFriendsList);
                }
            }
        }
    }
}
