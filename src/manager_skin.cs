/*
 * Configures a piece's body and skin renderers from sprite tables held by MSD. SetSkin picks the
 * renderers, effect components and sorting offset for the chosen skin type, and then assigns
 * sprites when the index is in range. Start rebuilds the saved selection from PlayerPrefs and
 * applies it to a player1 piece or in the manual editor. For player1 it also loads the card stats
 * and passes them to mt.user1.
 */
using UnityEngine;

public class manager_skin : MonoBehaviour
{
	public SpriteRenderer blik;
	public SpriteRenderer body;
	public SpriteRenderer shadow;

	public SpriteRenderer skin1;
	public SpriteRenderer skin2;

	public pseuodo3D ps3d;
	public bloom blm;
	public ZorederSprite zs;
	public posrot psk1;
	public posrot psk2;

	public bool isManualEditor = false;

    /// <summary>
    /// Each access returns MSD.Instance, and every sprite table below is read through it.
    /// </summary>
    public MSD msd
    {
        get
        {
            return MSD.Instance;
        }
    }

    /// <summary>
    /// Start matches saved strings against these names through ToString, so renaming a member
    /// changes which saved values it accepts.
    /// </summary>
    public enum etype
    {
        easy,
        flags,
        premium,
        pseudo,
        d3D,
        main,
        prize,
        photo
    }

	/// <summary>
	/// An index is applied only when it is within the array it is checked against; otherwise the
	/// previous sprite stays. idskin is read only by the photo type.
	/// </summary>
	public void SetSkin (etype type, int num_skin, int num_body, string idskin)
	{
		// mainSh is indexed under the mainSp bound, and blik reuses the body sprite.
		if (num_body >= 0 && num_body < msd.mainSp.Length)
		{
			body.sprite = msd.mainSp [num_body];
			shadow.sprite = msd.mainSh [num_body];
			blik.sprite = msd.mainSp [num_body];
		}

		// Rotations are reset first, so a skin left rotated by an earlier call starts upright
		// whatever type follows.
		skin1.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		skin2.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);

		// The type checks are independent ifs. etype.main has no block, so it changes only the
		// body and rotations and leaves the skin layers and effects as they were.
		if (type == etype.easy)
		{			
			skin1.enabled = true;
			skin2.enabled = false;

			blm.enabled = false;
			ps3d.enabled = false;
			psk2.enabled = false;

			if (num_skin >= 0 && num_skin < msd.Easy.Length)
			{
				skin1.sprite = msd.Easy [num_skin];
			}

		}

		if (type == etype.flags)
		{
			skin1.enabled = true;
			skin2.enabled = false;

			blm.enabled = false;
			ps3d.enabled = false;
			psk2.enabled = false;

			if (num_skin >= 0 && num_skin < msd.Flags.Length)
			{
				skin1.sprite = msd.Flags [num_skin];
			}
		}

		// Each two-layer type sets its own zs.offset: 1 for premium and pseudo, 3 for d3D and -3
		// for prize. Easy, flags and photo leave it unchanged.
		if (type == etype.premium)
		{
			skin1.enabled = true;
			skin2.enabled = true;

			blm.enabled = true;
			ps3d.enabled = false;
			psk2.enabled = false;
			zs.offset = 1;

			skin2.transform.localPosition = Vector2.zero;

			// Only PremiumS1 is bounds-checked, and PremiumS2 is indexed with the same number.
			if (num_skin >= 0 && num_skin < msd.PremiumS1.Length)
			{
				skin1.sprite = msd.PremiumS1 [num_skin];
				skin2.sprite = msd.PremiumS2 [num_skin];
				skin2.GetComponent<posrot> ().isProj = false;
			}
		}

		if (type == etype.pseudo)
		{
			skin1.enabled = true;
			skin2.enabled = true;

			blm.enabled = false;
			ps3d.enabled = true;
			psk2.enabled = false;
			ps3d.offsetY = 0.025f;
			zs.offset = 1;

			skin2.transform.localPosition = Vector2.zero;
			skin2.color = new Color32 (255, 255, 255, 255);

			if (num_skin >= 0 && num_skin < msd.PseudoS1.Length)
			{
				skin1.sprite = msd.PseudoS1 [num_skin];
				skin2.sprite = msd.PseudoS2 [num_skin];
				skin2.GetComponent<posrot> ().isProj = false;
			}
		}

		if (type == etype.d3D)
		{
			skin1.enabled = true;
			skin2.enabled = true;

			blm.enabled = false;
			ps3d.enabled = false;
			psk2.enabled = true;
			// ps3d stays disabled here, but this clears the 0.025 offsetY that the pseudo type
			// sets.
			ps3d.offsetY = 0f;
			zs.offset = 3;
			skin2.color = new Color32 (255, 255, 255, 255);
			skin2.transform.localPosition = Vector2.zero;

			if (num_skin >= 0 && num_skin < msd.S3dS1.Length)
			{
				skin1.sprite = msd.S3dS1 [num_skin];
				skin2.sprite = msd.S3dS2 [num_skin];
				// Only d3D sets isProj true on skin2's posrot; premium, pseudo and prize set it
				// false.
				skin2.GetComponent<posrot> ().isProj = true;
			}

		}

		if (type == etype.prize)
		{
			skin1.enabled = true;
			skin2.enabled = true;

			blm.enabled = false;
			ps3d.enabled = false;
			psk2.enabled = true;
			ps3d.offsetY = 0f;
			zs.offset = -3;
			skin2.color = new Color32 (255, 255, 255, 255);
			skin2.transform.localPosition = Vector2.zero;

			// The bound comes from PrizeHeader, which goes to skin1, while skin2 takes PrizeDown
			// at the same index.
			if (num_skin >= 0 && num_skin < msd.PrizeHeader.Length)
			{
				skin2.sprite = msd.PrizeDown [num_skin];
				skin1.sprite = msd.PrizeHeader [num_skin];
				skin2.GetComponent<posrot> ().isProj = false;
				skin2.GetComponent<posrot> ().isNoRotate = true;
				// Prize also sets isNoRotate and rotFix; no other type touches these flags.
				skin2.GetComponent<posrot> ().rotFix = true;
			}

		}

        if (type == etype.photo)
        {
            skin1.enabled = true;
            skin2.enabled = false;

            blm.enabled = false;
            ps3d.enabled = false;
            psk2.enabled = false;
            // Photo has no range check and takes whatever GetSpritePhoto returns for idskin.
            skin1.sprite = msd.GetSpritePhoto(idskin);
        }
	}

    /// <summary>
    /// Same single-layer setup as easy, but with a caller-supplied sprite and no body or rotation
    /// changes.
    /// </summary>
    public void SetSkinFromSprite(Sprite sprite)
    {
        skin1.enabled = true;
        skin2.enabled = false;

        blm.enabled = false;
        ps3d.enabled = false;
        psk2.enabled = false;
        skin1.sprite = sprite;
    }

    public void SetSkinFromString(string str)
    {
        skin1.enabled = true;
        skin2.enabled = false;

        blm.enabled = false;
        ps3d.enabled = false;
        psk2.enabled = false;
        skin1.sprite = MSD.GetSpriteFromString(str);
    }

	/// <summary>
	/// Repeats the body step of SetSkin and leaves the skin layers untouched.
	/// </summary>
	public void SetMainBase (int num_body)
	{
		if (num_body >= 0 && num_body < msd.mainSp.Length)
		{
			body.sprite = msd.mainSp [num_body];
			shadow.sprite = msd.mainSh [num_body];
			blik.sprite = msd.mainSp [num_body];
		}

	}

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{

		// A missing or unknown string matches none of the names and keeps the easy default; for
		// example "premium" maps to etype.premium.
		string type = PlayerPrefs.GetString (statics.STR.type_skin);
		etype radm = etype.easy;

		if (type == etype.easy.ToString ())
		{	
			radm = etype.easy;
		}

		if (type == etype.flags.ToString ())
		{	
			radm = etype.flags;
		}

		if (type == etype.premium.ToString ())
		{	
			radm = etype.premium;
		}

		if (type == etype.pseudo.ToString ())
		{	
			radm = etype.pseudo;
		}

        if (type == etype.d3D.ToString ())
		{	
			radm = etype.d3D;
		}

		if (type == etype.prize.ToString ())
		{	
			radm = etype.prize;
		}
        if (type == etype.photo.ToString())
        {
            radm = etype.photo;
        }

		int num_skin = PlayerPrefs.GetInt (statics.STR.num_skin);
		int num_base = PlayerPrefs.GetInt (statics.STR.num_base);
		// The saved pattern id is passed to SetSkin as idskin.
		string pat = PlayerPrefs.GetString (statics.STR.active_pattern);

		// Outside the manual editor only a player1 piece receives the saved skin; other pieces
		// keep their current sprites.
		if (!isManualEditor)
		{
			if (GetComponent<fishka> ().player == mt.eplayer.player1)
			{
				SetSkin (radm, num_skin, num_base, pat);

			}
		} else
		{
			SetSkin (radm, num_skin, num_base, pat);

		}

		if (GetComponent<fishka> () && GetComponent<fishka> ().player == mt.eplayer.player1)
		{
			// Each stat is read from a key made of the param name followed by "Card".
			int Force = Prefs.GetInt (PatternUpgradeInfo.Param.etype.Force + "Card");
			int Accuracy = Prefs.GetInt (PatternUpgradeInfo.Param.etype.Accuracy + "Card");
			int Time = Prefs.GetInt (PatternUpgradeInfo.Param.etype.Time + "Card");

			print (string.Format ("Force: {0} | Accuracy: {1} | Time: {2}", Force, Accuracy, Time));

			// While the AddFree5Points timer exists and has not ended, each stat gets +5, so a
			// saved Force of 10 is sent to SetParamCard as 15.
			if (Timer.Instance.GetTimer ("AddFree5Points") != null && !Timer.Instance.GetTimer ("AddFree5Points").isEnded)
			{
				Force += 5;
				Accuracy += 5;
				Time += 5;
			}

			mt.user1.SetParamCard (Force, Accuracy, Time);
		}


	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
