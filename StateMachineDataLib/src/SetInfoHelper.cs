/*
 * Exposes static fields that are created once, when the class is first used, and none of them is
 * readonly.
 */
using System.Collections.Generic;
using DataBaseLib;

namespace StateMachineDataLib
{
	/// <summary>
	/// Process-wide index sets and bonus lists. Every reader shares the same values.
	/// </summary>
	public static class SetInfoHelper
	{
		/// <summary>
		/// The array and the list hold the same two bonus types but are separate objects, so
		/// changing one does not change the other.
		/// </summary>
		public static BonusType[] StoreBonusType = { BonusType.Eye, BonusType.Area };
		public static List<BonusType> OnlyBonusType = new List<BonusType> { BonusType.Eye, BonusType.Area };

		/// <summary>
		/// Reassigning any of these fields replaces it for every later reader.
		/// </summary>
		public static PaletteSlot PaletteSlot = new PaletteSlot();
		public static LevelColorSlot LevelColorSlot = new LevelColorSlot();
		public static EpisodeSet EpisodeSet = new EpisodeSet();
		public static SublevelSet SublevelSet = new SublevelSet();
		public static DirectionSet DirectionSet = new DirectionSet();
		public static HelpPageSet HelpPageSet = new HelpPageSet();
		public static ProfileSet ProfileSet = new ProfileSet();
		public static MoreGameSetInfo MoreGameSetInfo = new MoreGameSetInfo();
		public static CrystalSet CrystalSet = new CrystalSet();
		public static DotSet DotSet = new DotSet();
	}
}
