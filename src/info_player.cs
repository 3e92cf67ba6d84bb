/*
 * Shows a profile card for either player and lets the local user save the opponent as a friend.
 * Tapping a player object while no card is open plays that player's animation, and Set fills the
 * card from mt.user1 or mt.user2; the close button hides it. Friends are kept in PlayerPrefs under
 * "friendsList" as comma-separated logins, with each friend's name and photo stored under keys
 * built from the login.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class info_player : MonoBehaviour 
{
	public GameObject button;
	public GameObject player1;
	public GameObject player2;

	Animator anim;

	/// <summary>
	/// While true, taps on either player are ignored until the close button resets it.
	/// </summary>
	public bool isShow = false;

	public SpriteRenderer icoPlayer;
	public TextMesh namePlayer;
	public TextMesh level;
	public TextMesh wins;
	public TextMesh fwins;
	public TextMesh goals;
	public TextMesh gamecounts;

	public string id_friend;

	public GameObject but_addFriend;
	public TextMesh but_addFriend_text;

	void Start ()
	{
		anim = GetComponent<Animator> ();
	}

	void Update () 
	{
		if (Input.GetMouseButtonDown (0) && !mt.cliclLock)
		{
			RaycastHit2D[] rayhits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			foreach (RaycastHit2D ray in rayhits)
			{
				if (ray.collider != null)
				{
					if (ray.collider.gameObject == button)
					{
						button.GetComponent<Animator> ().SetTrigger ("push");
						isShow = false;
						anim.SetTrigger ("out");
					}

					if (ray.collider.gameObject == player1)
					{
						if (!isShow)
						{
							isShow = true;
							anim.SetTrigger ("player1");
							Set (mt.eplayer.player1);
						}
					}

					if (ray.collider.gameObject == player2)
					{
						if (!isShow)
						{
							isShow = true;
							anim.SetTrigger ("player2");
							Set (mt.eplayer.player2);
						}
					}

					if (ray.collider.gameObject == but_addFriend)
					{
						// An empty stored list splits into one empty string, which the rebuild
						// loop below skips.
						List<string> ar = PlayerPrefs.GetString ("friendsList").Split (',').OfType<string> ().ToList ();
						bool addF = true;
						foreach (string s in ar)
						{
							// A login already in the list is not added again, though the list is
							// still rewritten below.
							if (s == id_friend)
								addF = false;
						}
						if (addF)
						{
							but_addFriend.GetComponent<Animator> ().SetTrigger ("push");
							but_addFriend_text.text = loc.get ("addedf");
							ar.Add (id_friend);

							// Добавляем данные в сохранялку
							string dat = "noData";
							if (mt.user2.ico != null)
								dat = fox.ConvertByteDataToString (mt.user2.ico.texture.EncodeToPNG ());
							PlayerPrefs.SetString ("friendphoto-" + id_friend, dat);
							PlayerPrefs.SetString ("friendname-" + id_friend, mt.user2.name);
						}
						string newFriend = string.Empty;
						foreach (string s in ar)
						{
							if (s != string.Empty)
								newFriend += s + ' ';
						}
						// Joining with spaces and then swapping them for commas drops empty
						// entries: ["a","","b"] becomes "a b" then "a,b".
						newFriend = newFriend.Trim ().Replace (" ", ",");
						PlayerPrefs.SetString ("friendsList", newFriend);
					}
				}
			}
		}
	}

	void Set (mt.eplayer player)
	{
		if (player == mt.eplayer.player1)
		{
			namePlayer.text = mt.user1.name;
			if (mt.user1.ico != null)
				icoPlayer.sprite = mt.user1.ico;
			else
				icoPlayer.sprite = mt.mscript.defSp;
			level.text = mt.user1.level.ToString ();
			wins.text = mt.user1.wins.ToString ();
			fwins.text = mt.user1.fwins.ToString ();
			gamecounts.text = mt.user1.countgames.ToString ();
			goals.text = mt.user1.goals.ToString ();
			// The add-friend button is hidden on the local player's own card.
			but_addFriend.SetActive (false);
		}
		if (player == mt.eplayer.player2)
		{
			namePlayer.text = mt.user2.name;
			if (mt.user2.ico != null)
				icoPlayer.sprite = mt.user2.ico;
			else
				icoPlayer.sprite = mt.mscript.defSp;
			level.text = mt.user2.level.ToString ();
			wins.text = mt.user2.wins.ToString ();
			fwins.text = mt.user2.fwins.ToString ();
			gamecounts.text = mt.user2.countgames.ToString ();
			goals.text = mt.user2.goals.ToString ();
			id_friend = mt.user2.login;
			but_addFriend.SetActive (true);
			but_addFriend_text.text = loc.get ("addfriend");
			// The button is also hidden for the bot login and for logins already saved.
			if (id_friend == "bot")
				but_addFriend.SetActive (false);
			List<string> ar = PlayerPrefs.GetString ("friendsList").Split (',').OfType<string> ().ToList ();
			foreach (string s in ar)
			{
				if (id_friend == s )
					but_addFriend.SetActive (false);
			}
		}
	}
}
