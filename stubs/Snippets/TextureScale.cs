// Stand-in for the TextureScale snippet (Unity wiki): resizes a Texture2D's pixels in place.
using UnityEngine;

public static class TextureScale
{
    // Bilinear filter: each new pixel samples the old image at the matching spot (pixel centres aligned).
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] src = tex.GetPixels();
        int w = tex.width, h = tex.height;
        var dst = new Color[newWidth * newHeight];
        if (w > 0 && h > 0)
        {
            float rx = (float)w / newWidth, ry = (float)h / newHeight;
            for (int y = 0; y < newHeight; y++)
            {
                float fy = Mathf.Clamp((y + 0.5f) * ry - 0.5f, 0f, h - 1);
                int y0 = (int)fy, y1 = Mathf.Min(y0 + 1, h - 1);
                float ty = fy - y0;
                for (int x = 0; x < newWidth; x++)
                {
                    float fx = Mathf.Clamp((x + 0.5f) * rx - 0.5f, 0f, w - 1);
                    int x0 = (int)fx, x1 = Mathf.Min(x0 + 1, w - 1);
                    float tx = fx - x0;
                    Color top = LerpUnclamped(src[y1 * w + x0], src[y1 * w + x1], tx);
                    Color bottom = LerpUnclamped(src[y0 * w + x0], src[y0 * w + x1], tx);
                    dst[y * newWidth + x] = LerpUnclamped(bottom, top, ty);
                }
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }

    private static Color LerpUnclamped(Color a, Color b, float t) =>
        new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
}
