/*
 * Base exception of the library, derived from ApplicationException; ClassifierException extends
 * it.
 */
using System;

namespace iText {
	public class ITextException : ApplicationException {
		public ITextException() {}
		public ITextException (string message):base(message) {}
		public ITextException (string message, Exception innerException):base(message,innerException) {}
	}
}
