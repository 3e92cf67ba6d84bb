/*
 * Runs a three-round mini championship screen, with one card per round: card14, card12 and card11
 * for rounds 0, 1 and 2. game starts at -1. Pressing the play button charges the bid after a short
 * delay, then NextGame advances the round, highlights that round's card and starts matchmaking.
 * Winer records each round's result and either moves on to the next round or, after the final
 * round, pays five times the bid plus bonus experience. Loser only sets a flag that Score reads;
 * ResetState clears both flags.
 */
using UnityEngine;

public class match : MonoBehaviour
{
	public card_champ card14;
	public card_champ card12;
	public card_champ card11;


	public int game;

	public bool isWiner;
	public bool isLoser;

	public GameObject cubok;
	public SpriteRenderer focus1;
	public SpriteRenderer focus2;
	public SpriteRenderer focus3;

	public Color32 current;
	public Color32 lost;

	public GameObject playBtn;

	public TextMesh[] moneyBid;
	public TextMesh[] moneyWin;
	public TextMesh[] expWin;

	public Animator refresh14;
	public Animator refresh12;
	public Animator refresh11;

	public GameObject infoPanel;

	
	// Use this for initialization
	void Start ()
	{
		// -1 means no round has started; the first NextGame moves it to round 0.
		game = -1;

		foreach (TextMesh t in moneyBid)
		{
			// The spaces in the format are literal, so short numbers get leading spaces, which
			// Trim removes. For example, 1500 shows as "1 500" and 50 as "50".
			t.text = mt.bid.ToString ("# ### ##0").Trim ();

		}

		foreach (TextMesh t in moneyWin)
		{
			// The final prize paid in Winer is five times the bid.
			t.text = (mt.bid * 5).ToString ("# ### ##0").Trim ();

		}

		foreach (TextMesh t in expWin)
		{
			t.text = mt.bidXP.ToString ("+# ### ##0").Trim ();

		}

		card14.score.text = loc.get (statics.STR.id_minichamp_start);
		card12.score.text = loc.get (statics.STR.id_minichamp_semi);
		card11.score.text = loc.get (statics.STR.id_minichamp_final);
	}

	public void NextGame ()
	{
		// Each call moves one round forward; values above 2 match no case, but matchmaking still
		// starts.
		game++;
		switch (game)
		{
			case 0:

				if (mt.user1.ico != null)
				{
					card14.user1.sprite = mt.user1.ico;
				} else
				{
					card14.user1.sprite = mt.mscript.defSp;
				}
				card14.user1.color = new Color32 (255, 255, 255, 255);
				refresh14.SetTrigger ("on");

				focus1.gameObject.SetActive (true);
				// The current round's focus gets the current color, and earlier rounds get the
				// lost color with their "off" animation.
				focus1.color = current;
				card14.score.color = new Color (card14.score.color.r, card14.score.color.g, card14.score.color.b, 1f);

				focus2.gameObject.SetActive (false);
				focus2.color = lost;

				focus3.gameObject.SetActive (false);
				focus3.color = lost;

				break;	
			case 1:

				if (mt.user1.ico != null)
				{
					card12.user1.sprite = mt.user1.ico;
				} else
				{
					card12.user1.sprite = mt.mscript.defSp;
				}
				card12.user1.color = new Color32 (255, 255, 255, 255);
				refresh12.SetTrigger ("on");

				focus1.gameObject.SetActive (true);
				focus1.GetComponent<Animator> ().SetTrigger ("off");
				focus1.color = lost;


				focus2.gameObject.SetActive (true);
				focus2.color = current;
				card12.score.color = new Color (card12.score.color.r, card12.score.color.g, card12.score.color.b, 1f);

				focus3.gameObject.SetActive (false);
				focus3.color = lost;

				break;	
			case 2:

				if (mt.user1.ico != null)
				{
					card11.user1.sprite = mt.user1.ico;
				} else
				{
					card11.user1.sprite = mt.mscript.defSp;
				}
				card11.user1.color = new Color32 (255, 255, 255, 255);
				refresh11.SetTrigger ("on");

				focus1.gameObject.SetActive (true);
				focus1.GetComponent<Animator> ().SetTrigger ("off");
				focus1.color = lost;


				focus2.gameObject.SetActive (true);
				focus2.GetComponent<Animator>().SetTrigger("off");
				focus2.color = lost;



				focus3.gameObject.SetActive (true);
				focus3.color = current;
				card11.score.color = new Color (card11.score.color.r, card11.score.color.g, card11.score.color.b, 1f);
				break;	
			default:
				break;


		
		}


		// Matchmaking is requested after the card is set up for the new round.
		streaming.FindMatch ();
	}

	public void Winer ()
	{
		isWiner = true;
		// Score must run before the score fields are zeroed, so the card shows the finished
		// round's result.
		Score ();

		mt.scoreP1 = 0;
		mt.scoreP2 = 0;

		if (game == 2)
		{	
			mt.mode = gameModes.emodes.none;
			mt.fmode = gameModes.emodes.none;
			cubok.SetActive (true);

			// For a bid of 100, the winner receives 500 plus the bid's experience.
			mt.AddMoney (mt.bid * 5);
			mt.AddExp (mt.bidXP);

			if(mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp2)
				mt.AddWinChamp2 ();

			if(mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp3)
				mt.AddWinChamp3 ();

			if(mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp4)
				mt.AddWinChamp4 ();
		}

		// After a win in round 0 or 1 the next round starts right away; isWiner stays true until
		// ResetState.
		if (game < 2)
			NextGame ();
		

	}

	public void Loser ()
	{
		isLoser = true;
	}

	public void ResetState ()
	{
		isWiner = false;
		isLoser = false;
	}

	/// <summary>
	/// If both flags are set, both win markers are shown on the current round's card.
	/// </summary>
	public void Score ()
	{
		switch (game)
		{
			case 0:
				card14.score.text = mt.scoreP1 + ":" + mt.scoreP2;
				if (isWiner)
				{
					card14.win1.SetActive (true);
				}
				if (isLoser)
				{
					card14.win2.SetActive (true);
				}
				break;	
			case 1:
				card12.score.text = mt.scoreP1 + ":" + mt.scoreP2;
				if (isWiner)
				{
					card12.win1.SetActive (true);
				}
				if (isLoser)
				{
					card12.win2.SetActive (true);
				}
				break;	
			case 2:
				card11.score.text = mt.scoreP1 + ":" + mt.scoreP2;
				if (isWiner)
				{
					card11.win1.SetActive (true);
				}
				if (isLoser)
				{
					card11.win2.SetActive (true);
				}
				break;	
			default:
				break;
		}
	}
	public void SetConnState (string state)
	{
		switch (game)
		{
			case 0:
				card14.score.text = state;
				break;
			case 1:
				card12.score.text = state;
				break;	
			case 2:
				card11.score.text = state;
				break;	
			default:
				break;
		}
	}

	public void SetConneсеt ()
	{
		switch (game)
		{
			case 1:
				break;	
			case 2:
				break;	
			default:
				break;
		}
	}

	/// <summary>
	/// Fills in both players' icons, using the default sprite when an icon is null. The card's
	/// animation is then triggered "off".
	/// </summary>
	public void SetUser ()
	{
		switch (game)
		{
			case 0:
				if (mt.user1.ico != null)
				{
					card14.user1.sprite = mt.user1.ico;
				} else
				{
					card14.user1.sprite = mt.mscript.defSp;
				}

				if (mt.user2.ico != null)
				{
					card14.user2.sprite = mt.user2.ico;
				} else
				{
					card14.user2.sprite = mt.mscript.defSp;
				}
				card14.user2.color = new Color32 (255, 255, 255, 255);
				refresh14.SetTrigger ("off");
				break;
			case 1:
				if (mt.user1.ico != null)
				{
					card12.user1.sprite = mt.user1.ico;
				} else
				{
					card12.user1.sprite = mt.mscript.defSp;
				}

				if (mt.user2.ico != null)
				{
					card12.user2.sprite = mt.user2.ico;
				} else
				{
					card12.user2.sprite = mt.mscript.defSp;
				}
				card12.user2.color = new Color32 (255, 255, 255, 255);
				refresh12.SetTrigger ("off");
				break;	

			case 2:
				if (mt.user1.ico != null)
				{
					
					card11.user1.sprite = mt.user1.ico;
				
				} else
				{
					card11.user1.sprite = mt.mscript.defSp;
				}

				if (mt.user2.ico != null)
				{
					card11.user2.sprite = mt.user2.ico;
				} else
				{
					card11.user2.sprite = mt.mscript.defSp;
				}
				card11.user2.color = new Color32 (255, 255, 255, 255);
				refresh11.SetTrigger ("off");
				break;	
			default:
				break;
		}

		// Called by name, so renaming off stops the screen from hiding itself three seconds later.
		Invoke ("off", 3f);
	}

	void off ()
	{
		gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{

		if (Input.GetMouseButtonDown (0))
		{
			RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			foreach (RaycastHit2D hit in hits)
			{
				
				// The IsInvoking check stops repeated clicks within the 0.2 s delay from charging
				// the bid twice.
				if (hit.collider != null && hit.collider.gameObject == playBtn && !IsInvoking ("pushBtnPlay"))
				{	
					
					if (mt.money >= mt.bid)
					{
						playBtn.GetComponent<Animator> ().SetTrigger ("push");
						Invoke ("pushBtnPlay", 0.2f);
					} else
					{
						playBtn.GetComponent<Animator> ().SetTrigger ("error");	
					}
				}


			}
		}


	}

	void pushBtnPlay ()
	{
		// The bid is taken once when the player enters the championship, not per round.
		mt.RemoveMoney (mt.bid);
		infoPanel.SetActive (false);

		if(mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp2)
			mt.AddCountChamp2 ();

		if(mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp3)
			mt.AddCountChamp3 ();

		if(mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp4)
			mt.AddCountChamp4 ();

		NextGame ();
	}
}
