/*
 * Fills the profile statistics screen from static mt values once on Start. In Update it handles
 * taps on the leaderboard and login buttons while clicks are not locked, and keeps the login
 * button's color and label matched to mt.online.
 */
using System;
using UnityEngine;

public class stat : MonoBehaviour
{
	public SpriteRenderer userIco;
	public TextMesh namePlayer;
	public TextMesh level;
	public TextMesh win;
	public TextMesh fwin;
	public TextMesh winpr;
	public TextMesh fwinpr;
	public TextMesh goals;
	public TextMesh totalgames;
	public TextMesh countchamp2;
	public TextMesh countchamp3;
	public TextMesh countchamp4;
	public TextMesh winchamp2;
	public TextMesh winchamp3;
	public TextMesh winchamp4;
	public TextMesh countchamp1Day;
	public TextMesh countchamp7Day;
	public TextMesh scoreMiniGame;

	public GameObject exp_p;
	public TextMesh exp_t;

	public string leaderBoardID;

	public GameObject btnLeader;

	public TextMesh like;

	public GameObject login;
	public Color32 c_online;
	public Color32 c_offline;
	public TextMesh tlogin;
	
	void Start (){
		if(mt.user1.ico!=null){
			userIco.sprite=mt.user1.ico;
		}

		namePlayer.text=mt.user1.name;
		level.text=mt.user1.level.ToString();
		// The guard prevents division by zero; integer division truncates, e.g. 7 wins of 20 games
		// gives 35%. With no wins the percentage text is left unchanged.
		if(mt.user1.wins>0 && mt.user1.countgames>0){
			win.text=mt.user1.wins.ToString();
			winpr.text=(mt.user1.wins*100/mt.user1.countgames)+"%";
		}
		else{
			win.text=mt.user1.wins.ToString();
		}
		if(mt.user1.fwins>0 && mt.user1.countgames>0){
			fwin.text=mt.user1.fwins.ToString();
			fwinpr.text=(mt.user1.fwins*100/mt.user1.countgames)+"%";
		}
		else{
			fwin.text=mt.user1.fwins.ToString();
		}
		goals.text=mt.user1.goals.ToString();
		totalgames.text=mt.user1.countgames.ToString();
		countchamp2.text=mt.countchamp2.ToString();
		countchamp3.text=mt.countchamp3.ToString();
		countchamp4.text=mt.countchamp4.ToString();
		if(mt.winchamp2>0 && mt.countchamp2>0){
			// Rich text appends the championship win rate in smaller grey type after the count.
			countchamp2.text=mt.countchamp2.ToString()+" <color=#777777><size=25>("+(mt.winchamp2*100/mt.countchamp2)+"%)</size></color>";
		}
		if(mt.winchamp3>0 && mt.countchamp3>0){
			countchamp3.text=mt.countchamp3.ToString()+" <color=#777777><size=25>("+(mt.winchamp3*100/mt.countchamp3)+"%)</size></color>";
		}
		if(mt.winchamp4>0 && mt.countchamp4>0){
			countchamp4.text=mt.countchamp4.ToString()+" <color=#777777><size=25>("+(mt.winchamp4*100/mt.countchamp4)+"%)</size></color>";
		}

		scoreMiniGame.text = Prefs.GetInt("miniGameScore").ToString();

		countchamp1Day.text = mt.countchamp1day.ToString();
		countchamp7Day.text = mt.countchamp7day.ToString();


		int exp = mt.current_exp;
		int next_exp= mt.Get_next_exp();

		like.text = mt.like.ToString("# ## ##0").Trim();

		exp_t.text = "" + exp + " / " + next_exp;
		// The bar scales horizontally by progress to the next level; e.g. 150 of 600 gives 0.25.
		float p = (float)exp / (float)next_exp;
		exp_p.transform.localScale = new Vector3 (p, 1, 1);

		//скрыть кнопку если есть связь с сетями
		if(mt.isFacebook){
			login.SetActive (false);
			tlogin.gameObject.SetActive (false);
		}
	}
	
	void Update(){

		if (Input.GetMouseButtonDown (0) && !mt.cliclLock) {
			// A single raycast, so only one collider under the pointer is handled.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			
			if (hit.collider != null) {
				if (hit.collider.gameObject == btnLeader) {
					btnLeader.GetComponent<Animator> ().SetTrigger ("push");

					SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
				}

				//вход в другой аккаунт
				if (hit.collider.gameObject == login) {

					// Switching account wipes both preference stores, then sets ChangeUser
					// afterwards so it survives the wipe, and restarts from the logo scene.
					mt.online = false;
					fox.isLogin=false;

					PlayerPrefs.SetString ("autologin", string.Empty);
					PlayerPrefs.DeleteAll ();
					Prefs.DeleteAll ();
					PlayerPrefs.SetInt ("ChangeUser", 1);

					Application.LoadLevel ("logo");
				}

			}
		}

		// Each branch runs only while the label differs from the compared text, updating color and
		// label for the online state.
		if(mt.online && tlogin.text!=loc.get("online")){
			login.GetComponent<SpriteRenderer>().color=c_online;
			tlogin.text = loc.get("Change_User");
		}
		else if(!mt.online && tlogin.text!=loc.get("login")){
			login.GetComponent<SpriteRenderer>().color=c_offline;
			tlogin.text = loc.get("login");
		}
	}
}
