/*
 * Solves a nonogram-style level by repeated line deduction and reports how far it got. Each pass
 * computes, for every incomplete row and column of every colour slot, the leftmost and rightmost
 * start each clue group can take. From those bounds it emits moves: colour the overlap cells and
 * put dots in cells no group can reach. All moves from one pass are applied to the shared
 * LevelProgress before the next pass reads it. AutoComplete repeats passes until one yields no
 * moves, then checks every line and counts the cells still unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UtilsLib;

namespace MosaicStateLib {

	public class BotController {

		private readonly LevelProgress LevelProgress;

		public BotController(LevelProgress levelProgress) {
			LevelProgress = levelProgress;
		}

		/// <summary>
		/// Builds a fresh LevelProgress with a FakeMosaicProfileManager and hands it back through
		/// the out parameter, so the caller can inspect the solved state.
		/// </summary>
		public static LevelCheck CheckLevel(LevelData levelData, LevelNumber levelNumber, GameplayMode gameplayMode, out LevelProgress levelProgress, DataBase dataBase) {			
			levelProgress = new LevelProgress(levelData, levelNumber, true, gameplayMode, new FakeMosaicProfileManager(), dataBase);
			var botController = new BotController(levelProgress);
			return botController.AutoComplete();
		}

		public LevelCheck AutoComplete() {
			int iterationCount = 0;
			bool iterationResult = false;
			// The pass that finds no moves is counted too, so a level solved in two productive
			// passes reports three.
			do { 
				iterationCount++;
				iterationResult = MakeIteration();
			} while (iterationResult);			
			string log = String.Empty;
			bool groupCheckResult = true;
			int unknownCellCount = 0;
			foreach (var s in LevelProgress.ColorProgressList.TraverseWithSetIndex()) {
				var currentIndex = s.Index;

				foreach (var rp in s.Object.RowProgressList) {
					// A line with more than six groups clears GroupCheckResult but does not stop
					// the scan.
					if (rp.GroupProgressList.Count > 6) {
						groupCheckResult = false;
						log += String.Format("ERROR: Row = {0}, SetColor = {1}, Group count = {2} \n", rp.Index.Value + 1, currentIndex.Value +1 , rp.GroupProgressList.Count);
					}

					if (!rp.Completed) {
						log += String.Format("ERROR: Row not completed. Row = {0}, SetColor = {1}\n", rp.Index.Value + 1, currentIndex.Value + 1);
					}
				}

				foreach (var cp in s.Object.ColumnProgressList) {
					if (cp.GroupProgressList.Count > 6) {
						groupCheckResult = false;
						log += String.Format("ERROR: Column = {0}, SetColor = {1}, Group count = {2} \n", cp.Index.Value + 1, currentIndex.Value + 1, cp.GroupProgressList.Count);
					}

					if (!cp.Completed) {
						log += String.Format("ERROR: Column not completed. Column = {0}, SetColor = {1}\n", cp.Index.Value + 1, currentIndex.Value + 1);
					}
				}
				
				// The whole grid is scanned once per colour slot, so the total adds up the unknown
				// cells of every colour.
				foreach (Index2<LevelGrid> coord in LevelProgress.LevelData.LevelGrid) {
					if (LevelProgress.IsUnknown(coord, currentIndex)) {
						unknownCellCount++;
					}
				}
			}
			// With no unknown cells left the progress must report completion; otherwise the state
			// is inconsistent.
			if (unknownCellCount == 0 && (!LevelProgress.Completed)) {
				throw new System.Exception("Level completed but line not completed");
			}
			// This line is appended even when the count is zero.
			log += String.Format("ERROR: Unknown cell count. Count = {0}\n", unknownCellCount);
			return new LevelCheck(iterationCount, LevelProgress.Completed, log, groupCheckResult);
		}

		/// <summary>
		/// Moves come from the state as it was before this pass, so a cell reached by both its row
		/// and its column may appear twice.
		/// </summary>
		public List<BotMove> CalcIteration() {
			var moveList = new List<BotMove>();

			foreach (var c in LevelProgress.ColorProgressList) {
				
				foreach (var rp in c.RowProgressList) {
					if (!rp.Completed) {						
						var botMoveList = CalcRow(c.ColorIndex, rp.Index);
						moveList.AddRange(botMoveList);
					}
				}

				foreach (var cp in c.ColumnProgressList) {
					if (!cp.Completed) {
						var botMoveList = CalcColumn(c.ColorIndex, cp.Index);
						moveList.AddRange(botMoveList);
					}
				}
			}
			
			return moveList;
		}

		/// <summary>
		/// Same scan as the parameterless overload, but appends into a caller-supplied list.
		/// </summary>
		public void CalcIteration(List<BotMove> list) {
			foreach (var c in LevelProgress.ColorProgressList) {
				CalcIterationColor(list, c);
			}
		}

		public void CalcIterationColor(List<BotMove> list, ColorProgress colorProgress) {
			foreach (var rp in colorProgress.RowProgressList) {
				if (!rp.Completed) {						
					var botMoveList = CalcRow(colorProgress.ColorIndex, rp.Index);
					list.AddRange(botMoveList);
				}
			}

			foreach (var cp in colorProgress.ColumnProgressList) {
				if (!cp.Completed) {
					var botMoveList = CalcColumn(colorProgress.ColorIndex, cp.Index);
					list.AddRange(botMoveList);
				}
			}
		}

		/// <summary>
		/// Returns true when this pass produced at least one move, which is what keeps AutoComplete
		/// looping.
		/// </summary>
		public bool MakeIteration() {
			bool iterationResult = false;
			var moveList = CalcIteration();
			foreach (var m in moveList) {
				bool moveApplied = false;
				// MakeMove is called again until the First flag of its result reports that the
				// move was applied.
				do {
					var moveResult = LevelProgress.MakeMove(m);
					moveApplied = moveResult.First;
				} while (!moveApplied);
				iterationResult = true;
			}
			return iterationResult;
		}

		public List<BotMove> CalcRow(Index1<LevelColorSlot> colorIndex, Index1<LevelRow> row) {
			var lineProgress = LevelProgress.ColorProgressList.Get(colorIndex).RowProgressList.Get(row);
			var lineCellInfo = new RowCellInfo(row, colorIndex, LevelProgress);
			return CalcLine(colorIndex, lineProgress, lineCellInfo);
		}

		public List<BotMove> CalcColumn(Index1<LevelColorSlot> colorIndex, Index1<LevelColumn> column) {
			var lineProgress = LevelProgress.ColorProgressList.Get(colorIndex).ColumnProgressList.Get(column);
			var lineCellInfo = new ColumnCellInfo(column, colorIndex, LevelProgress);
			return CalcLine(colorIndex, lineProgress, lineCellInfo);
		}

		/// <summary>
		/// Fills in each group's MinPosition and MaxPosition, then turns those bounds into moves.
		/// The results of the two CalcMinPosition calls are not checked.
		/// </summary>
		public List<BotMove> CalcLine<T1>(Index1<LevelColorSlot> colorIndex, LineProgress<T1> lineProgress, LineCellInfo lineCellInfo) {
			var botMoveList = new List<BotMove>();
			var positionList = Enumerable.Range(0, lineProgress.Length);
			// The left-to-right scan sets each group's leftmost possible start as MinPosition.
			CalcMinPosition(colorIndex, lineCellInfo, new LispList<int>(positionList), new LispList<GroupProgress>(lineProgress.GroupProgressList), new GroupPositionController(true));
			// The right-to-left scan walks both the cells and the groups reversed and sets each
			// group's rightmost possible start as MaxPosition.
			CalcMinPosition(colorIndex, lineCellInfo, new LispList<int>(positionList.Reverse()), new LispList<GroupProgress>(Enumerable.Reverse(lineProgress.GroupProgressList)), new GroupPositionController(false));

			// Cells from the rightmost start to the leftmost end are covered by every placement;
			// e.g. length 10, count 7, Min 0, Max 3 gives cells 3..6.
			foreach (var g in lineProgress.GroupProgressList) {
				GenerateBotMove(lineCellInfo, botMoveList, g.MaxPosition, g.MinPosition + g.Count - 1, colorIndex, ClickAction.SetColor);
			}

			if (lineProgress.GroupProgressList.Count >= 2) {
				// Between neighbouring groups, cells after the first group's rightmost end and
				// before the second's leftmost start are dots.
				foreach (var pair in Helper.TraversePair(lineProgress.GroupProgressList)) {
					var g1 = pair.First;
					var g2 = pair.Second;
					GenerateBotMove(lineCellInfo, botMoveList, g1.MaxPosition + g1.Count, g2.MinPosition - 1, colorIndex, ClickAction.SetDot);
				}
			}

			// Cells before the first group's leftmost start and after the last group's rightmost
			// end are dots as well.
			if (lineProgress.GroupProgressList.Any()) {
				var g1 = lineProgress.GroupProgressList.First();
				GenerateBotMove(lineCellInfo, botMoveList, 0, g1.MinPosition - 1, colorIndex, ClickAction.SetDot);

				var g2 = lineProgress.GroupProgressList.Last();
				GenerateBotMove(lineCellInfo, botMoveList, g2.MaxPosition + g2.Count , lineProgress.Length - 1, colorIndex, ClickAction.SetDot);	
			}
			
			return botMoveList;
		}

		/// <summary>
		/// Walks positions position1..position2 inclusive and adds a move only for unknown cells;
		/// an empty or inverted range adds nothing.
		/// </summary>
		private void GenerateBotMove(LineCellInfo lineCellInfo, List<BotMove> botMoveList, int position1, int position2, Index1<LevelColorSlot> colorIndex, ClickAction clickAction) {
			var length = position2 - position1 + 1;
			if (length > 0) {
				foreach (var i in Enumerable.Range(position1, length)) {
					if (lineCellInfo.CellUnknown(i)) {
						botMoveList.Add(new BotMove(lineCellInfo.GetCellCoord(i), colorIndex, clickAction));
					}
				}
			}			
		}

		/// <summary>
		/// Backtracking placement: positionList holds the remaining cells in scan order. Each group
		/// takes the first start that fits, and the rest are placed recursively after it. Returns
		/// whether a full placement exists, and records the chosen starts through the controller.
		/// </summary>
		private bool CalcMinPosition(Index1<LevelColorSlot> colorIndex, LineCellInfo lineCellInfo, LispList<int> positionList, LispList<GroupProgress> groupProgressList, GroupPositionController groupPositionController) {
			// With no groups left, success requires that no remaining cell is already known to
			// have this colour.
			if (groupProgressList.IsNil()) {
				foreach (var positionSublist in positionList.TraverseSublist()) {
					var position = positionSublist.GetHead(0);
					if (!lineCellInfo.CellUnknown(position) && lineCellInfo.CellColor(position).IsEqual(colorIndex)) {
						return false;
					}
				}
				return true;
			}
			else {
				var groupProgress = groupProgressList.GetHead(0);
				var groupCount = groupProgress.Count;
				// A completed group stays at its TruePosition; the scan resumes after its cells
				// plus one separator cell.
				if (groupProgress.Completed) {
					groupPositionController.SetTruePosition(groupProgress);
					return CalcMinPosition(colorIndex, lineCellInfo, positionList.FindSublist(groupPositionController.GetTruePosition(groupProgress)).GetSublist(groupCount + 1), groupProgressList.GetTail(0), groupPositionController);
				}
				else {					
					foreach (var positionSublist in positionList.TraverseSublist()) {
						// The group fits here if its next groupCount cells are unknown or this
						// colour, and the cell after them is absent, unknown or known to be
						// another colour.
						bool cellGroupMatchCondition1 = Helper.Traverse(groupCount).All(i => lineCellInfo.CellUnknown(positionSublist.GetHead(i)) || lineCellInfo.CellColor(positionSublist.GetHead(i)).IsEqual(colorIndex));
						bool cellGroupMatchCondition2 = positionSublist.GetLength() <= groupCount || lineCellInfo.CellUnknown(positionSublist.GetHead(groupCount)) || lineCellInfo.CellColor(positionSublist.GetHead(groupCount)).NotEqual(colorIndex);
						if (cellGroupMatchCondition1 && cellGroupMatchCondition2) {
							groupPositionController.SetPosition(groupProgress, positionSublist.GetHead(0));
							// Skipping groupCount + 1 cells leaves at least one separator before
							// the next group.
							var result = CalcMinPosition(colorIndex, lineCellInfo, positionSublist.GetSublist(groupCount + 1), groupProgressList.GetTail(0), groupPositionController);
							if (result) {
								return true;
							}
						}						
						var position = positionSublist.GetHead(0);
						// A known cell of this colour cannot be passed over uncovered, so no later
						// start can work.
						if (!lineCellInfo.CellUnknown(position) && lineCellInfo.CellColor(position).IsEqual(colorIndex)) {
							return false;
						}
					}					
					return false;					
				}
			}
		}

	}

	public struct BotMove {
		public Index2<LevelGrid> CellCoord;
		public Index1<LevelColorSlot> SelectedColorIndex;
		public ClickAction ClickAction;

		public BotMove(Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> selectedColorIndex, ClickAction clickAction) {
			CellCoord = cellCoord;
			SelectedColorIndex = selectedColorIndex;
			ClickAction = clickAction;
		}
		
	}

	/// <summary>
	/// Maps a position found in either scan direction onto the group's left-to-right bounds.
	/// </summary>
	public class GroupPositionController {
		private readonly bool LeftAligned;

		public GroupPositionController(bool leftAligned) {
			LeftAligned = leftAligned;
		}

		public void SetTruePosition(GroupProgress groupProgress) {
			if (LeftAligned) {
				groupProgress.MinPosition = groupProgress.TruePosition;
			}
			else {
				groupProgress.MaxPosition = groupProgress.TruePosition;
			}
		}

		public void SetPosition(GroupProgress groupProgress, int position) {
			if (LeftAligned) {
				groupProgress.MinPosition = position;
			}
			else {
				// In the reversed scan the position found is the group's last cell; e.g. count 3
				// ending at 9 gives MaxPosition 7.
				groupProgress.MaxPosition = position - groupProgress.Count + 1;
			}
		}

		public int GetTruePosition(GroupProgress groupProgress) {
			if (LeftAligned) {
				return groupProgress.TruePosition;
			} else {
				// Returns the group's end cell, because the reversed position list is searched
				// from that end.
				return groupProgress.TruePosition + groupProgress.Count - 1;
			}
		}
	}

	/// <summary>
	/// Completeness holds LevelProgress.Completed; GroupCheckResult is false when any line had more
	/// than six groups.
	/// </summary>
	public class LevelCheck {
		public int IterationCount;
		public bool Completeness;
		public string Log;
		public bool GroupCheckResult;

		public LevelCheck(int iterationCount, bool completeness, string log, bool groupCheckResult) {
			IterationCount = iterationCount;
			Completeness = completeness;
			Log = log;
			GroupCheckResult = groupCheckResult;
		}
	}

}
