/*
 * Drives one friend card: after a random delay it downloads the friend's photo, crops it square
 * and shows it as a sprite, and it colours the card and sets its texts from the invite, online,
 * added, isAdded and isLocal flags. Update turns a mouse press and release without dragging into a
 * tap and raycasts it. Depending on the flags, a tap sends a VK or Facebook request, starts a
 * delayed game invite, or saves the friend to PlayerPrefs. Saved friends are kept in the
 * comma-separated "friendsList" key, with photo and name under per-id keys, and the clean control
 * removes the entry and destroys the card.
 */
using UnityEngine;
using System.Collections;
using com.playGenesis.VkUnityPlugin;
using System.Linq;
using System.Collections.Generic;
using Facebook.Unity;
using SA.Common.Pattern;

public class friend_card : MonoBehaviour
{
	public SpriteRenderer UserIco;
	public TextMesh NamePlayer;
	public string id;
	public string fid;
	public Texture2D ico;
	Sprite def;
	int updateCount = 0;
	float timeTap;
	public string urlToPhoto;
	public VkApi vk;
	public bool invite;
	public Color32 ccOnline;
	public Color32 cbOnline;
	public Color32 cbtOnline;
	public Color32 cstOnline;
	public Color32 cstOffline;
	public Color32 ccOffline;
	public Color32 cbOffline;
	public GameObject button;
	public SpriteRenderer sp_button;
	public SpriteRenderer sp_card;
	public TextMesh t_button;
	public TextMesh t_status;
	public bool online;
	/// <summary>
	/// Set by setOnline and SetOffline to a value from 0 to 4 for each display state, and forced to
	/// 0 when isFirst is set.
	/// </summary>
	public int compareID;
	public bool isFirst;
	public GameObject vklabel;
	public bool added;
	public bool addeonline;
	public bool isAdded;
	public bool isLocal;
	public GameObject clean;
	public scroll sc;
	public bool isNoClick;
	public bool isPushed;
	public Vector3 posMp;

	void Start ()
	{
		if (UserIco != null) {
			// Keeps the sprite the card starts with before a downloaded photo replaces it.
			def = UserIco.sprite;
		}
		// Waits a random 0 to 2 seconds before calling load.
		Invoke ("load", Random.Range (0f, 2f));
		if (mt.provider == "vk") {
			VkApi uiManager = FindObjectOfType<VkApi> ();
			if (uiManager != null) {
				vk = uiManager.GetComponent<VkApi> ();
			}
		}
		if (mt.provider == "fb") {
		}
		if (isLocal) {
			clean.SetActive (true);
		}
		// Every card begins in the offline look; setOnline has to be called afterwards to change
		// it.
		SetOffline ();
	}

	public void setOnline ()
	{
		if (sp_button != null) {
			sp_button.color = cbOnline;
		}
		if (sp_card != null) {
			sp_card.color = ccOnline;
		}
		// Invite cards get only the online colours here, so their texts and compareID keep what
		// SetOffline gave them.
		if (!invite) {
			t_status.text = loc.get ("online");
			t_status.color = cstOnline;
			t_button.text = loc.get ("play");
			online = true;
			compareID = 1;
		}
		if (isFirst) {
			compareID = 0;
		}
	}

	public void SetOffline ()
	{ 
		if (sp_button != null) {
			sp_button.color = cbOffline;
		}
		if (sp_card != null) {
			sp_card.color = ccOffline;
		}
		online = false;

		// The branches are checked in order, so an invite card takes the invite look even when
		// added is also set.
		if (!invite && !added) {
			compareID = 2;
			t_status.text = loc.get ("offline");
			t_status.color = cstOffline;
			t_button.text = loc.get ("invite");
			if (isLocal) {
				t_button.text = string.Empty;
			}
		} else if (invite) {
			if (sp_button != null) {
				sp_button.color = cbOnline;
			}
			if (sp_card != null) {
				sp_card.color = ccOnline;
			}

			if (t_status != null) {
				t_status.text = string.Empty;
			}
			compareID = 3;
			if (t_button != null) {
				t_button.text = loc.get ("invite");
			}
			if (vklabel != null && mt.provider == "vk") {
				vklabel.SetActive (true);
			}
		} else if (added && !isAdded) {
			if (addeonline) {
				if (sp_button != null) {
					sp_button.color = cbOnline;
				}
				if (sp_card != null) {
					sp_card.color = ccOnline;
				}

				if (t_status != null) {
					t_status.text = loc.get ("online");
				}
				if (t_button != null) {
					t_button.text = loc.get ("add");
				}
				compareID = 1;
			} else {
				compareID = 2;

				if (sp_button != null) {
					sp_button.color = cbOnline;
				}
				if (sp_card != null) {
					sp_card.color = ccOffline;
				}

				if (t_status != null) {
					t_status.text = loc.get ("offline");
				}
				if (t_status != null) {
					t_status.color = cstOffline;
				}
				if (t_button != null) {
					t_button.text = loc.get ("add");
				}
			}
		} else if (added && isAdded) {
			if (addeonline) {
				if (sp_button != null) {
					sp_button.color = ccOffline;
				}
				if (sp_card != null) {
					sp_card.color = ccOnline;
				}

				if (t_status != null) {
					t_status.text = loc.get ("online");
				}
				if (t_button != null) {
					t_button.text = string.Empty;
				}
				compareID = 3;
			} else {
				compareID = 4;
				if (sp_button != null) {
					sp_button.color = ccOffline;
				}
				if (sp_card != null) {
					sp_card.color = ccOffline;
				}

				if (t_status != null) {
					t_status.text = loc.get ("offline");
				}
				if (t_status != null) {
					t_status.color = cstOffline;
				}
				if (t_button != null) {
					t_button.text = string.Empty;
				}
			}
		}

		if (isFirst) {
			compareID = 0;
		}
	}

	public void load ()
	{
		// An empty urlToPhoto skips the download, so the default sprite stays.
		if (urlToPhoto != string.Empty) {
			StartCoroutine (LoadSpriteUrl (urlToPhoto));
		}
	}

	public IEnumerator LoadSpriteUrl (string url)
	{ 
		// Escapes the URL first, then yields until the download ends; on an error the message is
		// printed and the sprite is left as it is.
		WWW www = new WWW (System.Uri.EscapeUriString (url));
		yield return www;
		if (www.isDone) {
			if (www.error == null) {
				UserIco.sprite = CreateSpriteFromTexture (QuadTexture (www.texture));
			} else {
				print (www.error);
			}
		}
	}

	/// <summary>
	/// Copies the largest square that fits, starting at pixel (0,0) of the source; for example, a
	/// 200x150 image becomes a 150x150 copy of its first 150 columns. A square input is returned as
	/// the same object without copying.
	/// </summary>
	Texture2D QuadTexture (Texture2D input)
	{
		int quadval = input.width;
		if (input.width < input.height) {
			quadval = input.width;
		}
		if (input.width > input.height) {
			quadval = input.height;
		}
		if (input.width == input.height) {
			return input;
		} else {
			Texture2D newIma = new Texture2D (quadval, quadval);
			Color[] colors = input.GetPixels (0, 0, quadval, quadval);
			newIma.SetPixels (colors);
			newIma.Apply ();
			return newIma;
		}
	}

	public Sprite CreateSpriteFromTexture (Texture2D tex)
	{
		Sprite newSprite = null;
		if (tex != null) {
			{
				int width = tex.width;
				int height = tex.height;

				// Pivot is the centre, and pixels per unit is the mean of width and height, so a
				// 150x150 texture is one world unit across; a null texture gives null.
				newSprite = Sprite.Create (tex, new Rect (0, 0, width, height), 0.5f * Vector2.one, (width + height) / 2f);
				newSprite.name = "AutoSprite";
			}

			return newSprite;
		}
		return newSprite;
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			if (mt.cliclLock == false) {
				isPushed = true;
				posMp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			}
		}

		if (isPushed) {
			// Moving more than 0.5 world units while pressed marks the gesture as a drag, and the
			// release is then ignored.
			if (Vector2.Distance (posMp, Camera.main.ScreenToWorldPoint (Input.mousePosition)) > 0.5f) {
				isNoClick = true;
			}
		}

		if (Input.GetMouseButtonUp (0)) { 
			if (!mt.cliclLock && !isNoClick) {
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
				if (hit.collider != null) {
					if (hit.collider.gameObject == button) {
						button.GetComponent<Animator> ().SetTrigger ("push");
						if (invite) {
							if (vk != null && mt.provider == "vk") {
								// Reads the comma list of friends already invited, dropping empty
								// entries, and appends fid only if it is absent; the list is
								// written back with a comma after each id, such as "12,34,".
								string[] s = PlayerPrefs.GetString ("ivite_friends").Split (new char[] { ',' });
								List<string> l = new List<string> ();
								foreach (string st in s) {
									if (st != string.Empty) {
										l.Add (st);
									}
								}
								bool isAlowInvite = true;
								foreach (string st in l) {
									if (st == fid) {
										isAlowInvite = false;
									}
								}
								if (isAlowInvite) {
									l.Add (fid);
								}		
								string val = string.Empty;
								foreach (string st in l) {
									val = val + st + ",";
								}
								PlayerPrefs.SetString ("ivite_friends", val);
								string vkReq = ("apps.sendRequest?user_id=" + fid + "&text=Привет мир&type=invite&name=" + fid + "&key=_minihockey&test_mode=1");
								vk.Call (vkReq, Invite, null);
							}
							if (mt.provider == "fb") {
								Singleton<SPFacebook>.Instance.FB.AppRequest ("Play with me", FB_RequestActionType.Undefined, fid, null, null, default(int?), string.Empty, "Hello Man");
							}
						} else if (!added) {
							if (online == true) {
								// Online friends get a game invite after 0.3 seconds instead of a
								// social-network request.
								Invoke ("InviteFoxGame", 0.3f);
							}

							if (online == false && !isLocal) {
								if (mt.provider == "fb") {
									Singleton<SPFacebook>.Instance.FB.AppRequest ("Play with me", FB_RequestActionType.Undefined, fid, null, null, default(int?), string.Empty, "Hello Man");
								}
								if (vk != null && mt.provider == "vk") {
									string vkReq = ("apps.sendRequest?user_id=" + fid + "&text=Play with me&type=request&name=" + fid + "&key=_minihockey");
									vk.Call (vkReq, Invite, null);
								}
							}	
						} else {
							if (!isAdded) {
								// Adds id to the saved list only if absent, and on that first add
								// also stores the current photo as PNG data converted by fox along
								// with the shown name.
								List<string> l = PlayerPrefs.GetString ("friendsList").Split (new char[] { ',' }).OfType<string> ().ToList ();
								bool r = true;
								foreach (string s in l) {
									if (s == id) {
										r = false;
									}
								}
								if (r) {
									l.Add (id);

									string mse = "noData";
									mse = fox.ConvertByteDataToString(UserIco.sprite.texture.EncodeToPNG()); 
									PlayerPrefs.SetString ("friendphoto-" + id, mse);
									PlayerPrefs.SetString ("friendname-" + id, NamePlayer.text);
								}

								string val = string.Empty;
								foreach (string st in l) {
									if (st != string.Empty) {
										val = val + st + ' ';
									}
								}
								// Joins the non-empty entries with spaces, trims the trailing one
								// and turns spaces into commas; for example, entries "", "5" and
								// "9" give "5 9 " and then "5,9".
								val = val.Trim ().Replace (" ", ",");
								PlayerPrefs.SetString ("friendsList", val);

								isAdded = true;
								// Repaints the card, which now shows the saved-friend look with no
								// button text.
								SetOffline ();
							}
						}	
					}

					if (hit.collider.gameObject == clean && isLocal) {
						// Wrapping the list in commas makes only a whole id match; removing 5 from
						// "5,9" turns ",5,9," into ",9," and, after the trim, "9".
						string s = ("," + PlayerPrefs.GetString ("friendsList") + ",").Replace ("," + id + ",", ",");
						s = s.Trim (',');
						PlayerPrefs.SetString ("friendsList", s);
						PlayerPrefs.DeleteKey ("friendphoto-" + id);
						isAdded = false;
						SetOffline ();
						transform.parent = null;
						sc.Remove ();
						// The card is detached from its parent before sc.Remove runs and the
						// object is destroyed.
						Destroy (gameObject);
					}
				}
			}	
		}

		// The press flags are cleared only after the release was handled, so that handling still
		// sees any drag mark.
		if (Input.GetMouseButtonUp (0)) {
			isPushed = false;
			isNoClick = false;
		}

		updateCount++;
	}

	void InviteFoxGame ()
	{ 
		// int.Parse throws if fid is not a plain integer.
		fox.SendInvite (int.Parse (fid), gameModes.emodes.friend);
	}

	void AppRequestCallBack (IResult res)
	{ 
		if (res.Error == null) {
			print ("FB Invite:" + res);
		} else {
			print ("FB Invite Error" + res.Error);
		}
	}

	/// <summary>
	/// VK request callback: the response text is always printed, and the error message is printed
	/// as well when ei is set.
	/// </summary>
	void Invite (VkResponseRaw arg1, object[] arg2)
	{ 
		if (arg1.ei == null) {
			print (arg1.text);
			return;
		} else {
			print (arg1.text);
			print (arg1.ei.error_msg);
		}
	}
}
