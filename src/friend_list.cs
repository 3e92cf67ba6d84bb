/*
 * Builds friend cards from ids, names and photos saved in PlayerPrefs, parents them under the
 * scroll view and then requests online status. GetOnline subscribes SetOnline to mt.fox's event
 * before calling fox.GetUsersOnline; SetOnline unsubscribes itself, marks each card whose id
 * matches a fox.UserList entry's name, and refreshes the scroll. OnDestroy drops the subscription
 * in case the reply has not arrived.
 */
using UnityEngine;
using System.Linq;
using com.playGenesis.VkUnityPlugin;
using System.Collections.Generic;

public class friend_list : MonoBehaviour
{
	public scroll sc;
	public GameObject fcard;
	public Animator reff;

	void Awake ()
	{ 
	
	}

	void Start ()
	{
		sc.sordByFriend = true;
		if (mt.online) {
			
		}
		List<string> friends = PlayerPrefs.GetString ("friendsList").Split (new char[] { ',' }).OfType<string> ().ToList ();
		// A stored list of two characters or fewer counts as empty, so no cards are made and no
		// online request is sent.
		if (PlayerPrefs.GetString ("friendsList").Length > 2) {
			reff.SetTrigger ("on");
			string[] ar = new string[friends.Count];
			int num = 0;
			foreach (string st in friends) {
				friend_card fr = Instantiate (fcard, Vector3.zero, new Quaternion ()).GetComponent<friend_card> ();
				fr.id = st;
				fr.NamePlayer.text = PlayerPrefs.GetString ("friendname-" + fr.id);
				string golPhoto = PlayerPrefs.GetString ("friendphoto-" + fr.id);
				// Cards without a stored photo keep their default icon.
				if (golPhoto != "noData") {
					Texture2D marker = new Texture2D (1, 1);
					marker.LoadImage (fox.ConvertStringToByteData(golPhoto));
					fr.UserIco.sprite = fr.CreateSpriteFromTexture (marker);
				}
				fr.fid = st;
				fr.isLocal = true;
				fr.sc = sc;
				ar [num] = fr.id;
				num++;
				fr.transform.parent = sc.transform;
			}
			GetOnline (ar);
		}

		sc.enabled = true;
		sc.OnEnable ();
	}

	void GetOnline (string[] users)
	{ 
		mt.fox.OnGetUsersOnline += SetOnline;
		fox.GetUsersOnline (users);
	}

	void SetOnline ()
	{
		reff.SetTrigger ("off");
		mt.fox.OnGetUsersOnline -= SetOnline;
		foreach (Transform U in sc.gameObject.transform) {

			friend_card U_fc = U.GetComponent<friend_card> ();
			foreach (fox.Users user in fox.UserList) {
				// Cards match users by name, and fid is then replaced with the server id.
				if (U_fc.id == user.Name) {
					U_fc.fid = user.id.ToString ();
					if (user.online == true) {
						U_fc.setOnline ();
					} else {
						U_fc.SetOffline ();
					}
				}
			}
		}
		sc.OnEnable ();
	}

	void OnDestroy ()
	{
		if (mt.fox != null) {
			mt.fox.OnGetUsersOnline -= SetOnline;
		}
	}

	void Update ()
	{

	}

}
