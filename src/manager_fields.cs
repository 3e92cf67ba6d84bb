/*
 * Applies the saved field sprite to two background renderers and tints them by whose turn it is.
 * Awake loads the sprite and sets the neutral tint, then Update polls mt.player each frame and
 * re-tints only when the value changes.
 */
using UnityEngine;

public class manager_fields : MonoBehaviour
{
	public SpriteRenderer backgroundLeft;
	public SpriteRenderer backgroundRight;

	public Sprite[] fields;

	public Color32 color1;
	public Color32 color2;


	public mt.eplayer curentPlayer;

	// Use this for initialization
	void Awake ()
	{
		// The saved index is used only when it is within the fields array, so an empty array keeps
		// the renderers' existing sprites.
		int sf = PlayerPrefs.GetInt (statics.STR.field_selected);
		if (sf < fields.Length && fields.Length > 0)
		{
			backgroundLeft.sprite = fields [sf];
			backgroundRight.sprite = fields [sf];
		
		}

		curentPlayer = mt.eplayer.none;
		SetColor (curentPlayer);
	}

	/// <summary>
	/// player1 gets color2 on the right half and player2 gets it on the left half; none and any
	/// other value tint both halves color1.
	/// </summary>
	void SetColor (mt.eplayer player)
	{
		switch (player)
		{
			case mt.eplayer.none:
			default:
				backgroundLeft.color = color1;
				backgroundRight.color = color1;
				break;		
			case mt.eplayer.player1:
				backgroundLeft.color = color1;
				backgroundRight.color = color2;
				break;
			case mt.eplayer.player2:
				backgroundLeft.color = color2;
				backgroundRight.color = color1;
				break;
				
		
		}
	
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (curentPlayer != mt.player)
		{
			curentPlayer = mt.player;
			SetColor (curentPlayer);
		}
	}
}
