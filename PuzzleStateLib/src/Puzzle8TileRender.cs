/*
 * Draws one tile of the swap puzzle and animates it between two grid positions. MoveTo records the
 * start and end RealCoord and the depth to travel at, then starts the animator again. On each
 * frame, OnUpdate advances the animator, places the tile between the two positions while it runs,
 * and snaps it to the end cell at depth 0.5 once it finishes.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
	class Puzzle8TileRender: PuzzleTileRender
	{
		/// <summary>
		/// One animator serves every move of this tile, and each MoveTo starts it again.
		/// </summary>
		readonly SimpleAnimator MoveAnimator = new SimpleAnimator(0.5f);

		public Puzzle8TileRender(
			GameObject puzzleGameObject,
			Index2<RightCoord> rightCoord,
			Index2<RealCoord> currentCoord,
			Index1<EpisodeSet> levelIndex,
			AssetBundleManager assetBundleManager
		): base(
			puzzleGameObject,
			rightCoord,
			levelIndex,
			PrefabType.Simple,
			MaterialType.Unlit,
			assetBundleManager
		)
		{
			CurrentCoord = currentCoord;
			// At rest a tile sits at depth 0.5, and OnUpdate returns it there after each move.
			SetCurrentPosition(CurrentCoord.GetPositionLocal(0.5f));
		}

		public Index2<RealCoord> CurrentCoord;
		public Index2<RealCoord> FromCoord;
		float MoveZ;

		public void MoveTo(Index2<RealCoord> fromTileCoord, Index2<RealCoord> toTileCoord, float moveZ)
		{
			this.MoveZ = moveZ;
			FromCoord = fromTileCoord;
			// CurrentCoord becomes the destination at once, so it already names the end cell while
			// the animation runs.
			CurrentCoord = toTileCoord;
			MoveAnimator.Start();
		}

		public void OnUpdate(float elapse)
		{
			MoveAnimator.OnUpdate(elapse);
			if(MoveAnimator.InProgress)
			{
				Vector3 fromPosition;
				{
					var position = FromCoord.GetPositionLocal(MoveZ);
					GameObject.transform.localPosition = position;
					fromPosition = position;
				}
				
				Vector3 toPosition;
				{
					var position = CurrentCoord.GetPositionLocal(MoveZ);
					GameObject.transform.localPosition = position;
					toPosition = position;
				}

				// The animator's progress is passed through Helper.Cos before it is used to blend
				// the start position into the end position.
				var position2 = RenderHelper.Interpolate(
					Helper.Cos(MoveAnimator.Progress),
					fromPosition, toPosition
				);
				SetCurrentPosition(position2);
			}
			if(MoveAnimator.Finished)
				SetCurrentPosition(CurrentCoord.GetPositionLocal(0.5f));
		}
	}
}
