/*
 * Describes one media stream as filled in by jaltaniaMedia_GetStreamInfo during MediaSource.Open.
 * It keeps raw ints, floats and a string pointer, which the properties cast to MediaType,
 * MediaCodecID, PixelFormat, Point2D and string. The src fields describe the stream as stored and
 * are read-only; only the dst size and pixel format can be set.
 */
using JALTANIA.Utility;
using MediaType = JALTANIA.Lib.FFMPEG.AVMediaType;
using PixelFormat = JALTANIA.Lib.FFMPEG.AVPixelFormat;

namespace JALTANIA.Media {
    public struct MediaStreamInfo {
		internal int m_id;

		internal int m_mediaType;

		internal int m_src_frameWidth;

		internal int m_src_frameHeight;

		internal int m_src_pixFormat;

		internal int m_dst_frameWidth;

		internal int m_dst_frameHeight;

		internal int m_dst_pixFormat;

		internal float m_frameRate;

		internal float m_frameCount;

		/// <summary>
		/// Converted to a new string on every read of codecName.
		/// </summary>
		internal System.IntPtr m_codecName;

		internal int m_codecId;

		public int id
		{
			get
			{
				return m_id;
			}
		}

		public MediaType mediaType => (MediaType)m_mediaType;

		public string codecName => UnsafeTool.PtrToString(m_codecName);

		public MediaCodecID codecId => (MediaCodecID)m_codecId;

		public Point2D srcFrameSize => new Point2D(m_src_frameWidth,m_src_frameHeight);

		/// <summary>
		/// Writes both dst size fields at once; dstFrameWidth and dstFrmaeHeight set the same
		/// fields one at a time.
		/// </summary>
		public Point2D dstFrameSize
        {
			get { return new Point2D (m_dst_frameWidth, m_dst_frameHeight);}
			set { m_dst_frameWidth = value.x;m_dst_frameHeight=value.y;}
        }

		public int srcFrameWidth
		{
			get
			{
				return m_src_frameWidth;
			}
		}

		public int srcFrameHeight
		{
			get
			{
				return m_src_frameHeight;
			}
		}

		public int dstFrameWidth
		{
			get
			{
				return m_dst_frameWidth;
			}
			set
			{
				m_dst_frameWidth = value;
			}
		}

		public int dstFrmaeHeight
		{
			get
			{
				return m_dst_frameHeight;
			}
			set
			{
				m_dst_frameHeight = value;
			}
		}

		public PixelFormat srcPixFormat
		{
			get
			{
				return (PixelFormat)m_src_pixFormat;
			}
		}

		public PixelFormat dstPixFormat
		{
			get
			{
				return (PixelFormat)m_dst_pixFormat;
			}
			set
			{
				m_dst_pixFormat = (int)value;
			}
		}

		public float frameRate
		{
			get
			{
				return m_frameRate;
			}
		}

		public float frameCount
		{
			get
			{
				return m_frameCount;
			}
		}
    }

	/// <summary>
	/// A stream's codec id as the native library gives it (FFmpeg's number); only NONE (0) has a name here,
	/// any other codec is its bare number (codecName gives its name).
	/// </summary>
	public enum MediaCodecID {
		NONE
	}
}
