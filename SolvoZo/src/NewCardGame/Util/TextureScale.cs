/*
 * Resizes a texture in place; Bilinear blends the four source pixels around each new pixel's place.
 */
using UnityEngine;

namespace NewCardGame.Util
{
    public static class TextureScale
    {
        public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
        {
            var src = tex.GetPixels();
            int w = tex.width, h = tex.height;
            var dst = new Color[newWidth * newHeight];
            // Maps the first and last new pixels onto the first and last source pixels: 4 wide to
            // 7 wide gives sx = 3/6 = 0.5. A new size of 1 samples only pixel 0.
            float sx = newWidth > 1 ? (w - 1f) / (newWidth - 1) : 0f;
            float sy = newHeight > 1 ? (h - 1f) / (newHeight - 1) : 0f;

            for (var y = 0; y < newHeight; y++)
            {
                float fy = y * sy;
                // Clamped to the last row, so the final new row never reads past the edge.
                int y0 = (int)fy, y1 = System.Math.Min(y0 + 1, h - 1);
                for (var x = 0; x < newWidth; x++)
                {
                    float fx = x * sx;
                    int x0 = (int)fx, x1 = System.Math.Min(x0 + 1, w - 1);
                    // GetPixels runs row by row from the bottom, so row y0 is the lower row of the
                    // pair.
                    var bottom = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], fx - x0);
                    var top = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], fx - x0);
                    dst[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
                }
            }

            // Resize leaves the contents undefined, which is why the pixels were copied into src
            // first.
            tex.Resize(newWidth, newHeight);
            tex.SetPixels(dst);
            tex.Apply();
        }
    }
}
