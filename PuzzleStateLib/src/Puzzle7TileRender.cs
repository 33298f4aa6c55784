/*
 * Renders one mirror tile that flips over the shared edge into a neighbouring cell. MoveTo records
 * the pivot and starts a 0.333 s animation. OnUpdate, called each frame, rotates the tile 180°
 * about that edge while animating, then snaps to the final position and orientation. The face flip
 * state follows from how far the tile sits from its home cell. Material changes are mirrored onto
 * the BackSide child so both faces match.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    class Puzzle7TileRender : PuzzleTileRender
    {
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;
        /// <summary>
        /// Flip duration in seconds; the progress timeout uses the same value.
        /// </summary>
        SimpleAnimator MoveAnimator = new SimpleAnimator(0.333f);

        GameObject BackSide;
        Vector3 Position;
        bool FlipVertical;
        bool FlipHorizontal;
        /// <summary>
        /// Midpoint between the old and new cell positions, i.e. the shared edge the tile turns
        /// about.
        /// </summary>
        Vector3 AxisPosition;
        /// <summary>
        /// Vector from the old position to the pivot; the animation rotates it to place the tile.
        /// </summary>
        Vector3 AxisShift;
        Vector3 AxisDirection;
        /// <summary>
        /// Orientation before the current move, used as the base the animated rotation is applied
        /// to.
        /// </summary>
        bool FlipVerticalPrev;
        bool FlipHorizontalPrev;

        public Puzzle7TileRender(RealCoord setInfoRealCoord, 
                                 Index2<RealCoord> realCoord,
                                 GameObject puzzleGameObject,
                                 Index2<RightCoord> rightCoord,
                                 Index1<EpisodeSet> levelIndex,
                                 AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, 
                   levelIndex, 
                   PrefabType.Mirror,
                   MaterialType.Unlit,
                   assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
            RealCoord = realCoord;
            // Cell position in local space, using 3.00 as the spacing argument, as everywhere else
            // in this class.
            Position = PuzzleHelper.GetPositionLocal(realCoord, 3.00f);
            CalcFlip(RealCoord, 
                     out FlipHorizontal,
                     out FlipVertical);
        }

        protected override void Init()
        {
            // BackSide must exist before any material setter below is called, since those
            // overrides dereference it.
            BackSide = GameObject.GetChild("BackSide");
        }

        public void MoveTo(Index2<RealCoord> realCoord, bool first)
        {
            var lastRealCoord = RealCoord;
            RealCoord = realCoord;
            // Example: moving from local x=0 to x=3 gives AxisPosition x=1.5 and AxisShift
            // (1.5,0,0).
            AxisPosition = (PuzzleHelper.GetPositionLocal(realCoord, 3.00f) +
                            PuzzleHelper.GetPositionLocal(lastRealCoord, 3.00f)) / 2;
            AxisShift = AxisPosition - PuzzleHelper.GetPositionLocal(lastRealCoord, 3.00f);
            FlipHorizontalPrev = FlipHorizontal;
            FlipVerticalPrev = FlipVertical;
            MoveAnimator.Start();
            // Perpendicular to the shift within the grid plane: (y,-x). For a shift of (1.5,0,0)
            // this is (0,-1,0), negated to (0,1,0) when first is true.
            AxisDirection = new Vector3(AxisShift.y, -AxisShift.x, 0).normalized * (first ? -1 : 1);
            Position = PuzzleHelper.GetPositionLocal(realCoord, 3.00f);
            CalcFlip(realCoord,
                     out FlipHorizontal,
                     out FlipVertical);
        }

        public void CalcFlip(Index2<RealCoord> realCoord, out bool flipHorizontal, out bool flipVertical)
        {
            // Offset between the current cell and the tile's home cell; each edge flip toggles the
            // orientation, so only the parity of each component matters.
            var delta = realCoord.ToOtherIndex<RightCoord>().Minus(RightCoord);
            // Adding 2 before the second modulo turns a negative remainder into a positive one: a
            // delta of -3 gives -3%2 = -1, then (−1+2)%2 = 1, so odd.
            flipHorizontal = ((delta.Column % 2) + 2) % 2 == 1;
            flipVertical = ((delta.Row % 2) + 2) % 2 == 1;
        }

        public void OnUpdate(float elapse)
        {
            MoveAnimator.OnUpdate(elapse);
            if (MoveAnimator.InProgress)
            {
                // At progress 0 the position is AxisPosition − AxisShift, the old cell. At 1 the
                // 180° turn about an in-plane perpendicular axis negates the shift, giving
                // AxisPosition + AxisShift, the new cell.
                var rotation = Quaternion.AngleAxis(MoveAnimator.Progress * 180, AxisDirection);
                var position = AxisPosition - rotation * AxisShift;
                SetCurrentPosition(position);
                SetCurrentRotation(rotation * RotationFromFlip(FlipHorizontalPrev, FlipVerticalPrev));
            }
            else
            {
                // After the animation, the orientation comes from the new flip state computed in
                // MoveTo.
                SetCurrentRotation(RotationFromFlip(FlipHorizontal, FlipVertical));
                SetCurrentPosition(Position);
            }
        }

        public static Quaternion RotationFromFlip(bool flipHorizontal, bool flipVertical)
        {
            var rotation = Quaternion.identity;
            // A horizontal flip is 180° about Y, a vertical flip 180° about X; both together
            // combine the two.
            if (flipHorizontal)
                rotation *= Quaternion.Euler(0, 180, 0);
            if (flipVertical)
                rotation *= Quaternion.Euler(180, 0, 0);
            return rotation;
        }

        /// <summary>
        /// Each override applies the same change to BackSide, so the reverse face shows the same
        /// image region.
        /// </summary>
        public override void SetMaterialScale(Vector2 scale, Vector2 offset)
        {
            base.SetMaterialScale(scale, offset);
            var material = BackSide.GetComponent<MeshRenderer>().material;
            material.SetTextureScale("_MainTex", scale);
            material.SetTextureOffset("_MainTex", offset);
        }

        public override void SetMaterialTexture(Texture texture)
        {
            base.SetMaterialTexture(texture);
            BackSide.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
        }

        public override void SetMaterial(Material material)
        {
            base.SetMaterial(material);
            BackSide.GetComponent<Renderer>().material = material;
        }
    }
};
