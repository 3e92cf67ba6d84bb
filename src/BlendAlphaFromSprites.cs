using UnityEngine;

// Круглая маска для фото-скина: альфа фото умножается на альфу маски
public class BlendAlphaFromSprites : MonoBehaviour
{
	public static BlendAlphaFromSprites Instance;

	public Sprite mask;

	void Awake()
	{
		Instance = this;
	}

	public Texture2D GetTexture(Texture2D src)
	{
		int w = src.width, h = src.height;
		Color[] pixels = src.GetPixels(0, 0, w, h);
		// маска 1x1 (пустой спрайт) формы не несёт: фото остаётся как есть
		if (mask != null && mask.texture != null && mask.texture.width > 1 && mask.texture.height > 1)
		{
			Texture2D m = mask.texture;
			Color[] mp = m.GetPixels(0, 0, m.width, m.height);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					pixels[y * w + x].a *= mp[(y * m.height / h) * m.width + x * m.width / w].a;
				}
			}
		}
		Texture2D result = new Texture2D(w, h, TextureFormat.ARGB32, false);
		result.SetPixels(pixels);
		result.Apply();
		return result;
	}
}
