/*
 * Exception type carrying only a message, visible only inside this assembly.
 */
using System;

namespace JALTANIA.Lib.Yepp
{
    internal class YeppException : Exception
    {
        public YeppException(String message)
            : base(message)
        {

        }
    }
}
