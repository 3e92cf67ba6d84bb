/*
 * Shows the championship results at the end of a championship. On start it subscribes to
 * OnGetLidersChampOfEnd on mt.fox and requests the data. The handler runs once, fills the player's
 * own entry and the ranked entries, computes the prize and plays the "on" animation. If the
 * championship has not ended, it skips straight to NextMenu. Clicking button also calls NextMenu,
 * which opens BonusMenu when a prize was set and StartMenu otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class champEnd : MonoBehaviour {

	public List<champLider> users;
	public champLider me;
	public Animator anim;
	public GameObject button;
	public GameObject StartMenu;
	public GameObject BonusMenu;
	public champBonus cbonus;
	public bool isBonus;

	// Use this for initialization
	void Start () {
		if(mt.fox != null){
			mt.fox.OnGetLidersChampOfEnd += OnGetLidersChampOfEnd;
			fox.getLidersChampOfEnd();
		}
	}

	/// <summary>
	/// Removing the handler again is harmless if it already removed itself on reply.
	/// </summary>
	void OnDestroy(){
		if(mt.fox != null){
			mt.fox.OnGetLidersChampOfEnd -= OnGetLidersChampOfEnd;
		}
	}

	void OnGetLidersChampOfEnd(SFSObject prm){
		mt.fox.OnGetLidersChampOfEnd -= OnGetLidersChampOfEnd;
		// When "endchamp" is false, nothing is displayed and the next menu opens at once.
		if(prm.GetBool("endchamp")){
			ISFSObject myP = prm.GetSFSObject("me");
			me.login = myP.GetUtfString("login");
			me.score.text = myP.GetInt("score").ToString();
			me.num.text = myP.GetInt("position").ToString();
			me.NamePlayer.text = myP.GetUtfString("name").Replace(" ","\n");
			me.LoadPhoto();

			int myP2 = myP.GetInt("position");
			int jackpot = prm.GetInt("jackpot");
			int score = myP.GetInt("score");
			int id = prm.GetInt("id");

			SetBonus(myP2,jackpot,score,id);

			// If the player's own login is among the ranked users, the separate "me" entry is
			// hidden.
			foreach(SFSObject u in prm.GetSFSArray("users")){
				if(myP.GetUtfString("login") == u.GetUtfString("login")){
					me.gameObject.SetActive(false);
				}

				// Positions are 1-based, so position 1 fills users[0]. Positions outside the list
				// are ignored.
				int id1 = u.GetInt("position") - 1;
				if(id1 >= 0 && id1 < users.Count){
					users[id1].login = u.GetUtfString("login");
					users[id1].score.text = u.GetInt("score").ToString();
					users[id1].num.text = u.GetInt("position").ToString();
					users[id1].NamePlayer.text = u.GetUtfString("name").Replace(" ","\n");
					users[id1].LoadPhoto();
				}
			}

			anim.SetTrigger("on");
		}else{
			NextMenu();
		}
	
	}

	void NextMenu(){
		if(!isBonus){
			StartMenu.SetActive(true);
		}else{
			BonusMenu.SetActive(true);
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Prize table by position and id. Positions 1 to 3 get coins plus a car index, positions 4 to
	/// 100 get pearls, and any other position leaves anyPrize false and carBonus -1. For example,
	/// pos 2 with id 2 gives 500000 and car 4. An id other than 1 or 2 still marks a prize, with
	/// zero amounts.
	/// </summary>
	void SetBonus(int pos,int jackpot,int score,int id){
		int miniBonus = 0;
		int pearlBonus = 0;
		int carBonus = -1;
		bool anyPrize = false;

		if(pos == 1){
			if(id == 1){
				miniBonus = 250000;
				carBonus = 0;
			}
			if(id == 2){
				miniBonus = 1500000;
				carBonus = 3;
			}
			anyPrize = true;
			// isBonus is only ever set true here and decides which menu NextMenu opens.
			isBonus = true;
		}
		
		if(pos == 2){
			if(id == 1){
				miniBonus = 150000;
				carBonus = 1;
			}
			if(id == 2){
				miniBonus = 500000;
				carBonus = 4;
			}
			anyPrize = true;
			isBonus = true;
		}
		
		if(pos == 3){
			if(id == 1){
				miniBonus = 50000;
				carBonus = 2;
			}
			if(id == 2){
				miniBonus = 250000;
				carBonus = 5;
			}
			anyPrize = true;
			isBonus = true;
		}
		
		if(pos > 3 && pos <= 10){
			if(id == 1){
				pearlBonus = 3;
			}
			if(id == 2){
				pearlBonus = 10;
			}
			anyPrize = true;
			isBonus = true;
		}
		
		if(pos > 10 && pos <= 50){
			if(id == 1){
				pearlBonus = 1;
			}
			if(id == 2){
				pearlBonus = 5;
			}
			anyPrize = true;
			isBonus = true;
		}
		
		if(pos > 50 && pos <= 100){
			if(id == 1){
				pearlBonus = 1;
			}
			if(id == 2){
				pearlBonus = 1;
			}
			anyPrize = true;
			isBonus = true;
		}

		cbonus.SetPrize(pos,miniBonus,pearlBonus,carBonus,anyPrize,true);
	
		// Only the top three submit a score, and only when PlayerPrefs "googlePlay" is 1. The id
		// picks the leaderboard.
		if(pos == 1 || pos == 2 || pos == 3){
			if(PlayerPrefs.GetInt("googlePlay") == 1){
				if(id == 1){
					SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(("LEADERBOARD_ID_1"), score);
				}
				if(id == 2){
					SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(("LEADERBOARD_ID_2"), score);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButtonDown (0)){ 
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);        
			// The ray goes forward from the click's world point, and only a hit on button advances
			// the menu.
			RaycastHit2D hit = Physics2D.Raycast(wp, Vector3.forward);
			if(hit.collider != null){
				if(hit.collider.gameObject == button){	
					NextMenu();
				}
			}
		}
	}
}
