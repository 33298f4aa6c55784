/*
 * Fading highlight drawn over one selected tile, instantiated from a prefab under the puzzle
 * object. Show and Hide only set a target visibility. OnUpdate must run every frame: it advances
 * that visibility, writes it as the tint alpha and moves the highlight onto the tile's current
 * position and rotation.
 */
using GuiLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class PuzzleTileSelection
    {
        public static Color GreedColor = new Color(0, 0.2f, 0);
        public static Color RedColor = new Color(0.2f, 0, 0);
        public readonly GameObject GameObject;
        private readonly Material Material;
        public IPuzzleTileRender SelectedPuzzle;
        private readonly MoveableBool Visible = new MoveableBool(false);
        public Color Color = GreedColor;

        public PuzzleTileSelection(GameObject puzzleGameObject)
        {
            GameObject = RenderHelper.CreateGameObject("Puzzle/PuzzleTileSelectionPref");
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1F);
            GameObject.name = "PuzzleTileSelection";
            // Reading .material gives this renderer its own material instance, so tint changes
            // affect only this highlight.
            Material = GameObject.GetComponent<MeshRenderer>().material;
            Visible.SetSpeed(6, 2);
        }

        public void Show(IPuzzleTileRender selectedPuzzle, float z)
        {
            SelectedPuzzle = selectedPuzzle;
            Visible.Set(true);
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        public void OnUpdate(float elpse)
        {
            Visible.OnUpdate(elpse);
            Material.SetColor("_TintColor", new Color(Color.r, Color.g, Color.b, Visible.ValueFloat));

            if (SelectedPuzzle != null)
            {
                // The -0.1 z offset keeps the highlight just in front of the tile. Hide does not
                // clear SelectedPuzzle, so the highlight keeps tracking the tile while it fades
                // out.
                GameObject.transform.localPosition = SelectedPuzzle.CurrentPosition + new Vector3(0, 0, -0.1f);
                GameObject.transform.localRotation = SelectedPuzzle.CurrentRotation;
            }
        }
    }
}
