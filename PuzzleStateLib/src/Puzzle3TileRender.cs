/*
 * Renders one rotate-puzzle tile whose angle follows a MoveableIntCycle of four steps spread over
 * 360 degrees. Rotate starts an eased shift, and OnUpdate advances it and applies the angle each
 * frame.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle3TileRender : PuzzleTileRender
    {
        readonly MoveableIntCycle Direction = new MoveableIntCycle(Puzzle3Progress.DirectionCount, 360.0f);

        public Puzzle3TileRender(int direction, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager) : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
            Direction.Set(direction);
            SetCurrentPosition(PuzzleHelper.GetPositionLocal(rightCoord, 0.5f));
        }

        public void Rotate(int change)
        {
            Direction.Shift(change, 3.0f, Helper.Slow);
        }

        public void OnUpdate(float elapse)
        {
            Direction.OnUpdate(elapse);

            // The current angle is negated before it becomes the tile's z rotation.
            GameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -Direction.CurrentFloat);
        }
    }
}
