using System.Collections.Generic;
using DataBaseLib;

namespace StateMachineDataLib
{
	/// <summary>
	/// Process-wide static fields that hold default values until other code assigns them. Every
	/// reader shares the same values.
	/// </summary>
	public static class SetInfoHelper
	{
		public static BonusType[] StoreBonusType;
		public static List<BonusType> OnlyBonusType;

		public static PaletteSlot PaletteSlot;
		public static LevelColorSlot LevelColorSlot;
		public static EpisodeSet EpisodeSet;
		public static SublevelSet SublevelSet;
		public static DirectionSet DirectionSet;
		public static HelpPageSet HelpPageSet;
		public static ProfileSet ProfileSet;
		public static MoreGameSetInfo MoreGameSetInfo;
		public static CrystalSet CrystalSet;
		public static DotSet DotSet;
	}
}
