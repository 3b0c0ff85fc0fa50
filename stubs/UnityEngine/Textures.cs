// Stand-in for the Unity engine (UnityEngine): textures held as RGBA32 pixels in pinned memory, bottom row first
// as in Unity; GetNativeTexturePtr gives that memory. Images are decoded and encoded by StbImageSharp and
// StbImageWriteSharp. WebCamTexture is a device stand-in: no camera is opened, it yields the frames of a
// generated pattern that moves with the clock; as in Unity, it reports 16x16 until its first frame.
using System;
using System.IO;
using System.Runtime.InteropServices;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Textures keep their pixels in one pinned Color32 array, and Alloc replaces it whenever the
    /// size changes. Texture2D reads and writes that array directly, and LoadImage and the encoders
    /// flip rows through Rows. WebCamTexture fills its array lazily: Refresh runs from GetPixels32,
    /// GetNativeTexturePtr and didUpdateThisFrame, and it draws a new pattern only while playing
    /// and when Frame(Time.time) moves on. For example, at the default 30 fps a time of 1.0 gives
    /// frame 30.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal Color32[] m_pix = new Color32[0];
        public int width { get; private set; }
        public int height { get; private set; }

        internal void Alloc(int w, int h)
        {
            width = w;
            height = h;
            m_pix = GC.AllocateArray<Color32>(w * h, pinned: true);
        }

        internal virtual void Refresh() { }

        public unsafe IntPtr GetNativeTexturePtr()
        {
            Refresh();
            fixed (Color32* p = m_pix) return (IntPtr)p;
        }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// Format and mipChain change nothing here: pixels are always held as RGBA32 Color32,
        /// whatever format reports.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Alloc(width, height); format = textureFormat; }
        public TextureFormat format { get; }

        public Color32[] GetPixels32() => (Color32[])m_pix.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, m_pix, m_pix.Length);
        public Color[] GetPixels() => GetPixels(0, 0, width, height);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = m_pix[(y + j) * width + x + i];
            return r;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) m_pix[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }
        public bool Resize(int width, int height) { Alloc(width, height); return true; }
        /// <summary>
        /// Does nothing, since pixel writes take effect at once; in Unity, changes reach the GPU
        /// only after Apply.
        /// </summary>
        public void Apply() { }

        // Decodes PNG, JPG, BMP, TGA...; the texture takes the image's size.
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Alloc(img.Width, img.Height);
            Rows(img.Data, true);
            return true;
        }

        public byte[] EncodeToPNG() => Encode((w, s) => w.WritePng(Rows(null, false), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s));
        public byte[] EncodeToJPG(int quality = 75) => Encode((w, s) => w.WriteJpg(Rows(null, false), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s, quality));

        static byte[] Encode(Action<ImageWriter, Stream> write)
        {
            var s = new MemoryStream();
            write(new ImageWriter(), s);
            return s.ToArray();
        }

        // Copies top-down image rows into the bottom-up pixels (load), or out of them into a new buffer.
        byte[] Rows(byte[] image, bool load)
        {
            image ??= new byte[m_pix.Length * 4];
            var pix = MemoryMarshal.AsBytes(m_pix.AsSpan());
            int row = width * 4;
            for (int y = 0; y < height; y++)
            {
                var a = image.AsSpan(y * row, row);
                var b = pix.Slice((height - 1 - y) * row, row);
                if (load) a.CopyTo(b); else b.CopyTo(a);
            }
            return image;
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() : this(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivot) { this.texture = texture; this.rect = rect; this.pivot = pivot; }
        public Texture2D texture { get; }
        public Rect rect { get; }
        public Vector2 pivot { get; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite(texture, rect, pivot);
    }

    public struct WebCamDevice
    {
        internal WebCamDevice(string name) { this.name = name; }
        public string name { get; }
    }

    // Device stand-in for a webcam: a generated moving pattern, one new frame each 1/fps seconds of Time.time.
    public sealed class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[] { new WebCamDevice("Stand-in Camera") };
        int m_frame = -1, m_width, m_height;

        public WebCamTexture() : this(devices[0].name, 0, 0, 0) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedFPS = requestedFPS;
            m_width = requestedWidth > 0 ? requestedWidth : 640;
            m_height = requestedHeight > 0 ? requestedHeight : 480;
            Alloc(16, 16);
        }

        public string deviceName { get; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        int Frame(float t) => (int)(t * (requestedFPS > 0 ? requestedFPS : 30));
        public bool didUpdateThisFrame
        {
            get { Refresh(); return isPlaying && Frame(Time.time) != Frame(Time.time - Time.deltaTime); }
        }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;

        internal override void Refresh()
        {
            int k = Frame(Time.time);
            if (!isPlaying || k == m_frame) return;
            m_frame = k;
            if (m_pix.Length != m_width * m_height) Alloc(m_width, m_height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    m_pix[y * width + x] = new Color32((byte)(x + 4 * k), (byte)(y + 2 * k), (byte)((x ^ y) + k), 255);
        }

        public Color32[] GetPixels32(Color32[] colors = null)
        {
            Refresh();
            colors ??= new Color32[m_pix.Length];
            Array.Copy(m_pix, colors, m_pix.Length);
            return colors;
        }
    }
}
