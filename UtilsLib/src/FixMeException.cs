/*
 * Declares an exception type with only a parameterless constructor.
 */
namespace UtilsLib {
	using System;

	public class FixMeException : Exception {
		public FixMeException() {
		}
	}
}
