/*
 * Defines four integer-backed options, with None as the zero default.
 */
namespace DataBaseLib {
	public enum NumberSplitterType : int {
		None = 0,
		Dot = 1,
		Space = 2,
		Comma = 3,
	}
}
