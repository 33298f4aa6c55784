/*
 * Gathers gameplay constants and small grid helpers: bonus cell footprints, empty-colour checks,
 * bonus fill time by mode, and neighbour traversal over 2D indices. Orthogonal neighbours come
 * from mapping each DirectionSet index to a delta through ToDelta and adding it to a position.
 * Diagonal neighbours use a fixed list of four deltas. IsNear and IsNearDiagonal are built on
 * these traversals.
 */
using System.Collections.Generic;
using System.Linq;
using UtilsLib;
using DataBaseLib;
using GuiLib;
using CategoryTheoryLib;

namespace StateMachineDataLib {
	public static class GameplayHelper {

		public const int LevelLifeCount = 3;
		public const int LevelBonusCount = 16;

		/// <summary>
		/// Current: 5 min
		/// </summary>
		public const int EasyTotalBonusFillTimeSecond = 5 * 60;
		/// <summary>
		/// Current: 5 min
		/// </summary>
		public const int NormalTotalBonusFillTimeSecond = 5 * 60;
		/// <summary>
		/// Current: 10 min
		/// </summary>
		public const int ExpertTotalBonusFillTimeSecond = 10 * 60;

		public const int ProfileCount = 5;
		public static Index1<PaletteSlot> SettingsPaletIndex = new Index1<PaletteSlot>(5);

		public static Index1<EpisodeSet> MainEpisodeIndex = new Index1<EpisodeSet>(10);
		public static Index1<EpisodeSet> BonusEpisodeIndex = new Index1<EpisodeSet>(11);
		public static Index1<SublevelSet> PuzzleSublevelIndex = SetInfoHelper.SublevelSet.MaxIndex;



		public const int ColorCount = 6;
		public const int CrystalCount = 12;
		public const int DotCount = 12;
		public const int ColumnCount = 20;
		public const int RowCount = 15;
		public const int MainEpisodeCount = 10;
		public const int UnlockLevelStar = 2;

		/// <summary>
		/// Joins episode and sublevel with a dot, so episode 3, sublevel 7 gives "3.7".
		/// </summary>
		public static string GetSublevelTotalNumber(this LevelNumber levelNumber) {
			return string.Format("{0}.{1}", levelNumber.Episode, levelNumber.Sublevel);
		}

		public const int MaxGem = 3;
		public const int GemToUnlockBonus = 2;
		public const int MaxGroupCount = 6;
		public const int DirectionCount = 4;
		public const int MoneyCount = 5;
		public const int LifeCount = 2;
		public const int LevelMenuCrystal = 1;

		public static int GetEyeCellCount() {
			return 1;
		}

		/// <summary>
		/// Area gives a plus shape of five cells, the centre included. Eye gives no cells. Any
		/// other bonus type throws.
		/// </summary>
		public static IEnumerable<IndexDelta2<LevelGrid>> GetBonusCellList(this BonusType bonusType) {
			switch (bonusType) {
				case BonusType.Area:
					return GetAreaCellList();
				case BonusType.Eye:
					return GetEyeCellList();
				default:
					throw new ImpossibleCaseException();
			}
		}

		/// <summary>
		/// Offsets relative to the bonus's own cell: the centre, then the two neighbours along the
		/// first axis, then the two along the second.
		/// </summary>
		public static IEnumerable<IndexDelta2<LevelGrid>> GetAreaCellList() {
			yield return new IndexDelta2<LevelGrid>(0, 0);
			yield return new IndexDelta2<LevelGrid>(1, 0);
			yield return new IndexDelta2<LevelGrid>(-1, 0);
			yield return new IndexDelta2<LevelGrid>(0, 1);
			yield return new IndexDelta2<LevelGrid>(0, -1);
		}

		public static IEnumerable<IndexDelta2<LevelGrid>> GetEyeCellList() {
			yield break;
		}

		/// <summary>
		/// -1 is the same value that LevelColorSlot.EmptyColor returns to mark an empty cell.
		/// </summary>
		public static bool IsEmptyColor(this Index1<LevelColorSlot> index) {
			return index.Value == -1;
		}

		public static bool NotEmptyColor(this Index1<LevelColorSlot> index) {
			return index.Value != -1;
		}

		/// <summary>
		/// Easy and Zen return the Easy constant, and Normal and Expert return the Normal constant,
		/// so all four give 300 seconds. Other modes throw.
		/// </summary>
		public static int GetTotalBonusFillTimeSecond(GameplayMode gameplayMode) {
			switch (gameplayMode) {
				case GameplayMode.Easy:
					return EasyTotalBonusFillTimeSecond;
				case GameplayMode.Normal:
					return NormalTotalBonusFillTimeSecond;
				case GameplayMode.Expert:
					return NormalTotalBonusFillTimeSecond;
				case GameplayMode.Zen:
					return EasyTotalBonusFillTimeSecond;
				default:
					throw new ImpossibleCaseException();
			}
		}

		public static IEnumerable<IndexDelta2<T>> TraverseNearDelta<T>() {
			return SetInfoHelper.DirectionSet.Select(ToDelta<T>);
		}

		/// <summary>
		/// The direction value is taken modulo 4, so 5 maps to 1 and gives (0, 1). Directions 0 to
		/// 3 step (-1,0), (0,1), (1,0), (0,-1), so opposite directions differ by 2.
		/// </summary>
		public static IndexDelta2<T> ToDelta<T>(this Index1<DirectionSet> direction) {
			switch (direction.Value.Mod(DirectionCount)) {
				case 0:
					return new IndexDelta2<T>(-1, 0);
				case 1:
					return new IndexDelta2<T>(0, 1);
				case 2:
					return new IndexDelta2<T>(1, 0);
				case 3:
					return new IndexDelta2<T>(0, -1);
				default:
					throw new ImpossibleHappenException();
			}
		}


		/// <summary>
		/// Adds each of the four orthogonal deltas to the index. No range check is made here, so
		/// near an edge the results can fall outside the grid.
		/// </summary>
		public static IEnumerable<Index2<T>> TraverseNear<T>(Index2<T> index) {
			return TraverseNearDelta<T>().Select(index.Plus);
		}

		public static IEnumerable<Index2<T>> TraverseNearDiagonal<T>(Index2<T> index) {
			return TraverseNearDiagonalDelta<T>().Select(index.Plus);
		}

		public static IEnumerable<IndexDelta2<T>> TraverseNearDiagonalDelta<T>() {
			yield return new IndexDelta2<T>(-1, -1);
			yield return new IndexDelta2<T>(1, -1);
			yield return new IndexDelta2<T>(1, 1);
			yield return new IndexDelta2<T>(-1, 1);
		}

		/// <summary>
		/// True only when position2 is one of the four orthogonal neighbours. A position is never
		/// near itself, since (0,0) is not among the deltas.
		/// </summary>
		public static bool IsNear<T>(Index2<T> position1, Index2<T> position2) where T : SetInfo2<T> {
			return TraverseNear(position1).Any(p => CompareHelper.IsEqual(p, position2));
		}

		/// <summary>
		/// Same test as IsNear, but against the four diagonal neighbours.
		/// </summary>
		public static bool IsNearDiagonal<T>(Index2<T> position1, Index2<T> position2) where T : SetInfo2<T> {
			return TraverseNearDiagonal(position1).Any(p => CompareHelper.IsEqual(p, position2));
		}


		


		public static string GetPanelSpriteName(this Index1<PaletteSlot> index1) {
			return "07_panel_colour_" + Helper.Digit2(index1.Value);
		}

		/// <summary>
		/// Returns the sprite itself, looked up by the "small_digits_" name plus the count through
		/// Helper.Digit2.
		/// </summary>
		public static UnityEngine.Sprite GetDigitSpriteName(this SpriteReferenceMono spriteReferenceMono, int count) {
			return spriteReferenceMono.GetSprite("small_digits_" + Helper.Digit2(count));
		}

		public static Index1<CrystalSet> LevelMenuCrystalIndex = new Index1<CrystalSet>(1);

		public const int DefaultCrystalIndexValue = 0;
		public const int DefaultDotIndexValue = 0;
		public const GameplayMode DefaultGameplayMode = GameplayMode.Normal;
	}
}
