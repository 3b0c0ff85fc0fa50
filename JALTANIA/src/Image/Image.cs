/*
 * Defines byte and float RGBA pixel types and an image whose pixel bytes are reached through a raw
 * pointer. UImage allocates width * height * (int)format bytes, so the format's numeric value acts
 * as bytes per pixel. The bytes sit in a pinned array, and imgData keeps a pointer to its first
 * byte. The internal constructor can skip the allocation; SetImgPtr then points the image at
 * memory held elsewhere. Pixelf converts to Pixel implicitly.
 */
using System;
using JALTANIA.Math;

namespace JALTANIA.Image
{
    public struct Pixel
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;
        public Pixel(byte r,byte g,byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            // Alpha defaults to 255, the top of the byte range.
            this.a = 255;
        }
        public Pixel(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static implicit operator Pixel(Pixelf p)
        {
            // Each channel is clamped to 0..1, scaled by 255 and truncated by the byte cast; e.g.
            // 0.5 gives 127 and 1.2 gives 255.
            return new Pixel((byte)(UMath.Clamp01(p.r)*255),
                (byte)(UMath.Clamp01(p.g) * 255),
                (byte)(UMath.Clamp01(p.b) * 255),
                (byte)(UMath.Clamp01(p.a) * 255)
                );
        }
    }

    public struct Pixelf
    {
        public float b;
        public float a;
        public float r;
        public float g;
        public Pixelf(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            // Alpha defaults to 1, which converts to 255 in Pixel.
            this.a = 1;
        }

        public Pixelf(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    class JALTANIAImageException : Exception
    {
        public JALTANIAImageException()
        {
        }

        public JALTANIAImageException(string message)
            : base(message)
        {
        }
    }

    public unsafe class UImage
    {
        /// <summary>
        /// Points at the first pixel byte; it is null when the internal constructor skipped
        /// allocation and SetImgPtr has not run.
        /// </summary>
        public unsafe byte* imgData = null;
        byte[] m_data;
        private readonly int m_width = 0;
        private readonly int m_height = 0;
        private readonly int m_length = 0;
        private readonly ImageFormat m_format;

        public unsafe UImage(int width, int height, ImageFormat imageFormat)
        {
            this.m_width = width;
            this.m_height = height;
            this.m_length = m_width * m_height;
            this.m_format = imageFormat;
            // The array is allocated pinned, so the garbage collector never moves it and imgData
            // stays valid after the fixed block ends. A zero width or height gives an empty array,
            // and taking &m_data[0] then throws.
            this.m_data = GC.AllocateArray<byte>(this.m_length * (int)m_format, true);
            fixed (byte* ptr=&this.m_data[0])
            {
                this.imgData = ptr;
            }
        }

        internal unsafe UImage(int width, int height, ImageFormat imageFormat, bool createData)
        {
            this.m_width = width;
            this.m_height = height;
            this.m_length = m_width * m_height;
            this.m_format = imageFormat;
            if (createData)
            {
                this.m_data = GC.AllocateArray<byte>(this.m_length * (int)m_format, true);
                fixed (byte* ptr = &this.m_data[0])
                {
                    this.imgData = ptr;
                }
            }
        }

        public int width
        {
            get
            {
                return m_width;
            }
        }
        public int height
        {
            get
            {
                return m_height;
            }
        }
        public int length
        {
            get {
                return m_width * m_height;
            }
        }
        public ImageFormat imgFmt
        {
            get
            {
                return m_format;
            }
        }

        /// <summary>
        /// Drops the managed array and points at ptr instead. The image does not own that memory,
        /// so it must stay alive as long as this image uses it.
        /// </summary>
        internal void SetImgPtr(byte* ptr)
        {
            this.m_data = null;
            this.imgData = ptr;
        }

        public virtual UImage Copy()
        {
            // The copy always gets its own pinned buffer, even when the source uses outside
            // memory.
            UImage newOne = new UImage(m_width, m_height, m_format);
            // Copies from imgData, which also points at the data that SetImgPtr gave; an image
            // with no data at all gives a blank copy.
            if (this.imgData != null)
                Buffer.MemoryCopy(this.imgData, newOne.imgData, m_length * (int)m_format, m_length * (int)m_format);
            return newOne;
        }
    }
}
