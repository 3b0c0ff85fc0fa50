/*
 * Wraps one stream of an open native media source, identified by the source and stream handles the
 * decoder fills in; it queries stream info, initializes the stream, sets up output and decodes
 * frames, turning failed Initialize and SetupOutput calls into FFMPEGExeption with the native
 * error text.
 */
namespace JALTANIA.Lib.FFMPEG
{
    public class FFMPEGMediaStream
    {
        internal int m_srcHandle = -1;
        internal int m_handle = -1;

        FFMPEGMediaStreamInfo m_info;

        public unsafe FFMPEGMediaStreamInfo streamInfo
        {
            get
            {
                if (!FFMPEGLib.isLibAvailable)
                    throw new FFMPEGExeption("Lib is Not Available!");

                unsafe
                {
                    // m_info is a field of a heap object, so it is pinned while the native side
                    // writes through the pointer; every read of streamInfo queries again and
                    // returns a copy.
                    fixed (FFMPEGMediaStreamInfo *ptr = &m_info)
                    {
                        ffmpeg.jaltaniaFFMPEG_MediaStream_GetInfo(m_srcHandle, m_handle, ptr);
                    }
                }
                return m_info;
            }
        }

        public void Initialize()
        {
            if (!FFMPEGLib.isLibAvailable)
                throw new FFMPEGExeption("Lib is Not Available!");
            if (!ffmpeg.jaltaniaFFMPEG_MediaStream_Initialize(m_srcHandle,m_handle))
                throw new FFMPEGExeption(FFMPEGLib.errorText);
        }

        public unsafe void SetupOutput(FFMPEGOutputParam param)
        {
            // param is a by-value copy on the stack, so its address can be passed without pinning.
            if (!ffmpeg.jaltaniaFFMPEG_MediaStream_SetupOutput(m_srcHandle, m_handle, &param))
                throw new FFMPEGExeption(FFMPEGLib.errorText);
        }

        public unsafe void GetFrame(ref FFMPEGFrameData data)
        {
            ffmpeg.jaltaniaFFMPEG_MediaStream_DecodeNextFrame(m_srcHandle, m_handle, data.data, data.lineSize);
        }

    }
}
