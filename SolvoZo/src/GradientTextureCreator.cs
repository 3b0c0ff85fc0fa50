/*
 * Creates a texture of the configured size in Start, keeps its pixel array in colorArray and shows
 * the texture in the preview RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradientTextureCreator : MonoBehaviour
{
    public int textureWidth = 10;
    public int textureHeight = 10;
    public Color32[] gradientColor = new Color32[2];
    public RawImage previewColor;
    Color32[] colorArray;
    Texture2D m_texture;
    
    void Start()
    {
        m_texture = new Texture2D(textureWidth, textureHeight);
        colorArray = m_texture.GetPixels32();
        previewColor.texture = m_texture;
    }
}
