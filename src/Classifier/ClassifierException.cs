/*
 * Exception the classifiers throw when used wrongly, such as classifying before training or adding
 * a mismatched instance.
 */
using System;

namespace iText.Classifier {
	public class ClassifierException : ITextException {
		public ClassifierException() {}
		public ClassifierException (string message):base(message) {}
		public ClassifierException (string message, Exception innerException):base(message,innerException) {}
	}
}
