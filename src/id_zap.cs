/*
 * Previews one skin or base on a shared TestSkin object when this object's x position comes near
 * 0. Each frame Update checks whether x lies within 0.05 of zero. On entering that band it sets
 * the TestSkin sprites from MSD arrays chosen by type and num_skin, then writes this item's price,
 * count, type and index into the scene's total_coins_pay. The seleted flag limits this to once per
 * entry and clears when the object leaves the band.
 */
#region using

using UnityEngine;
using System;

#endregion

public class id_zap : MonoBehaviour 
{
	#region Public properties
	// type skin
	public manager_skin.etype type;
	//index skin
	public int 	num_skin 	= 0;
	//is editor presentation
	public bool demo;
	//angle rotation
	public float angle		= 0;
	//is demo selected
	public bool seleted;
	
	#endregion
	
	#region Private properties
	// for skin by time
	private float time		= 0;
	/// <summary>
	/// Found in Start, so Update needs an MSD in the scene.
	/// </summary>
	private MSD msd;
	
	// coins demo skin
	public int coins;
	#endregion
	
	#region "Unity API"
	
	// Use this for initialization
	void Start () 
	{
		msd = FindObjectOfType( typeof(MSD) ) as MSD;
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both ends of the band are open: x = 0.04 counts, x = 0.05 does not.
		if( transform.position.x < 0.05f && transform.position.x > -0.05f)
		{
			if(!seleted)
			{
				// Set first so the preview and price are written only on the frame the object
				// enters the band.
				seleted = true;
				
				// Looked up by name on each entry; its children named back and forward, or 1 for
				// main, receive the sprites.
				GameObject test  = GameObject.Find("TestSkin");
				// зменяем скин в демке
				if(type == manager_skin.etype.main)
				{
					// For main, the TestSkin object itself takes the mainSh sprite and its child 1
					// takes mainSp.
					test.GetComponent<SpriteRenderer>().sprite =  msd.mainSh[num_skin];
					foreach( Transform t in test.transform)
					{
						if(t.name == "1")
						{
							t.GetComponent<SpriteRenderer>().sprite =  msd.mainSp[num_skin];
						}
					}
				}
				if( type == manager_skin.etype.easy )
				{
					foreach( Transform t in test.transform)
					{
						if(t.name == "back")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.Easy[num_skin];
						
						}
						
						if(t.name == "forward")
						{
							// Single-layer types clear forward, so a two-layer skin shown earlier
							// does not remain on top.
							t.GetComponent<SpriteRenderer>().sprite = null;
						}
					}
				}
				if(type == manager_skin.etype.flags)
				{
					foreach( Transform t in test.transform)
					{
						if(t.name == "back")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.Flags[num_skin];
						
						}
						
						if(t.name == "forward")
						{
							t.GetComponent<SpriteRenderer>().sprite = null;
						}
					}
				}
				if(type == manager_skin.etype.premium)
				{
					foreach( Transform t in test.transform)
					{
						if(t.name == "back")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.PremiumS1[num_skin];
						}
						if(t.name == "forward")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.PremiumS2[num_skin];
							// Forward offsets differ by type: 0 for premium and d3D, 0.03 upward
							// for pseudo. sortingOrder 2 or 4 keeps forward above back.
							t.transform.localPosition = new Vector2(0, 0);
							t.GetComponent<SpriteRenderer>().sortingOrder = 2; 
						}
					}
				}
				if(type == manager_skin.etype.pseudo)
				{
					foreach( Transform t in test.transform)
					{
						if(t.name == "back")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.PseudoS1[num_skin];
						}
						if(t.name == "forward")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.PseudoS2[num_skin];
							t.transform.localPosition = new Vector2(0, 0.03f);
							t.GetComponent<SpriteRenderer>().sortingOrder = 2; 
						}
					}
				}
				
				if(type == manager_skin.etype.d3D)
				{
					foreach( Transform t in test.transform)
					{
						if(t.name == "back")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.S3dS1[num_skin];
						}
						if(t.name == "forward")
						{
							t.GetComponent<SpriteRenderer>().sprite = msd.S3dS2[num_skin];
							t.transform.localPosition = new Vector2(0, 0);
							t.GetComponent<SpriteRenderer>().sortingOrder = 4; 
						}
					}
				}
				
				total_coins_pay coins_all = FindObjectOfType( typeof(total_coins_pay) ) as total_coins_pay;
				
				// A base fills b and base_num, and every other type fills s, type and skin_num;
				// total_coins_pay sums b and s. Displayed price is coins times msd.kvant with a
				// literal space before the last three digits: coins 12 and kvant 100 give 1 200.
				// Trim removes the leading space left for values under 1000.
				if(type == manager_skin.etype.main)
				{
					coins_all.Base.text = (coins * msd.kvant).ToString("# ##0").Trim();
					coins_all.b 		= coins;
					coins_all.base_num = num_skin;
				} else {
					coins_all.Skin.text = (coins * msd.kvant).ToString("# ##0").Trim();
					coins_all.s = coins;
					coins_all.type = type;
					coins_all.skin_num = num_skin;
				}
			}
		}else
		{
			seleted = false;
		}
	}
	
	#endregion
	
}
