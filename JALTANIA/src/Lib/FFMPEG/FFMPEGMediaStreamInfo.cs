/*
 * Carries one media stream's properties as a value type, with fields for general, video and audio
 * data. The enum-typed properties store their values as plain ints and cast on every get and set,
 * so all the struct's fields are numbers. Copies are independent, as with any struct, so a changed
 * copy leaves the original as it was.
 */
namespace JALTANIA.Lib.FFMPEG
{
    public struct FFMPEGMediaStreamInfo
    {
        float m_frameRate;
        long m_frameCount;
        int m_streamType;
        int m_bitRate;
        int m_codecID;

        int m_video_width;
        int m_video_height;
        int m_video_pixFmt;

        int m_audio_sampleRate;
        int m_audio_channel;
        int m_audio_sampleFormat;

        public AVMediaType streamType
        {
            get
            {
                // Any int round-trips, including values with no named AVMediaType member.
                return (AVMediaType)m_streamType;
            }
            set
            {
                m_streamType = (int)value;
            }
        }

        public int bitRate
        {
            get
            {
               return  m_bitRate;
            }
            set
            {
                m_bitRate = value;
            }
        }

        public float frameRate
        {
            get
            {
                return m_frameRate;
            }
            set
            {
                m_frameRate = value;
            }
        }

        public long frameCount
        {
            get
            {
                return m_frameCount;
            }
            set
            {
                m_frameCount = value;
            }
        }

        public int video_width
        {
            get
            {
                return m_video_width;
            }
            set
            {
                m_video_width = value;
            }
        }

        public int video_height
        {
            get
            {
                return m_video_height;
            }
            set
            {
                m_video_height = value;
            }
        }

        /// <summary>
        /// As with streamType, the setter stores the enum's int value and the getter casts it back,
        /// so an unnamed pixel format value survives unchanged.
        /// </summary>
        public AVPixelFormat video_pixFmt
        {
            get
            {
                return (AVPixelFormat)m_video_pixFmt;
            }
            set
            {
                m_video_pixFmt = (int)value;
            }
        }
    }
}
