/*
 * Enumerates bonus kinds with explicit numeric codes; no member takes 3 or 4.
 */
namespace DataBaseLib
{
	public enum BonusType
	{
		None = 0,
		Eye = 1,
		Area = 2,
		Life = 5,
		Star = 6,
		PlusMove = 7,
		RemoveCount = 8,
	}
}
