using UnityEngine;

/// <summary>
/// Resizes a texture in place, sampling the old pixels bilinearly.
/// </summary>
public static class TextureScale {

	public static void Bilinear(Texture2D tex, int width, int height){
		Color[] newColors = new Color[width * height];
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				newColors[y * width + x] = tex.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height);
			}
		}
		tex.Resize(width, height);
		tex.SetPixels(newColors);
		tex.Apply();
	}
}
