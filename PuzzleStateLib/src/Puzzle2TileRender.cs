/*
 * Draws one memory-puzzle card: a prefab under the puzzle object, placed at its grid cell and
 * given the material of its image. Open and Close spin it about the vertical axis to 180 or 0 over
 * 1 time unit, and Hide fades it. OnUpdate applies both changes each frame. The Opened flag tells
 * the controller whether the card may be picked.
 */
using CategoryTheoryLib;
using UnityEngine;
using UtilsLib;
using GuiLib;
using StateMachineDataLib;

namespace PuzzleStateLib
{
    class Puzzle2TileRender : IPuzzleTileRender
    {
        public readonly Index2<RightCoord> RightCoord;
        public GameObject GameObject { get; private set; }
        public Vector3 CurrentPosition { get; private set; }
        public Quaternion CurrentRotation { get; private set; }
        public Vector3 CurrentScale { get; private set; }
        private readonly Index1<PuzzleImageSetInfo1> ImageIndex1;
        private readonly MoveableFloat Rotation = new MoveableFloat(0f);
        private readonly MoveableBool Visible = new MoveableBool(true);
        private readonly Material Material;
        private bool Opened;


        public Puzzle2TileRender(Index1<PuzzleImageSetInfo1> imageIndex1, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, 
                                 AssetBundleManager assetBundleManager)
        {
            ImageIndex1 = imageIndex1;
            RightCoord = rightCoord;
            CurrentPosition = PuzzleHelper.GetPositionLocal(rightCoord, 0.5f);
            GameObject = RenderHelper.CreateGameObject("Puzzle/PuzzleTileMemoryPref");
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1f);
            CurrentScale = RenderHelper.FloatToScale(1f);
            GameObject.name = string.Format("TileCollider_{0}_{1}", rightCoord.Value1, rightCoord.Value2);

            GameObject.transform.localPosition = CurrentPosition;
            GameObject.GetComponent<MeshRenderer>().material = assetBundleManager.Load<Material>(AssetBundleManager.AssetType.BackgroundsAssets, PuzzleHelper.GetMaterialName(imageIndex1));
            // Reading the material back from the renderer gives the per-object material instance,
            // so later color changes affect only this card.
            Material = GameObject.GetComponent<MeshRenderer>().material;
        }

        public void Open()
        {
            // Opened is set at once, before the spin ends, so the card stops being selectable as
            // soon as its open effect starts.
            Rotation.MoveToWithConstTime(180f, 1f, Helper.Slow);
            Opened = true;
        }

        public void Close()
        {
            Rotation.MoveToWithConstTime(0, 1f, Helper.Slow);
            Opened = false;
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        public void OnUpdate(float elapse)
        {
            Rotation.OnUpdate(elapse);
            Visible.OnUpdate(elapse);
            // The local rotation is 180 plus Rotation.Current. Rotation 0 gives Euler(0, 180, 0),
            // and after Open, Rotation 180 gives Euler(0, 360, 0), which is identity.
            CurrentRotation = Quaternion.Euler(0, 180 + Rotation.Current, 0);
            GameObject.transform.localRotation = CurrentRotation;
            // Visible's float value sets the material color, which is how Hide fades the card.
            Material.SetColor("_Color", RenderHelper.WhiteColor(Visible.ValueFloat));
        }

        public bool CanbeSelected()
        {
            return Opened == false;
        }
    }
}
