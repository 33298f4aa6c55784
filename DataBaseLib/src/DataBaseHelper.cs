/*
 * Holds shared integer counts for episodes, sublevels and palette slots.
 */
namespace DataBaseLib
{
	public static class DataBaseHelper
	{
		public const int EpisodeCount = 14;
		public const int SublevelCount = 10;
		public const int PaletteSlotCount = 20;
	}
}
