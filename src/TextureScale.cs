/*
 * Each target pixel is a blend of the four nearest source pixels: first across each of two rows by
 * the horizontal fraction, then between those rows by the vertical fraction.
 */
using UnityEngine;

/// <summary>
/// Makes a resized copy of a texture by bilinear sampling; the source texture is left as it was.
/// </summary>
public static class TextureScale {

	public static Texture2D ScaleTexture(Texture2D source, int width, int height)
	{
		Color[] src = source.GetPixels();
		Color[] dst = new Color[width * height];
		// The first and last target pixels map onto the first and last source pixels; 4 wide
		// scaled to 7 gives 3/6 = 0.5, so target x 3 reads source 1.5.
		float xRatio = width > 1 ? (source.width - 1) / (float)(width - 1) : 0f;
		float yRatio = height > 1 ? (source.height - 1) / (float)(height - 1) : 0f;
		for(int y = 0; y < height; y++)
		{
			float sy = y * yRatio;
			int y0 = (int)sy;
			// Clamping keeps the last row and column in range.
			int y1 = Mathf.Min(y0 + 1, source.height - 1);
			float fy = sy - y0;
			for(int x = 0; x < width; x++)
			{
				float sx = x * xRatio;
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, source.width - 1);
				float fx = sx - x0;
				Color top = Mix(src[y0 * source.width + x0], src[y0 * source.width + x1], fx);
				Color bottom = Mix(src[y1 * source.width + x0], src[y1 * source.width + x1], fx);
				dst[y * width + x] = Mix(top, bottom, fy);
			}
		}
		Texture2D scaled = new Texture2D(width, height, TextureFormat.RGB24, false);
		scaled.SetPixels(dst);
		return scaled;
	}

	static Color Mix(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
