/*
 * CPU-side texture helpers: a quarter-turn rotation that rebuilds the pixel array into a texture
 * with swapped dimensions, a bilinear resize into a new texture, and a per-channel colour dodge.
 * Both texture functions read the source pixels on the CPU and return a new texture already
 * applied.
 */
using UnityEngine;

public static class Image_Utility {

    public static Texture2D RotateTexture(Texture2D source, bool clockwise) {
        Color32[] original = source.GetPixels32();
        Color32[] rotated = new Color32[original.Length];
        int width = source.width;
        int height = source.height;

        if (clockwise) {
            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    // Reads the reversed array, i.e. source row height-1-j and column width-1-i,
                    // into destination row i and column height-1-j: the other branch's mapping
                    // combined with a half turn.
                    rotated[(i + 1) * height - j - 1] = original[original.Length - 1 - (j * width + i)];
                }
            }
        }
        else {
            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    // Source row j, column i goes to destination row i, column height-1-j, because
                    // the destination is height pixels wide.
                    rotated[(i + 1) * height - j - 1] = original[j * width + i];
                }
            }
        }

        // Dimensions swap, so a w by h image becomes h by w.
        Texture2D result = new Texture2D(height, width);
        result.SetPixels32(rotated);
        result.Apply();
        return result;
    }

    public static Texture2D ResizeCPU(Texture2D source, int newWidth, int newHeight, TextureFormat texFormat) {
        Texture2D result = new Texture2D(newWidth, newHeight, texFormat, false);
        Color[] pixels = new Color[newWidth * newHeight];
        float incX = 1f / newWidth;
        float incY = 1f / newHeight;

        int index = 0;
        for (int y = 0; y < newHeight; y++) {
            for (int x = 0; x < newWidth; x++, index++) {
                // Samples at x / newWidth, so the last column samples at (newWidth-1) / newWidth
                // rather than 1.
                pixels[index] = source.GetPixelBilinear(incX * x, incY * y);
            }
        }

        result.SetPixels(pixels);
        result.Apply();
        return result;
    }

    public static Color ColorDodgef(Color input, float blend) {
        return new Color(ColorDodgef(input.r, blend), ColorDodgef(input.g, blend), ColorDodgef(input.b, blend));
    }

    private static float ColorDodgef(float input, float blend) {
        // A blend of 1 returns 1 directly to avoid dividing by zero; otherwise input / (1 - blend)
        // is capped at 1, e.g. input 0.3 with blend 0.5 gives 0.6.
        return Mathf.Clamp01(blend == 1f ? blend : System.Math.Min(input / (1f - blend), 1f));
    }
}
