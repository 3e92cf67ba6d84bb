/*
 * Places one game piece at its starting spot on the field and lets the player drag it and save
 * custom layouts. Awake first fills an 18-slot preset table for this piece's tag from the
 * "positions" XML resource. It then chooses a preset slot or a saved custom layout from the
 * selected layout number. Selected numbers below 1000 are presets; custom layouts are read from
 * Prefs under keys built from the layout number, axis and tag. In editor mode, Update drags the
 * piece inside a clamped area, and clicking the save button stores the layout and loads the
 * "store_positions" scene.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using System.IO;

public class manager_position : MonoBehaviour
{

	/// <summary>
	/// Preset offsets indexed 0..17, filled by Load; slots 0..7 are doubled when applied.
	/// </summary>
	public Vector2[] pos;

	public Vector2 myPos;
	public string tag;
	public int cp;

	public bool save;
	public bool saveToTag;
	public bool isManualEditor = false;

	/// <summary>
	/// When above 1000, replaces cp at Awake in editor mode.
	/// </summary>
	public static int scp;

	public Rigidbody2D rig;
	public bool isInHand = false;

	public GameObject btnSave;

	float t;
	// Use this for initialization

	void Awake ()
	{
		// Load writes into this array by index, so it must be allocated first.
		pos = new Vector2[18];
		Load ();

		if (!isManualEditor)
		{
			
			// Values below 1000 select a preset slot; 1000 and above select a custom layout saved
			// by Save.
			cp = PlayerPrefs.GetInt (statics.STR.pos_selected);

			if (cp < 1000)
			{

				if (GetComponent<fishka> ().player == mt.eplayer.player1)
				{
					SetPos (cp);

				} else
				{
					SetReverPos (cp);
				}
				GetComponent<id_stream> ().pos = transform.localPosition;

			} else
			{
				if (GetComponent<fishka> ().player == mt.eplayer.player1)
				{				
					if (Prefs.GetBool (statics.STR.isSavePos + "_" + cp))
					{
						float x = Prefs.GetFloat (statics.STR.pos_ + cp + "_" + statics.STR.X + "_" + tag);
						float y = Prefs.GetFloat (statics.STR.pos_ + cp + "_" + statics.STR.Y + "_" + tag);

						Vector2 posit = new Vector2 (x, y);

						transform.localPosition = posit;
						GetComponent<id_stream> ().pos = transform.localPosition;
					} else
					{
						SetPos (2);
					}


				} else
				{
					// Random.Range with int bounds excludes 18, so this gives a preset slot from 0
					// to 17.
					SetReverPos (Random.Range (0, 18));
					GetComponent<id_stream> ().pos = transform.localPosition;
				}
			}
		} else
		{

			if (scp > 1000)
			{
				cp = scp;
			}

			// If no layout was saved under this number, the piece falls back to preset slot 2.
			if (Prefs.GetBool (statics.STR.isSavePos + "_" + cp))
			{
				if (cp > 1000)
				{
					float x = Prefs.GetFloat (statics.STR.pos_ + cp + "_" + statics.STR.X + "_" + tag);
					float y = Prefs.GetFloat (statics.STR.pos_ + cp + "_" + statics.STR.Y + "_" + tag);

					Vector2 posit = new Vector2 (x, y);

					transform.localPosition = posit;
				}
			} else
			{
				SetPos (2);
			}

		}
				

		// This runs after the branches above, so outside the editor a player2 piece always ends on
		// the mirrored slot 2.
		if (!isManualEditor && GetComponent<fishka> ().player == mt.eplayer.player2)
		{
			SetReverPos (2);
			GetComponent<id_stream> ().pos = transform.localPosition;
		}


	}

	/// <summary>
	/// Numbers above 1000 only move player1 pieces, and only if that layout was saved. Otherwise
	/// they fall back to slot 2.
	/// </summary>
	public void LoadManualPos (int cp)
	{
		if (cp > 1000)
		{
			if (Prefs.GetBool (statics.STR.isSavePos + "_" + cp))
			{
				if (GetComponent<fishka> ().player == mt.eplayer.player1)
				{
					this.cp = cp;
					float x = Prefs.GetFloat (statics.STR.pos_ + cp + "_" + statics.STR.X + "_" + tag);
					float y = Prefs.GetFloat (statics.STR.pos_ + cp + "_" + statics.STR.Y + "_" + tag);

					Vector2 posit = new Vector2 (x, y);

					transform.localPosition = posit;
					GetComponent<id_stream> ().pos = transform.localPosition;
				}


			} else
			{
				SetPos (2);
			}
		} else
		{
			SetPos (cp);
		}
	}



	// Update is called once per frame
	void Update ()
	{

		if (isManualEditor)
		{
			if (rig && isInHand)
			{
				if (Input.GetMouseButton (0))
				{
					Vector3 vpos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

					// Keeps the dragged piece inside x -7.8..-1.6 and y -4.61..3.23 in world
					// units.
					if (vpos.x < -7.8f)
					{
						vpos.x = -7.8f;
					}
					if (vpos.x > -1.6f)
					{
						vpos.x = -1.6f;
					}
					if (vpos.y > 3.23f)
					{
						vpos.y = 3.23f;
					}
					if (vpos.y < -4.61f)
					{
						vpos.y = -4.61f;
					}


					rig.MovePosition (vpos);

				} else
				{	
					// Letting go of the button ends the drag.
					isInHand = false;
				}
			}



			if (Input.GetMouseButtonUp (0))
			{
				// Casts along the view axis from the cursor's world point, so Save runs only when
				// the release is over btnSave.
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
				if (hit)
				{
					if (hit.collider != null && hit.collider.gameObject == btnSave)
					{
						Save ();
					}
				}
			}

		}
	}

	void OnMouseOver ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			isInHand = true;
		}
	}

	void OnMouseExit ()
	{
		// While the button is held, a fast drag that leaves the collider keeps hold of the piece.
		if (!Input.GetMouseButton (0))
		{
			isInHand = false;
		}
	}

	/// <summary>
	/// Slots 0..7 are scaled by 2, so a stored (1, 0.5) gives (2, 1). Slots 8..17 are used as
	/// stored. Any other index leaves the position unchanged.
	/// </summary>
	public void SetPos (int ipos)
	{
		if (ipos < 8 && ipos > -1)
		{
			transform.localPosition = pos [ipos] * 2f;
		
		} else if (ipos < 18 && ipos > -1)
		{
			transform.localPosition = pos [ipos];

		}


		if (!isManualEditor)
		{
			GetComponent<id_stream> ().pos = transform.localPosition;
		}
	}

	/// <summary>
	/// Mirror of SetPos through the origin: slot 3 holding (1, 0.5) gives (-2, -1). It updates
	/// id_stream even in editor mode.
	/// </summary>
	public void SetReverPos (int ipos)
	{
		if (ipos < 8 && ipos > -1)
		{
			transform.localPosition = pos [ipos] * -2f;

		} else if (ipos < 18 && ipos > -1)
		{
			transform.localPosition = pos [ipos] * -1f;
		}

		GetComponent<id_stream> ().pos = transform.localPosition;
	}

	void Load ()
	{
		string stringDATA = Resources.Load<TextAsset> ("positions").ToString ();
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		doc.LoadXml (stringDATA);
		XmlTextReader reader = new XmlTextReader (new StringReader (stringDATA));
		reader.XmlResolver = null;
		while (reader.Read ())
		{
			if (reader.Name == "pos")
			{
				string str = reader.GetAttribute ("id");

				if (str == tag)
				{
					// int.Parse throws on a non-numeric pos attribute, and a value outside 0..17
					// overruns the array.
					int p = int.Parse (reader.GetAttribute ("pos"));
					Vector2 put = new Vector2 (float.Parse (reader.GetAttribute ("x"), CultureInfo.InvariantCulture), float.Parse (reader.GetAttribute ("y"), CultureInfo.InvariantCulture));
					pos [p] = put;
				}                
			} 
		}
	}

	void BackUP ()
	{

		if (saveToTag)
		{
			pos [cp] = transform.localPosition;
			saveToTag = false;
		}

		if (save)
		{
			int i = 0;
			mt.pos = string.Empty;
			foreach (Vector2 v in pos)
			{
				mt.pos += "<pos id=\"" + tag + "\" pos=\"" + i + "\" x=\"" + pos [i].x + "\" y=\"" + pos [i].y + "\"/>\n";
				i++;
			}		
			File.AppendAllText ("Assets/Resources/positions.xml", "<Positions>\n" + mt.pos + "</Positions>");			

			save = false;
		}
	}

	public void Save ()
	{
		// The flag, x and y are keyed by cp and tag, matching the keys Awake and LoadManualPos
		// read back.
		Prefs.SetBool (statics.STR.isSavePos + "_" + cp, true);		
		Prefs.SetFloat (statics.STR.pos_ + cp + "_" + statics.STR.X + "_" + tag, transform.localPosition.x);
		Prefs.SetFloat (statics.STR.pos_ + cp + "_" + statics.STR.Y + "_" + tag, transform.localPosition.y);

		// The layout number is stored before the scene change so the next Awake selects it.
		PlayerPrefs.SetInt (statics.STR.pos_selected, cp);
		Application.LoadLevel ("store_positions");
	}
}
