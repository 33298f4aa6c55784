/*
 * Highlights the row and column through a chosen cell with light sprites on the grid. Two border
 * lights mark the cell's row at the left edge and its column at the top edge. Four strips extend
 * from the cell: along the row to its left and right, and along the column above and below it.
 * Each strip prefab has Bright and Dark children, and RefreshDarkTheme enables one of them.
 * SetColor tints their eight sprite renderers, and OnUpdate calls it whenever the shared line
 * colour changes. Set places and shows everything, and Hide turns it all off.
 */
using UnityEngine;
using CategoryTheoryLib;
using StateMachineDataLib;
using GuiLib;

namespace MosaicStateLib
{
    public class LightController
    {
        const float RowOffset = 0;
        const float ColumnOffset = 0 * GridHelper.CellSizeX;
        readonly MosaicEyeController MosaicEyeController;
        readonly LateSettingsManager LateSettingsManager;
        readonly Transform GridGameObjectTransform;
        readonly GameObject ColumnLightGameObject1;
        readonly GameObject ColumnLightGameObjectBright1;
        readonly GameObject ColumnLightGameObjectDark1;
        readonly GameObject ColumnLightGameObject2;
        readonly GameObject ColumnLightGameObjectBright2;
        readonly GameObject ColumnLightGameObjectDark2;

        readonly GameObject RowLightGameObject1;
        readonly GameObject RowLightGameObjectBright1;
        readonly GameObject RowLightGameObjectDark1;
        readonly GameObject RowLightGameObject2;
        readonly GameObject RowLightGameObjectBright2;
        readonly GameObject RowLightGameObjectDark2;

        readonly GameObject BorderLightHorizontalGameObject;
        readonly GameObject BorderLightVerticalGameObject;
        readonly LevelGrid LevelGrid;
        /// <summary>
        /// Slots 0 to 3 hold the row strips' Bright and Dark renderers and slots 4 to 7 hold the
        /// column strips', in that order.
        /// </summary>
        readonly SpriteRenderer[] SpriteRenderer = new SpriteRenderer[8];

        public LightController(LevelGrid levelGrid, Transform gridGameObjectTransform, LateSettingsManager lateSettingsManager, MosaicEyeController mosaicEyeController)
        {
            MosaicEyeController = mosaicEyeController;
            LateSettingsManager = lateSettingsManager;
            LevelGrid = levelGrid;
            GridGameObjectTransform = gridGameObjectTransform;
            BorderLightHorizontalGameObject = RenderHelper.CreateGameObject("Gameplay/BorderLightHorisontalPref");
            BorderLightHorizontalGameObject.transform.SetParent(gridGameObjectTransform);
            // Only the four strips are deactivated at the end of the constructor; the two border
            // lights stay active from creation until Hide is called.
            BorderLightHorizontalGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            BorderLightVerticalGameObject = RenderHelper.CreateGameObject("Gameplay/BorderLightVerticalPref");
            BorderLightVerticalGameObject.transform.SetParent(gridGameObjectTransform);
            BorderLightVerticalGameObject.transform.localScale = RenderHelper.FloatToScale(1);

            RowLightGameObject1 = RenderHelper.CreateGameObject("Gameplay/CellLightHorisontalPref");
            RowLightGameObject1.transform.SetParent(gridGameObjectTransform);
            RowLightGameObjectBright1 = RowLightGameObject1.GetChild("Bright");
            RowLightGameObjectDark1 = RowLightGameObject1.GetChild("Dark");
            SpriteRenderer[0] = RowLightGameObjectBright1.GetComponent<SpriteRenderer>();
            SpriteRenderer[1] = RowLightGameObjectDark1.GetComponent<SpriteRenderer>();

            RowLightGameObject2 = RenderHelper.CreateGameObject("Gameplay/CellLightHorisontalPref");
            RowLightGameObject2.transform.SetParent(gridGameObjectTransform);
            RowLightGameObjectBright2 = RowLightGameObject2.GetChild("Bright");
            RowLightGameObjectDark2 = RowLightGameObject2.GetChild("Dark");
            SpriteRenderer[2] = RowLightGameObjectBright2.GetComponent<SpriteRenderer>();
            SpriteRenderer[3] = RowLightGameObjectDark2.GetComponent<SpriteRenderer>();

            ColumnLightGameObject1 = RenderHelper.CreateGameObject("Gameplay/CellLightVerticalPref");
            ColumnLightGameObject1.transform.SetParent(gridGameObjectTransform);
            ColumnLightGameObjectBright1 = ColumnLightGameObject1.GetChild("Bright");
            ColumnLightGameObjectDark1 = ColumnLightGameObject1.GetChild("Dark");
            SpriteRenderer[4] = ColumnLightGameObjectBright1.GetComponent<SpriteRenderer>();
            SpriteRenderer[5] = ColumnLightGameObjectDark1.GetComponent<SpriteRenderer>();

            ColumnLightGameObject2 = RenderHelper.CreateGameObject("Gameplay/CellLightVerticalPref");
            ColumnLightGameObject2.transform.SetParent(gridGameObjectTransform);
            ColumnLightGameObjectBright2 = ColumnLightGameObject2.GetChild("Bright");
            ColumnLightGameObjectDark2 = ColumnLightGameObject2.GetChild("Dark");
            SpriteRenderer[6] = ColumnLightGameObjectBright2.GetComponent<SpriteRenderer>();
            SpriteRenderer[7] = ColumnLightGameObjectDark2.GetComponent<SpriteRenderer>();

            RowLightGameObject1.SetActive(false);
            RowLightGameObject2.SetActive(false);
            ColumnLightGameObject1.SetActive(false);
            ColumnLightGameObject2.SetActive(false);
        }
        public void SetColor(Color color)
        {
            // Null entries are skipped, so a missing SpriteRenderer on one child does not stop the
            // rest from being tinted.
            foreach (SpriteRenderer sr in SpriteRenderer)
                if (sr != null)
                    sr.color = color;
        }
        public void Set(Index2<LevelGrid> cellCoord)
        {
            // The border lights sit half a cell outside the grid: the vertical one above row 0 at
            // the cell's column, and the horizontal one left of column 0 at the cell's row.
            BorderLightVerticalGameObject.transform.localPosition = GridHelper.ToVector3Local(-0.5f, cellCoord.Column, GridHelper.LayerLight);
            BorderLightHorizontalGameObject.transform.localPosition = GridHelper.ToVector3Local(cellCoord.Row, -0.5f, GridHelper.LayerLight);

            RowLightGameObject1.transform.localPosition = GridHelper.ToVector3Local(cellCoord.Row, -0.5f, GridHelper.LayerLight);
            // The left strip starts at the grid's left edge, and its x scale counts the columns
            // before the cell: 2 for column 2 and 0 for column 0.
            RowLightGameObject1.transform.localScale = new Vector3(cellCoord.Column, 1f, 1f);

            RowLightGameObject2.transform.localPosition = GridHelper.ToVector3Local(cellCoord.Row, cellCoord.Column + 0.5f, GridHelper.LayerLight);
            // The right strip starts half a cell past the cell, and its scale counts the columns
            // after it. In a 5-column grid, column 2 gives 5 - 2 - 1 = 2 and the last column gives
            // 0.
            RowLightGameObject2.transform.localScale = new Vector3(LevelGrid.ColumnCount - cellCoord.Column - 1, 1f, 1f);

            ColumnLightGameObject1.transform.localPosition = GridHelper.ToVector3Local(-0.5f, cellCoord.Column, GridHelper.LayerLight);
            // The column strips mirror the row strips along y: the upper one starts at the top
            // edge with a y scale equal to Row, and the lower one starts half a cell below the
            // cell with RowCount - Row - 1.
            ColumnLightGameObject1.transform.localScale = new Vector3(1f, cellCoord.Row, 1f);

            ColumnLightGameObject2.transform.localPosition = GridHelper.ToVector3Local(cellCoord.Row + 0.5f, cellCoord.Column, GridHelper.LayerLight);
            ColumnLightGameObject2.transform.localScale = new Vector3(1f, LevelGrid.RowCount - cellCoord.Row - 1, 1f);

            BorderLightVerticalGameObject.SetActive(true);
            BorderLightHorizontalGameObject.SetActive(true);
            RowLightGameObject1.SetActive(true);
            RowLightGameObject2.SetActive(true);
            ColumnLightGameObject1.SetActive(true);
            ColumnLightGameObject2.SetActive(true);
        }
        public void Hide()
        {
            BorderLightHorizontalGameObject.SetActive(false);
            BorderLightVerticalGameObject.SetActive(false);
            RowLightGameObject1.SetActive(false);
            RowLightGameObject2.SetActive(false);
            ColumnLightGameObject1.SetActive(false);
            ColumnLightGameObject2.SetActive(false);
        }
        public void RefreshDarkTheme()
        {
            // Exactly one of Bright and Dark is enabled in each strip. The constructor does not
            // call this, so which child shows before the first call depends on the prefab.
            bool bright = !LateSettingsManager.DarkTheme.Value;
            bool dark = LateSettingsManager.DarkTheme.Value;

            ColumnLightGameObjectBright1.SetActive(bright);
            ColumnLightGameObjectDark1.SetActive(dark);

            ColumnLightGameObjectBright2.SetActive(bright);
            ColumnLightGameObjectDark2.SetActive(dark);

            RowLightGameObjectBright1.SetActive(bright);
            RowLightGameObjectDark1.SetActive(dark);

            RowLightGameObjectBright2.SetActive(bright);
            RowLightGameObjectDark2.SetActive(dark);
        }
        public void OnUpdate()
        {
            // Colour is pushed only when LineColorVersion reports a change, not on every frame.
            if (MosaicEyeController.LineColorVersion.Changed)
            {
                SetColor(MosaicEyeController.LineColorVersion.CurrentValue);
            }
        }
    }
}
