/*
 * Internal exception type that only passes a message to the base Exception.
 */
using System;

namespace JALTANIA.Lib {
	internal class JALTANIAException : Exception
	{
		public JALTANIAException(string message) : base(message)
		{
		}
	}
}
