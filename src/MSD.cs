using UnityEngine;

// База спрайтов скинов и их цен
public class MSD : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last MSD to wake is the one every caller reaches.
	/// </summary>
	public static MSD Instance;

	// семейства скинов: число скинов и цены; картинки — пустые заготовки (спрайты задаёт сцена)
	public Sprite[] mainSp = Blank(6);
	public Sprite[] mainSh = Blank(6);
	public Sprite[] Easy = Blank(20);
	public Sprite[] Flags = Blank(30);
	public Sprite[] PremiumS1 = Blank(10);
	public Sprite[] PremiumS2 = Blank(10);
	public Sprite[] PseudoS1 = Blank(10);
	public Sprite[] PseudoS2 = Blank(10);
	public Sprite[] S3dS1 = Blank(10);
	public Sprite[] S3dS2 = Blank(10);
	public Sprite[] PrizeHeader = Blank(5);
	public Sprite[] PrizeDown = Blank(5);

	/// <summary>
	/// Every skin in a family costs the same: CoinsEasy is 20 entries of 500, CoinsFlags 30 entries
	/// of 1000.
	/// </summary>
	public int[] CoinsEasy = Price(20, 500);
	public int[] CoinsFlags = Price(30, 1000);
	public int[] CoinsPremium = Price(10, 5000);
	public int[] CoinsPseudo = Price(10, 3000);
	public int[] CoinsS3dS1 = Price(10, 10000);
	public int[] CoinsMainSp = new int[] { 0, 500, 1000, 2000, 3000, 5000 };
	public int kvant = 1;

	public Sprite PhotoNormal;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Each slot gets its own 1x1 sprite, so no entry is null before real sprites are assigned.
	/// </summary>
	static Sprite[] Blank(int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++)
			s[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		return s;
	}

	static int[] Price(int n, int coins)
	{
		int[] p = new int[n];
		for (int i = 0; i < n; i++)
			p[i] = coins;
		return p;
	}

	// фото-скин хранится в PlayerPrefs строкой base64 (PNG)
	public Sprite GetSpritePhoto(string id)
	{
		string s = PlayerPrefs.GetString(id);
		// PlayerPrefs gives string.Empty for a missing key, so a player with no saved photo gets
		// PhotoNormal.
		if (s == string.Empty)
			return PhotoNormal;
		return GetSpriteFromString(s);
	}

	public static Sprite GetSpriteFromString(string s)
	{
		Texture2D tex = new Texture2D(1, 1);
		// Text that is not base64 throws FormatException here; LoadImage resizes the 1x1 texture
		// to the decoded image.
		tex.LoadImage(System.Convert.FromBase64String(s));
		// 130 pixels per world unit: a 260-pixel-wide photo is 2 units wide.
		return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 130f);
	}

	public static void SaveSpritePhotoStatic(string id, Texture2D tex)
	{
		PlayerPrefs.SetString(id, System.Convert.ToBase64String(tex.EncodeToPNG()));
	}
}
