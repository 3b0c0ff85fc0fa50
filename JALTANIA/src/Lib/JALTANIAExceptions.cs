/*
 * Internal exception types for math and media errors, each passing an optional message to
 * Exception with no extra data.
 */
using System;

namespace JALTANIA.Lib {
	internal class JALTANIAMathException : Exception
	{
		public JALTANIAMathException() : base() { }
		public JALTANIAMathException(string message) : base(message) { }
	}

	internal class JALTANIAMediaException : Exception
	{
		public JALTANIAMediaException() : base() { }
		public JALTANIAMediaException(string message) : base(message) { }
	}
}
