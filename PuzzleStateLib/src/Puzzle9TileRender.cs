/*
 * Draws one tile of the diagonal-swap puzzle and moves it to its RealCoord. The tile rests at
 * depth 3. MoveTo first shifts it in depth, by 2 for the first tile of a swap and by 1 for the
 * second, then sends it to the new cell at depth 3. OnUpdate applies the moving position each
 * frame.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
	class Puzzle9TileRender: PuzzleTileRender
	{
		public RealCoord SetInfoRealCoord;
		public Index2<RealCoord> RealCoord;
		readonly MoveableVector3 Position = new MoveableVector3();

		public Puzzle9TileRender(
			RealCoord setInfoRealCoord,
			Index2<RealCoord> realCoord,
			GameObject puzzleGameObject,
			Index2<RightCoord> rightCoord,
			Index1<EpisodeSet> levelIndex,
			AssetBundleManager assetBundleManager
		): base(
			puzzleGameObject, rightCoord,
			levelIndex,
			PrefabType.Mirror, MaterialType.Unlit,
			assetBundleManager
		)
		{
			SetInfoRealCoord = setInfoRealCoord;
			RealCoord = realCoord;
			Position.Set(realCoord.GetPositionLocal(3f));
		}

		public void MoveTo(Index2<RealCoord> realCoord, bool first)
		{
			// RealCoord changes at once, so a lookup by RealCoord finds the tile at its
			// destination while it is still moving.
			RealCoord = realCoord;
			if(first)
				Position.Set(Position.Current + new Vector3(0f, 0f, -2f));
			else
				Position.Set(Position.Current + new Vector3(0f, 0f, -1f));
			Position.MoveWithConstTime(realCoord.GetPositionLocal(3f), 3f, Helper.Slow, false);
		}

		public void OnUpdate(float elapse)
		{
			Position.OnUpdate(elapse);
			SetCurrentPosition(Position.Current);
		}
	}
}
