/*
 * Exception type thrown by the FFMPEG wrappers, carrying only a message.
 */
using System;

namespace JALTANIA.Lib.FFMPEG
{
    internal class FFMPEGExeption : Exception
    {
        public FFMPEGExeption(string message) : base(message)
        {

        }
    }
}
