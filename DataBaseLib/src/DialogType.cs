/*
 * Enumerates dialog kinds, with None as the zero default value.
 */
namespace DataBaseLib
{
	public enum DialogType
	{
		None = 0,
		Intro = 1,
		Episode = 2,
		Final = 3,
		PlaygroundGreeting = 4,
	}
}
