/*
 * Opens a media file through the native FFMPEG wrapper and hands out stream objects bound to its
 * native source handle. OpenFile closes any previous source first, stores the handle and file
 * info, and throws on failure, so a constructed decoder always has a file open. GetStream and
 * FindStream copy the current handle into each FFMPEGMediaStream, which uses it for its own native
 * calls.
 */
using System.IO;

namespace JALTANIA.Lib.FFMPEG
{
    public sealed class FFMPEGMediaDecoder
    {
        bool _isOpenedFile = false;
        FileInfo _fileInfo;

        public bool isFileOpened => _isOpenedFile;
        /// <summary>
        /// Keeps returning the last opened path after CloseMedia, because _fileInfo is not cleared.
        /// </summary>
        public string openedFilePath => _fileInfo.FullName;

        public int streamCount
        {
            get
            {
                if (!FFMPEGLib.isLibAvailable)
                    throw new FFMPEGExeption("Lib Not Available!");

                if (_handle != -1)
                    return ffmpeg.jaltaniaFFMPEG_MediaSource_StreamCount(_handle);

                return 0;
            }
        }
        /// <summary>
        /// -1 means no source is open; streamCount returns 0 in that state.
        /// </summary>
        int _handle = -1;

        public FFMPEGMediaDecoder (string file)
        {
            OpenFile(file);
        }

        public bool OpenFile(string file)
        {
            if (!FFMPEGLib.isLibAvailable)
                throw new FFMPEGExeption("Lib Is Not Available!");

            CloseMedia();
            _handle = ffmpeg.jaltaniaFFMPEG_MediaSource_OpenMedia(file);
            if (_handle > -1)
            {
                _isOpenedFile = true;
                _fileInfo = new FileInfo(file);
            }
            else
                throw new FFMPEGExeption(FFMPEGLib.errorText);

            return _isOpenedFile;
        }

        public FFMPEGMediaStream GetStream(int id)
        {
            if (!FFMPEGLib.isLibAvailable)
                throw new FFMPEGExeption("Lib Not Available!");

            int streamHandle = ffmpeg.jaltaniaFFMPEG_MediaSource_GetStream(_handle, id);
            if (streamHandle <= -1)
                throw new FFMPEGExeption("Stream Not Found");

            // The stream copies this decoder's handle value now; a later CloseMedia or OpenFile
            // here does not update streams already handed out.
            FFMPEGMediaStream stream = new FFMPEGMediaStream()
            {
                m_srcHandle = _handle,
                m_handle = streamHandle
            };
            return stream;
        }

        public FFMPEGMediaStream FindStream(AVMediaType streamType)
        {
            if (!FFMPEGLib.isLibAvailable)
                throw new FFMPEGExeption("Lib Not Available!");

            int id = ffmpeg.jaltaniaFFMPEG_MediaSource_FindStream(_handle, streamType);
            if (id < 0)
                throw new FFMPEGExeption("Stream No Found");
            // The value found here goes into m_handle just as the GetStream handle does, so both
            // kinds of stream are used the same way afterwards.
            FFMPEGMediaStream stream = new FFMPEGMediaStream()
            {
                m_srcHandle = _handle,
                m_handle = id
            };
            return stream;
        }

        public void CloseMedia()
        {
            if (_isOpenedFile)
            {
                ffmpeg.jaltaniaFFMPEG_MediaSource_CloseMedia(_handle);
                _handle = -1;
                _isOpenedFile = false;
            }
        }

    }
}
