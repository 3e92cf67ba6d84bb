using UnityEngine;

// База спрайтов скинов и их цен
public class MSD : MonoBehaviour
{
	public static MSD Instance;

	public Sprite[] mainSp;
	public Sprite[] mainSh;
	public Sprite[] Easy;
	public Sprite[] Flags;
	public Sprite[] PremiumS1;
	public Sprite[] PremiumS2;
	public Sprite[] PseudoS1;
	public Sprite[] PseudoS2;
	public Sprite[] S3dS1;
	public Sprite[] S3dS2;
	public Sprite[] PrizeHeader;
	public Sprite[] PrizeDown;

	public int[] CoinsEasy;
	public int[] CoinsFlags;
	public int[] CoinsPremium;
	public int[] CoinsPseudo;
	public int[] CoinsS3dS1;
	public int[] CoinsMainSp;
	public int kvant = 1;

	public Sprite PhotoNormal;

	void Awake()
	{
		Instance = this;
	}

	// фото-скин хранится в PlayerPrefs строкой base64 (PNG)
	public Sprite GetSpritePhoto(string id)
	{
		string s = PlayerPrefs.GetString(id);
		if (s == string.Empty)
			return PhotoNormal;
		return GetSpriteFromString(s);
	}

	public static Sprite GetSpriteFromString(string s)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.LoadImage(System.Convert.FromBase64String(s));
		return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 130f);
	}

	public static void SaveSpritePhotoStatic(string id, Texture2D tex)
	{
		PlayerPrefs.SetString(id, System.Convert.ToBase64String(tex.EncodeToPNG()));
	}
}
