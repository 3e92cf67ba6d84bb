/*
 * A two-player bidding screen. Each player's marker slides between the rows in `lines`, and the
 * lower of the two positions sets the shared stake (mt.bid or mt.bidScore) and mt.maxGoals. Player
 * 1 raises by clicking addButton, limited by money or score, while player 2's row and ready state
 * come through SetBidPlayer(2, …) and ClosePlayer2Bid. Awake starts a 30-second countdown; when it
 * runs out, or playButton is pressed, CloseBids locks player 1 and sends the choice through
 * streaming. Once both players are closed, Update waits 5 seconds, switches mt.mode to the match
 * mode, charges the stake and deactivates this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class bids :  MonoBehaviour {

	/// <summary>
	/// Rows are indexed by bid position, and GetBid and SetBid only know positions 0 to 5.
	/// </summary>
	public List<GameObject> lines;
	public List<GameObject> texts;
	public GameObject player1;
	public GameObject player2;
	public SpriteRenderer photo1;
	public SpriteRenderer photo2;
	public TextMesh level1;
	public TextMesh level2;
	public GameObject timer;
	public TextMesh coins;
	public TextMesh goals;
	public GameObject addButton;
	public GameObject playButton;
    public GameObject buttonNoHints;
    
        /// <summary>
        /// Row indexes into lines for each player; the effective stake always uses the smaller of
        /// the two.
        /// </summary>
        private int posPlayer1 = 0;
	private int posPlayer2 = 0;

        private float timeToPlay = 0f;
	/// <summary>
	/// bidClose covers only player 1's closing; bidCloseAll is set once both players have closed
	/// and starts the 5-second hand-off.
	/// </summary>
	private bool bidClose = false;
	private bool bidCloseAll = false;
	public bool closePlayer1 = false;
	public bool closePlayer2 = false;
        private float timeToClose = 0f;

	public Animator message;
	public TextMesh player2BidText;

	/// <summary>
	/// Holds the last balance shown, so moneyText is reformatted only when mt.money or mt.score
	/// changes.
	/// </summary>
	public int old_money = 0;
	public TextMesh moneyText;

	// Use this for initialization
	void Awake () {
        // The 30 here must match the 30f divisor in Update, or the timer bar will not shrink from
        // full to empty.
        timeToPlay = Time.time + 30;
        // Puts both markers on row 0, which also writes the lowest stake and 4 goals into mt
        // through SetBid.
        SetBidPlayer(1, 0);
        SetBidPlayer(2, 0);

        closePlayer1 = false;
        closePlayer2 = false;


        if (mt.mode == gameModes.emodes.blitzBids)
        {
            // The "# ### ###" format groups digits with spaces, so 5000 becomes "5 000" once Trim
            // strips the leading spaces. For 0 the # placeholders print nothing, hence the
            // explicit "0".
            moneyText.text = mt.money.ToString("# ### ###").Trim();
            if (mt.money == 0)
            {
                moneyText.text = "0";
            }
        }

        if (mt.mode == gameModes.emodes.worlchampBids)
        {
            moneyText.text = mt.score.ToString("# ### ###").Trim();
            if (mt.score == 0)
            {
                moneyText.text = "0";
            }
        }

        timerText.text = Mathf.Abs(Mathf.CeilToInt(timeToPlay - Time.time)).ToString();
        noHint1.SetActive(false);
        noHint2.SetActive(false);

	}


	/// <summary>
	/// An out-of-range pos leaves the position unchanged, but SetBid and SetColorLine still run
	/// with the current minimum. Each move starts a 0.2-second slide that Update plays out.
	/// </summary>
	public void SetBidPlayer(int player, int pos){
		if (player == 1 ) {
			if (pos < lines.Count) {
				posPlayer1 = pos;

				oldPos1 = player1.transform.position;
				newPos1 = new Vector3 (player1.transform.position.x, lines [pos].transform.position.y);
				newTime1 = Time.time + 0.2f;
			}

		}
		if (player == 2) {

			// This is compared before posPlayer2 changes, so the bubble appears only when the
			// opponent actually moves; the re-call in Update with the same row shows no bubble.
			if (posPlayer2 != pos) {
				message.SetTrigger ("on");
				player2BidText.text = GetBid (pos).ToString("# ### ###").Trim();
			}

			if (pos < lines.Count) {
				posPlayer2 = pos;
				oldPos2 = player2.transform.position;
				newPos2 = new Vector3 (player2.transform.position.x, lines [pos].transform.position.y);
				newTime2 = Time.time + 0.2f;
			}

		}
		// For example, player 1 on row 3 and player 2 on row 1 gives SetBid(1), which in blitz
		// means 1000 coins and 4 goals.
		SetBid (Mathf.Min (posPlayer1, posPlayer2));
		SetColorLine ();
	}

	/// <summary>
	/// Resets every row and label, darkens each player's label, and tints only the row of the
	/// effective stake.
	/// </summary>
	public void SetColorLine(){
		foreach (GameObject line in lines) {
			line.GetComponent<SpriteRenderer> ().color =new Color32(255,255,255,255);
		}
		foreach (GameObject text in texts) {
			text.GetComponent<TextMesh> ().color = new Color32(100,100,100,255);
		}

		if (posPlayer1 >= 0 && posPlayer1 < texts.Count) {
			texts [posPlayer1].GetComponent<TextMesh> ().color = new Color32(55,59,60,255);
		}

		if (posPlayer2 >= 0 && posPlayer2 < texts.Count) {
			texts [posPlayer2].GetComponent<TextMesh> ().color =new Color32(55,59,60,255);
		}

		if (Mathf.Min (posPlayer1, posPlayer2) >= 0 && Mathf.Min (posPlayer1, posPlayer2) < lines.Count) {
			lines [Mathf.Min (posPlayer1, posPlayer2)].GetComponent<SpriteRenderer> ().color = new Color32(199,242,255,255);
		}

	}

	/// <summary>
	/// Has no side effects. It returns 0 for positions outside 0 to 5 or in other modes, and the
	/// add button uses that 0 as the top limit.
	/// </summary>
	public int GetBid (int pos){
		int newBid = 0;

		if (mt.mode == gameModes.emodes.blitzBids) {
			if (pos == 0) {
				newBid = 500;
			}
			if (pos == 1) {
				newBid = 1000;
			}
			if (pos == 2) {
				newBid = 5000;
			}
			if (pos == 3) {
				newBid = 10000;
			}
			if (pos == 4) {
				newBid = 50000;
			}
			if (pos == 5) {
				newBid = 100000;
			}
		} 

		if (mt.mode == gameModes.emodes.worlchampBids) {
			if (pos == 0) {
				newBid = 50;
			}
			if (pos == 1) {
				newBid = 100;
			}
			if (pos == 2) {
				newBid = 200;
			}
			if (pos == 3) {
				newBid = 500;
			}
			if (pos == 4) {
				newBid = 750;
			}
			if (pos == 5) {
				newBid = 1000;
			}
		}
		return newBid;
	}

	/// <summary>
	/// Writes into shared mt state. Rows 3 and up raise maxGoals from 4 to 5, and a pos outside 0
	/// to 5 keeps the previous values but still refreshes the labels.
	/// </summary>
	public void SetBid (int pos){

		if (mt.mode == gameModes.emodes.blitzBids) {
			if (pos == 0) {
				mt.bid = 500;
				mt.maxGoals = 4;
			}
			if (pos == 1) {
				mt.bid = 1000;
				mt.maxGoals = 4;
			}
			if (pos == 2) {
				mt.bid = 5000;
				mt.maxGoals = 4;
			}
			if (pos == 3) {
				mt.bid = 10000;
				mt.maxGoals = 5;
			}
			if (pos == 4) {
				mt.bid = 50000;
				mt.maxGoals = 5;
			}
			if (pos == 5) {
				mt.bid = 100000;
				mt.maxGoals = 5;
			}
			coins.text = mt.bid.ToString("# ### ###").Trim ();
		}

		if (mt.mode == gameModes.emodes.worlchampBids) {
			if (pos == 0) {
				mt.bidScore = 50;
				mt.maxGoals = 4;
			}
			if (pos == 1) {
				mt.bidScore = 100;
				mt.maxGoals = 4;
			}
			if (pos == 2) {
				mt.bidScore = 200;
				mt.maxGoals = 4;
			}
			if (pos == 3) {
				mt.bidScore = 500;
				mt.maxGoals = 5;
			}
			if (pos == 4) {
				mt.bidScore = 750;
				mt.maxGoals = 5;
			}
			if (pos == 5) {
				mt.bidScore = 1000;
				mt.maxGoals = 5;
			}
			coins.text = mt.bidScore.ToString("# ### ###").Trim ();
		}

		goals.text = mt.maxGoals.ToString ();
	}

	/// <summary>
	/// Update only proceeds to the hand-off once this flag and closePlayer1 are both set.
	/// </summary>
	public void ClosePlayer2Bid(){
		closePlayer2 = true;
		message.SetTrigger ("on");
		player2BidText.text = "Готов";
	}

	/// <summary>
	/// The state macro is sent before the position macro. Setting bidClose also freezes the timer
	/// bar and blocks further clicks in Update.
	/// </summary>
	public void CloseBids(){
		bidClose = true;
		streaming.AddActionMacro ("bidState:close:");
		streaming.AddActionMacro ("bidPosition:" + posPlayer1.ToString () + ":");
		closePlayer1 = true;
		playButton.SetActive (false);
		addButton.SetActive (false);
		noBidsText.text = loc.get ("wait");
		noBidsText.gameObject.SetActive (true);
	}

	public bool isNobidsTetx = false;

	/// <summary>
	/// isNobidsTetx stops the auto-close, the countdowns and the hand-off, and blanks the timer
	/// text each frame.
	/// </summary>
	public void NoBids(){
		isNobidsTetx = true;
		addButton.SetActive (false);
		playButton.SetActive (false);
		noBidsText.text = loc.get ("connectionuserlostText");
		noBidsText.gameObject.SetActive (true);
	}


    public GameObject noHint1;
    public GameObject noHint2;

    /// <summary>
    /// Shows only noHint2; noHint1 is shown when player 1 clicks buttonNoHints.
    /// </summary>
    public void NoHints()
    {
        noHint2.SetActive(true);
    }

    private Vector3 oldPos1;
	private Vector3 newPos1;
	private float newTime1;
	private Vector3 oldPos2;
	private Vector3 newPos2;
	private float newTime2;
	public TextMesh timerText;
    public chatUserInfo userInfo;
    public TextMesh noBidsText;

	// Update is called once per frame
	void Update () {
		// Interpolation fraction: 0.1 s after a move it is 1 - 0.1/0.2 = 0.5, so the marker is
		// halfway. Lerp clamps values above 1, so the marker then stays on newPos.
		float pos1 = 1f - ((newTime1 - Time.time) / 0.2f);
		float pos2 = 1f - ((newTime2 - Time.time) / 0.2f);

		player1.transform.position = Vector3.Lerp (oldPos1, newPos1, pos1);
		player2.transform.position = Vector3.Lerp (oldPos2, newPos2, pos2);
		if (mt.mode == gameModes.emodes.blitzBids) {
			if (old_money != mt.money) {
				old_money = mt.money;

				moneyText.text = mt.money.ToString("# ### ###").Trim();
				if (mt.money == 0) {
					moneyText.text = "0";
				}
			}
		}

		if (mt.mode == gameModes.emodes.worlchampBids) {
			if (old_money != mt.score) {
				old_money = mt.score;
				
				moneyText.text = mt.score.ToString("# ### ###").Trim();
				if (mt.score == 0) {
					moneyText.text = "0";
				}
			}
		}

		// The fraction of the 30 seconds left, running from 1 down to 0. Outside that range the
		// timer shows "0".
		float endTime = (timeToPlay - Time.time) / 30f;
		if (endTime >= 0 && endTime <= 1 && !bidClose) {
			timer.transform.localScale = new Vector3 (endTime, timer.transform.localScale.y);
		}

		if (endTime >= 0 && endTime <= 1) {
			timerText.text = Mathf.Abs (Mathf.CeilToInt (timeToPlay - Time.time)).ToString ();
		} else {
			timerText.text = "0";
		}

		if (Time.time > timeToPlay && !bidClose&&!isNobidsTetx) {
			CloseBids ();
		}



		// Re-applies both current rows, snapping the markers and re-running SetBid, then schedules
		// the hand-off 5 seconds later.
		if (closePlayer1 == true && closePlayer2 == true && bidCloseAll == false) {
			bidCloseAll = true;
			SetBidPlayer (1, posPlayer1);
			SetBidPlayer (2, posPlayer2);
			timeToClose = Time.time + 5;
	
		}

		// This runs after the earlier timer update, so its 5-second countdown overwrites it in the
		// same frame.
		if (closePlayer1 == true && closePlayer2 == true && bidCloseAll == true&&!isNobidsTetx) {
			timerText.text = Mathf.Abs (Mathf.CeilToInt (timeToClose - Time.time)).ToString ();
		}

		if (isNobidsTetx) {
			timerText.text = string.Empty;
		
		}


		// timeToClose is only meaningful once bidCloseAll is set, which this condition requires.
		if (Time.time > timeToClose && bidCloseAll == true&&!isNobidsTetx) {

			// Switching mt.mode to blitz here keeps the worlchampBids branch below from also
			// running in this frame.
			if (mt.mode == gameModes.emodes.blitzBids) {
				mt.mscript.startgame = true;
				mt.mscript.maxgoal = mt.maxGoals;
				mt.mscript.info.text = mt.mscript.maxgoal.ToString ();
				mt.mode = gameModes.emodes.blitz;
				mt.fmode = gameModes.emodes.blitz;
				mt.player = mt.revPlayer;
				mt.mscript.setAnimUserState (mt.player);

				// Only the blitz branch deducts money. If mt.noFind is set, the mode then becomes
				// friend instead of blitz.
				mt.RemoveMoney (mt.bid);
				mt.mscript.moneyScoreText.text = mt.bid.ToString ("# ### ###").Trim ();
				if (mt.noFind) {
					mt.mode = gameModes.emodes.friend;
					mt.fmode = gameModes.emodes.friend;
					mt.noFind = false;
				}
				this.gameObject.SetActive (false);
			}

			if (mt.mode == gameModes.emodes.worlchampBids) {
				mt.mscript.startgame = true;
				mt.mscript.maxgoal = mt.maxGoals;
				mt.mscript.info.text = mt.mscript.maxgoal.ToString ();
				mt.mode = gameModes.emodes.worlchamp;
				mt.fmode = gameModes.emodes.worlchamp;
				mt.player = mt.revPlayer;
				mt.mscript.setAnimUserState (mt.player);

				// The champ branch passes the score stake to fox.SetScoreChamp instead of
				// deducting money.
				fox.SetScoreChamp (mt.bidScore, false,true);
				mt.mscript.moneyScoreText.text = mt.bidScore.ToString ("# ### ###").Trim ();
				mt.mscript.moneyScoreRenderer.sprite = mt.mscript.moneyScoreSprite;
				this.gameObject.SetActive (false);
			}

		}

		// Clicks count only while player 1 is open and mt.cliclLock is false. RaycastAll returns
		// every collider under the pointer, so each hit object is checked.
		if (!bidClose && Input.GetMouseButtonDown (0) && !mt.cliclLock) {
			RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			foreach (var hit in hits) {
				if (hit.collider != null) {

					if (hit.collider.gameObject == addButton) {
						
						if (mt.mode == gameModes.emodes.blitzBids) {

							// Raises one row only if the next row has a nonzero bid and the
							// balance covers it. For example, on row 2 in blitz with 8000 money,
							// GetBid(3) = 10000 fails, so the error animations play.
							if (GetBid (posPlayer1 + 1) > 0 && mt.money >= GetBid (posPlayer1 + 1)) {
								SetBidPlayer (1, posPlayer1 + 1);
								// This is sent after SetBidPlayer, so the macro carries the new
								// row index.
								streaming.AddActionMacro ("bidPosition:" + posPlayer1.ToString () + ":");
								addButton.GetComponent<Animator> ().SetTrigger ("push");
							} else {
								addButton.GetComponent<Animator> ().SetTrigger ("error");
								moneyText.GetComponent<Animator> ().SetTrigger ("error");
							}
						}
						if (mt.mode == gameModes.emodes.worlchampBids) {
							
							if (GetBid (posPlayer1 + 1) > 0 && mt.score >= GetBid (posPlayer1 + 1)) {
								SetBidPlayer (1, posPlayer1 + 1);
								streaming.AddActionMacro ("bidPosition:" + posPlayer1.ToString () + ":");
								addButton.GetComponent<Animator> ().SetTrigger ("push");
							} else {
								addButton.GetComponent<Animator> ().SetTrigger ("error");
								moneyText.GetComponent<Animator> ().SetTrigger ("error");
							}
						}
					}

				    // This check does not depend on the mode. It flags mt.NoHints and sends the
				    // choice through streaming.
				    if (hit.collider.gameObject == buttonNoHints)
                    {
                          mt.NoHints = true;
                          noHint1.SetActive(true);
                            streaming.AddActionMacro("bidNoHints:true:");
                        
                    }

					if (hit.collider.gameObject == playButton) {
						CloseBids ();
					}
					// Clicking either avatar fills userInfo with that player's name and login and
					// plays its chat animation.
					if (hit.collider.gameObject == player2) {
						userInfo.NameUser.text = mt.user2.name;
						userInfo.login = mt.user2.login;
						userInfo.SetUserInfo ();
						userInfo.GetComponent<Animator> ().SetTrigger ("chat");
					}
					if (hit.collider.gameObject == player1) {
						userInfo.NameUser.text = mt.user1.name;
						userInfo.login = mt.user1.login;
						userInfo.SetUserInfo ();
						userInfo.GetComponent<Animator> ().SetTrigger ("chat");

					}
				}
			}
		}
	}
}
