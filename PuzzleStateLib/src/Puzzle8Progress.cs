/*
 * Holds the swap puzzle's state: Array stores, for each RightCoord cell, the RealCoord index now
 * in it, and SelectedTileCoord remembers one picked cell. The constructor fills the array with the
 * identity layout and then shuffles it with random swaps. A turn is Select, then CanMove to test a
 * second cell, then Move, which swaps the two cells, clears the pick, checks completion and
 * returns the effects to play; Deselect drops a pick without moving. The puzzle is solved when
 * every cell again holds its own coordinate.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System;
using System.Linq;
using UtilsLib;

namespace PuzzleStateLib
{
	class Puzzle8Progress: PuzzleProgress<Puzzle8StartSettings>
	{
		public RightCoord SetInfo;
		public Array2<RightCoord, Index2<RealCoord>> Array;
		public Maybe<Index2<RightCoord>> SelectedTileCoord;

		public Puzzle8Progress(Random random, Puzzle8StartSettings startSettings): base(startSettings)
		{
			StartSettings = startSettings;
			SetInfo = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
			Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfo);
			// Starts with nothing picked, so Move must not be called until Select has set a cell.
			SelectedTileCoord.SetToNull();
			Generate(random);
		}

		void Generate(Random random)
		{
			var exceptList = Array.TraverseIndex().ToList();
			foreach(var position in Array.TraverseIndex())
			{
				// Identity layout first: cell (r, c) holds real (r, c), which is the exact state
				// IsComplete looks for.
				Array.Set(position, new Index2<RealCoord>(position.Value1, position.Value2));
			}
			// Iteration sets how many random swaps shuffle the identity layout.
			foreach(var _ in Helper.Traverse(StartSettings.Iteration))
			{
				var position1 = Helper.GetRandom(exceptList, random);
				var position2 = Helper.GetRandom(exceptList, random);
				ArrayHelper.Swap<Index2<RightCoord>, Index2<RealCoord>>(Array, position1, position2);
			}
		}

		public FxProcess Select(Index2<RightCoord> coord)
		{
			// A new pick replaces any earlier one.
			SelectedTileCoord = ArrayHelper.Just(coord);
			return new SelectPuzzleFxProcess(coord);
		}


		public FxProcess Deselect()
		{
			SelectedTileCoord.SetToNull();
			return new DeselectPuzzleFxProcess();
		}

		public MoveResult Move(Index2<RightCoord> coord)
		{
			// Reads the picked cell, so Select must have been called first; tmp and tmp2 keep both
			// cells after the pick is cleared.
			var tmp = SelectedTileCoord.Value;
			var tmp2 = coord;
			Array.Swap(tmp, tmp2);
			SelectedTileCoord.SetToNull();
			// Completion is checked on the swapped array before the effects are built.
			CheckComplete();
			
			var moveResult = new MoveResult();
			// The swap effect carries the after-swap contents: for cells A and B, Array.Get(A) is
			// now B's old value and Array.Get(B) is A's old value.
			var p1 = moveResult.Add(new SwapPuzzleFxProcess(tmp, tmp2, Array.Get(tmp), Array.Get(tmp2)));
			var p2 = moveResult.Add(new TimeoutFxProcess(1f, FxProcess.GroupType.PuzzleSimple));
			// The one-second timeout is chained to start after the swap effect.
			p2.StartAfter(p1);
			return moveResult;
		}
		/// <summary>
		/// True only when a cell is picked, the target is a different cell, and the RealCoord
		/// values in the two cells share a row or a column; for example real (1,0) and (1,3) pass,
		/// while (1,0) and (2,3) fail.
		/// </summary>
		public bool CanMove(Index2<RightCoord> coord)
		{
			if(SelectedTileCoord.IsJust)
			{
				if(CompareHelper.NotEqual(SelectedTileCoord.Value, coord))
				{
					var realCoordSelected = Array[SelectedTileCoord.Value];
					var realCoord = Array[coord];
					return realCoordSelected.Row == realCoord.Row || realCoordSelected.Column == realCoord.Column;
				}
			}
			return false;
		}

		/// <summary>
		/// True only when a cell is picked and it is this cell.
		/// </summary>
		public bool SelectedSame(Index2<RightCoord> coord)
			=>SelectedTileCoord.IsJust && CompareHelper.IsEqual(SelectedTileCoord.Value, coord);

		public override bool IsComplete()
		{
			// Solved when every cell's index, converted to RealCoord, equals the value stored
			// there.
			var all = Array.TraverseWithSetIndex()
				.All(pair=>
				{
					var index = pair.Index;
					return index.ToOtherIndex<RealCoord>() ==  pair.Object;
				});
			return all;
		}
	}
}
