/*
 * Image type built on UImage, RGBA unless another format is given. The Texture2D constructor sizes
 * it to the texture and copies the texture's pixels in through CVUtility.SetPixels32.
 */
using JALTANIA.Image;
using UnityEngine;

namespace JALTANIA.Unity.CV
{
    public class CVImage : UImage
    {
        public CVImage(int width, int height) : base(width, height, ImageFormat.RGBA)
        {

        }

        public CVImage(int width, int height, ImageFormat format) : base(width, height, format)
        {
            
        }

        public CVImage(Texture2D texture) : base(texture.width, texture.height, ImageFormat.RGBA)
        {
            CVUtility.SetPixels32(this, texture.GetPixels32());
        }
    }
}
