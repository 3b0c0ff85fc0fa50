/*
 * Exception thrown by CVUtility when a pixel array's length doesn't match the image.
 */
using System;

namespace JALTANIA.Unity.CV
{
    internal class CVException : Exception
    {
        public CVException(string message) : base(message){

        }
    }
}
