/*
 * Creates a collider tile from a prefab under the puzzle object, places it at the local position
 * of its real grid cell at depth 0 with unit scale, and records that position, identity rotation
 * and scale in the Current properties, which are set only in the constructor.
 */
using CategoryTheoryLib;
using GuiLib;
using UnityEngine;
using UnityGameObject = UnityEngine.GameObject;


namespace PuzzleStateLib
{
    internal class Puzzle4TileColliderRender : IPuzzleTileRender
    {
        /// <summary>
        /// The grid cell this collider was built for; it cannot change after construction.
        /// </summary>
        public readonly Index2<RealCoord> RealPosition;
        public GameObject GameObject { get; private set; }

        public Vector3 CurrentPosition { get; private set; }
        public Quaternion CurrentRotation { get; private set; }
        public Vector3 CurrentScale { get; private set; }

        public Puzzle4TileColliderRender(Index2<RealCoord> realPosition, UnityGameObject puzzleGameObject)
        {
            RealPosition = realPosition;
            GameObject = RenderHelper.CreateGameObject("Puzzle/PuzzleTileColliderPref");
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1.0f);
            CurrentScale = RenderHelper.FloatToScale(1.0f);

            // The name carries both coordinates, e.g. cell (2, 3) gives "TileCollider_2_3", so
            // colliders of different cells get different names.
            GameObject.name = string.Format("TileCollider_{0}_{1}", realPosition.Value1, realPosition.Value2);
            CurrentPosition = PuzzleHelper.GetPositionLocal(realPosition, 0.0f);
            GameObject.transform.localPosition = CurrentPosition;
            CurrentRotation = Quaternion.identity;
        }
    }
}
