/*
 * Defines two integer-backed platforms; numbering starts at one, so zero names none.
 */
namespace DataBaseLib {
	public enum PlatformType : int {
		Bigfish = 1,
		Ios = 2,
	}
}
