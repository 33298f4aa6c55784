/*
 * Holds the diagonal-swap puzzle's state: Array stores, for each RightCoord cell, a RealCoord
 * index. Generation starts from the identity layout and applies Iteration random swaps between
 * distinct cells of the same parity. Move checks CanMove, swaps the cells holding the two given
 * RealCoord values, checks completion again and returns a swap effect plus a short timeout. The
 * puzzle is solved when every stored RealCoord converts back to its own cell.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using System;
using System.Linq;
using UtilsLib;


namespace PuzzleStateLib
{
	class Puzzle9Progress: PuzzleProgress<Puzzle9StartSettings>
	{
		public RightCoord SetInfoRight;
		public RealCoord SetInfoReal;
		public Array2<RightCoord, Index2<RealCoord>> Array;
		public Maybe<Index2<RightCoord>> SelectedTileCoord;

		public Puzzle9Progress(Random random, Puzzle9StartSettings startSettings): base(startSettings)
		{
			SetInfoRight = new RightCoord(StartSettings.Row, StartSettings.Column, 0, 0);
			SetInfoReal = new RealCoord(StartSettings.Row, StartSettings.Column, 0, 0);
			Array = new Array2<RightCoord, Index2<RealCoord>>(SetInfoRight);
			SelectedTileCoord.SetToNull();
			Generate(random);
		}


		void Generate(Random random)
		{
			foreach(var position in SetInfoRight)
			{
				Array.Set(position, position.ToOtherIndex<RealCoord>());
			}
			foreach(var _ in Helper.Traverse(StartSettings.Iteration))
			{
				var position1 = SetInfoRight.GetRandom(random);
				Index2<RightCoord> position2;
				do
				{
					position2 = SetInfoRight.GetRandom(random);
				}
				while((IsOdd(position1) != IsOdd(position2) )|| position1 == position2);
				Array.Swap(position1, position2);
			}
		}

		/// <summary>
		/// Parity of row plus column: (1,2) gives 3, which is odd, and (2,2) gives 4, which is
		/// even.
		/// </summary>
		static bool IsOdd<T>(Index2<T> index)
		{
			return (index.Row + index.Column) % 2 == 1;
		}

		/// <summary>
		/// Decided entirely by ArrayHelper.IsNearDiagonal on the two RealCoord values.
		/// </summary>
		public bool CanMove(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
		{
			return ArrayHelper.IsNearDiagonal(realPosition1, realPosition2);
		}

		public MoveResult Move(Index2<RealCoord> realPosition1, Index2<RealCoord> realPosition2)
		{
			// The arguments are RealCoord values, not cells, so the cells holding them are found
			// by search before the swap; a pair that fails CanMove throws.
			if(!CanMove(realPosition1, realPosition2))
				throw new Exception();
			var rightPosition1 = Array.FindIndex(i => CompareHelper.IsEqual(i, realPosition1)).Value;
			var rightPosition2 = Array.FindIndex(i => CompareHelper.IsEqual(i, realPosition2)).Value;
			Array.Swap(rightPosition1, rightPosition2);
			
			CheckComplete();
			var moveResult = new MoveResult();

			// The effect records both cells with their after-swap contents: the cell that held
			// realPosition1 now holds realPosition2.
			var p = moveResult.Add(new SwapPuzzleFxProcess(rightPosition1, rightPosition2, Array[rightPosition1], Array[rightPosition2]));
			var p1 = moveResult.Add(new TimeoutFxProcess(0.333f, FxProcess.GroupType.PuzzleSimple));
			return moveResult;
		}

		public override bool IsComplete()
		{
			var all = Array.TraverseWithSetIndex()
				.All(pair =>
					{
						var realCoord = pair.Object;
						return realCoord.ToOtherIndex<RightCoord>() == pair.Index;
					}
				);
			return all;
		}
	}
}
