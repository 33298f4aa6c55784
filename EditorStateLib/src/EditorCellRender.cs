/*
 * Draws one level-grid cell in the editor as three sprite objects parented to the grid: an
 * empty-cell background, a crystal color layer and an unknown marker. The constructor creates all
 * three once, and later calls only toggle or reskin them instead of recreating them. Destroy
 * removes all three on the first call, and the Destroyed flag makes later calls do nothing.
 */
namespace EditorStateLib {
    using CategoryTheoryLib;
    using DataBaseLib;
    using GuiLib;
    using MosaicStateLib;
    using StateMachineDataLib;
    using UnityEngine;

    public class EditorCellRender : IRender {
        readonly ResourceReferenceManager ResourceReferenceManager;
        readonly GameObject CellEmptyGameObject;
        readonly GameObject CellColorGameObject;
        readonly GameObject CellUnknownGameObject;

        /// <summary>
        /// Public so EditorGridManager can read this cell's stored color from LevelData.CellColor
        /// when it refreshes.
        /// </summary>
        public readonly Index2<LevelGrid> CellCoord;

        public EditorCellRender(ResourceReferenceManager resourceReferenceManager, Index2<LevelGrid> cellCoord, GameObject gridGameObject) {
            CellCoord = cellCoord;
            ResourceReferenceManager = resourceReferenceManager;

            // The background is never toggled, so it stays visible for the life of the render.
            // Only the other two layers are switched on and off.
            CellEmptyGameObject = RenderHelper.CreateGameObject("Gameplay/CellEmptyBluePref");
            CellEmptyGameObject.transform.SetParent(gridGameObject.transform);
            // Each layer passes a different second value to ToVector3Local (0.05, 1, 1.1), so the
            // three objects of one cell get distinct local positions.
            CellEmptyGameObject.transform.localPosition = GridHelper.ToVector3Local(CellCoord, 0.05f);
            CellEmptyGameObject.transform.localScale = RenderHelper.FloatToScale(1);

            CellColorGameObject = RenderHelper.CreateGameObject("Gameplay/CellColorPref");
            CellColorGameObject.transform.SetParent(gridGameObject.transform);
            CellColorGameObject.transform.localPosition = GridHelper.ToVector3Local(CellCoord, 1f);
            CellColorGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            // Starts hidden and is shown only by SetColor.
            CellColorGameObject.SetActive(false);

            CellUnknownGameObject = RenderHelper.CreateGameObject("Gameplay/CellUnknownPref");
            CellUnknownGameObject.transform.SetParent(gridGameObject.transform);
            CellUnknownGameObject.transform.localPosition = GridHelper.ToVector3Local(CellCoord, 1.1f);
            CellUnknownGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            // Starts hidden and is shown only by SetUnknown(true).
            CellUnknownGameObject.SetActive(false);
        }

        public bool Destroyed { get; private set; }

        public void Destroy() {
            if (!Destroyed) {
                RenderHelper.DestroyGameObject(CellEmptyGameObject);
                RenderHelper.DestroyGameObject(CellColorGameObject);
                RenderHelper.DestroyGameObject(CellUnknownGameObject);

                Destroyed = true;
            }
        }

        public void SetEmpty() {
            // Only hides the color layer. The sprite set earlier stays on the object until the
            // next SetColor replaces it.
            CellColorGameObject.SetActive(false);
        }

        public void SetColor(Index1<CrystalSet> crystalIndex, Index1<PaletteSlot> paletteSlotIndex1) {
            // The sprite is looked up by crystal set and palette slot. It is assigned before the
            // object is activated, so the cell shows the new sprite as soon as it becomes visible.
            CellColorGameObject.GetComponent<SpriteRenderer>().sprite = ResourceReferenceManager.GetCrystalSprite(crystalIndex, paletteSlotIndex1);
            CellColorGameObject.SetActive(true);
        }

        public void SetUnknown(bool visible) {
            CellUnknownGameObject.SetActive(visible);
        }
    }
}
