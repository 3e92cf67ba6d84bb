/*
 * Builds a scrollable list of Facebook friend cards, shows each friend as online or offline, and
 * grants a coin bonus when a friend the player invited appears in the friends list. On start it
 * stays alive only when `mt.provider` is "fb". It subscribes to the friends-data callback,
 * requests friends info and starts the refresh animation. That callback creates the cards, pays
 * for matched invites and asks `fox` for online status, whose callback updates the cards. Tapping
 * the invite button sends an app request, whose callback stores new recipients in the
 * comma-separated "ivite_friends" pref that the friends callback later consumes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SA.Common.Pattern;
using Facebook.MiniJSON;

public class fbfriends : MonoBehaviour {

	public scroll sc;//список карточек друзей
	public GameObject fcard;//префаб карточек друзей
	public GameObject but;//кнопка позвать друзей
	public Animator reff;//рефреш

	void Start () {

		if (mt.provider == "fb") {
			transform.parent = sc.transform;

			SPFacebook.OnFriendsDataRequestCompleteAction += OnFriendsDataLoaded;
			SPFacebook.Instance.LoadFrientdsInfo (100);
			reff.SetTrigger ("on");

		} else {
			Destroy(this.gameObject);
		}
	
	}
	
	void OnFriendsDataLoaded (FB_Result res) {
		// Unsubscribing first makes this handler run once per request.
		SPFacebook.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded;
		if (res.IsSucceeded) {
			// The stored list ends with a comma, so empty parts are dropped: "fb_id1,fb_id2,"
			// splits into three parts and keeps two.
			string[] ivite_f_list = PlayerPrefs.GetString("ivite_friends").Split(',');
			List<string> arrayFriends = new List<string>();
			foreach(string l in ivite_f_list){
				if(l != string.Empty){
					arrayFriends.Add(l);
				}
			}

			// The scroll stays disabled while cards are created and parented, and is re-enabled
			// once all exist.
			sc.enabled = false;
			// Sized to the friends count; `index` fills one slot per card in order.
			string[] users = new string[SPFacebook.Instance.friendsList.Count];
			int index = 0;
			foreach(var user in SPFacebook.Instance.friendsList){
				GameObject c = Instantiate(fcard, Vector3.zero, new Quaternion()) as GameObject;
				friend_card sc_card = c.GetComponent<friend_card>();
				sc_card.id = "fb_id"+user.Id;
				sc_card.NamePlayer.text = user.Name.Replace(" ","\n");
				sc_card.fid = user.Id;
				sc_card.urlToPhoto = user.GetProfileUrl(FB_ProfileImageSize.large);
				c.transform.parent = sc.transform;
				users[index] = sc_card.id;

				index = index +1;

				// A matched entry is blanked rather than removed, so loop indices stay valid and
				// that entry cannot pay a second time.
				for(int i=0;i<arrayFriends.Count;i++){
					if(arrayFriends[i] == sc_card.id){
						GameObject w = Instantiate(Resources.Load("ok"), Vector3.zero, new Quaternion()) as GameObject;
						win w_win = w.GetComponent<win>();
						w_win.SetWin("Бонус", "За приглашение\nвы получаете бонус\n<color=red>500 монет</color>");
						mt.AddMoney(500);
						arrayFriends[i] = string.Empty;
					}

				}
			}
			sc.enabled = true;
			GetOnline(users);

            // Only unmatched invites are written back, so paid ones leave the pref.
            string s_arrayFriends = string.Empty;
            foreach (string a in arrayFriends) {
                if (a != string.Empty)
                {
                    s_arrayFriends = s_arrayFriends + a + ",";
                }
			}
			PlayerPrefs.SetString ("ivite_friends", s_arrayFriends);
		} else {
			Debug.Log("Opps, friends data load failed, something was wrong");
		}

	}

	void GetOnline(string[] users){
		// `SetOnline` removes this subscription itself when the result arrives.
		mt.fox.OnGetUsersOnline += SetOnline;
		fox.GetUsersOnline (users);
	}
	/// <summary>
	/// Removes both handlers so callbacks cannot reach a destroyed object; `mt.fox` may be null
	/// here.
	/// </summary>
	void OnDestroy () {
		SPFacebook.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded;
        sc.OnEnable();
		if (mt.fox != null) {
			mt.fox.OnGetUsersOnline -= SetOnline;
		}

	}
	void SetOnline(){

		reff.SetTrigger ("off");
		mt.fox.OnGetUsersOnline -= SetOnline;
		// Children without a `friend_card` are skipped; a card matches a `fox` user whose Name
		// equals its "fb_id"-prefixed id, and its `fid` is then replaced by that user's id.
		foreach (Transform t in sc.gameObject.transform) {
			friend_card s = t.GetComponent<friend_card> ();

			foreach(fox.Users us in fox.UserList){
				if(s != null && s.id == us.Name){
					s.fid = us.id.ToString();
					if(us.online){
						s.setOnline();
					}else {
						s.SetOffline();
					}
					
				}
			}

		}
        sc.OnEnable();
		
	}

	void OpenInvite(){
		string title = "Play with friends";
		string message = "Play with me";

		SPFacebook.Instance.SendInvite(title, message,string.Empty, null);

		// Subscribed after `SendInvite` is called; the handler unsubscribes at its end.
		SPFacebook.OnAppRequestCompleteAction += OnAppRequestCompleteAction;


	}

	void OnAppRequestCompleteAction (FB_AppRequestResult result) {
		string[] ivite_f_list = PlayerPrefs.GetString("ivite_friends").Split(',');
		List<string> arrayFriends = new List<string>();
		foreach(string l in ivite_f_list){
			if(l != string.Empty){
				arrayFriends.Add(l);
			}
		}
		if(result.IsSucceeded){

			// Recipients already in the friends list are ignored; the others are stored with the
			// "fb_id" prefix unless already present.
			foreach(string id in result.Recipients){
				bool a = true;

				foreach(var user in SPFacebook.Instance.friendsList){
					if(user.Id == id){
						a = false;
					}
				}

				if(a){
					bool b = true;
					foreach(string nUser in arrayFriends){
						if("fb_id"+id == nUser){
							b = false;
						}
					}
					if(b){
						arrayFriends.Add("fb_id"+id);
					}

				}

			}
			// Every entry gets a trailing comma, matching the format the readers split on.
			string s_arrayFriends = string.Empty;
			foreach (string a in arrayFriends) {
				s_arrayFriends = s_arrayFriends+a+",";
			}
			PlayerPrefs.SetString ("ivite_friends", s_arrayFriends);

		} else {
			Debug.Log("App request has failed");
		}
		SPFacebook.OnAppRequestCompleteAction -= OnAppRequestCompleteAction;
	}

	/// <summary>
	/// Reads raw JSON whose "data" list holds id, name and picture per friend; here card ids carry
	/// no "fb_id" prefix.
	/// </summary>
	void friendsInstelled(FB_Result res){
		if (res.IsSucceeded) {
			var dict = Json.Deserialize(res.RawData) as Dictionary<string, object>;
			var friendsList = (List<object>)dict["data"];
			sc.enabled = false;
			foreach (object item in friendsList) {
				
				Dictionary<string, object> profileInfo = (Dictionary<string, object>) item;
				

			   GameObject c = Instantiate(fcard, Vector3.zero, new Quaternion()) as GameObject;
				friend_card sc_card = c.GetComponent<friend_card>();
				
				sc_card.id = profileInfo["id"].ToString();
				sc_card.NamePlayer.text = profileInfo["name"].ToString().Replace(" ","\n");
				sc_card.fid = sc_card.id;
				var pictureObj = profileInfo["picture"] as Dictionary<string, object>;
				// Each value in the picture object overwrites the URL, so the last one wins.
				foreach (var kv in pictureObj) {
					
					var value = kv.Value as Dictionary<string, object>;
					sc_card.urlToPhoto = value["url"].ToString();
					
				}
				c.transform.parent = sc.transform;

			}
			sc.enabled = true;
		} else {
			print("Error: " + res.Error);
		}
	}

	void Update () {
		
		// A left click casts a 2D ray at the pointer's world position; only a hit on the invite
		// button reacts.
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),
			                                     Vector3.forward);
			if(ray.collider != null){
				if(ray.collider.gameObject == but){
					OpenInvite();
				}
			}
		}
	}
}
