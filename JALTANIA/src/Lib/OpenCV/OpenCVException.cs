/*
 * Exception type raised by the OpenCV wrappers, carrying only a message.
 */
using System;

namespace JALTANIA.Lib.OpenCV
{
    public class OpenCVException : Exception
    {
        public OpenCVException(string message) :base(message)
        {

        }
    }
}
