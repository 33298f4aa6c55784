/*
 * Builds and owns the editor's visual grid for one level. It holds one cell render per grid
 * coordinate and one group counter per row and per column, all parented to the scene hierarchy's
 * grid object. The constructor first hands the level data to the scene hierarchy, then creates
 * every render, then calls RefreshCells so the cells match the stored colors. After
 * LevelData.CellColor changes, callers run RefreshCells again. Destroy tears down all child
 * renders on its first call.
 */
namespace EditorStateLib {
    using CategoryTheoryLib;
    using MosaicStateLib;
    using StateMachineDataLib;
    using InterfacesLib;
    using GuiLib;
    using DataBaseLib;

    public class EditorGridManager : IRender {
        readonly ResourceReferenceManager ResourceReferenceManager;
        readonly EditorSceneHierarchy EditorSceneHierarchy;
        readonly LevelData LevelData;
        /// <summary>
        /// Built from the same index set as LevelData.CellColor, so each stored color coordinate
        /// has exactly one render.
        /// </summary>
        readonly Array2<LevelGrid, EditorCellRender> EditorCellRender;
        /// <summary>
        /// Public so callers can set the counts, since this class never calls SetCount on the
        /// counters.
        /// </summary>
        public readonly Array1<LevelRow, EditorGroupCounterRender<LevelRow>> RowEditorGroupCounterRender;
        public readonly Array1<LevelColumn, EditorGroupCounterRender<LevelColumn>> ColumnEditorGroupCounterRender;
        public LevelProgress LevelProgress;

        public EditorGridManager(IStateMachineGf stateMachineGf, ResourceReferenceManager resourceReferenceManager, LevelData levelData, EditorSceneHierarchy editorSceneHierarchy) {
            ResourceReferenceManager = resourceReferenceManager;
            EditorSceneHierarchy = editorSceneHierarchy;
            // Done before any render is created, because all of them read
            // EditorSceneHierarchy.GridGameObject as their parent.
            editorSceneHierarchy.Set(levelData);

            LevelData = levelData;

            EditorCellRender = new Array2<LevelGrid, EditorCellRender>(LevelData.CellColor.SetInfo);
            foreach(var cellCoord in EditorCellRender.TraverseIndex()) {
                EditorCellRender.Set(cellCoord, new EditorCellRender(resourceReferenceManager, cellCoord, EditorSceneHierarchy.GridGameObject));
            }

            // Row and column counters are sized from the level grid's rows and columns, not from
            // the color array.
            RowEditorGroupCounterRender = new Array1<LevelRow, EditorGroupCounterRender<LevelRow>>(levelData.LevelGrid.LevelRow);
            foreach(var rowIndex in RowEditorGroupCounterRender.TraverseIndex()) {
                RowEditorGroupCounterRender[rowIndex] = new EditorGroupCounterRender<LevelRow>(stateMachineGf, LineType.Row, rowIndex, EditorSceneHierarchy.GridGameObject);
            }

            ColumnEditorGroupCounterRender = new Array1<LevelColumn, EditorGroupCounterRender<LevelColumn>>(levelData.LevelGrid.LevelColumn);
            foreach(var columnIndex in ColumnEditorGroupCounterRender.TraverseIndex()) {
                ColumnEditorGroupCounterRender[columnIndex] = new EditorGroupCounterRender<LevelColumn>(stateMachineGf, LineType.Column, columnIndex, EditorSceneHierarchy.GridGameObject);
            }

            RefreshCells();
        }

        public bool Destroyed { get; private set; }

        public void Destroy() {
            if (!Destroyed) {
                // Cells, row counters and column counters are each destroyed through their own
                // idempotent Destroy.
                foreach(var editorCellRender in EditorCellRender) {
                    editorCellRender.Destroy();
                }

                foreach(var editorGroupCounterRender in RowEditorGroupCounterRender) {
                    editorGroupCounterRender.Destroy();
                }

                foreach(var editorGroupCounterRender in ColumnEditorGroupCounterRender) {
                    editorGroupCounterRender.Destroy();
                }

                Destroyed = true;
            }
        }

        /// <summary>
        /// Rewrites only the color layer of every cell and leaves each cell's unknown marker as it
        /// is.
        /// </summary>
        public void RefreshCells() {
            foreach(var editorCellRender in EditorCellRender) {
                var colorSlotIndex = LevelData.CellColor[editorCellRender.CellCoord];

                // Cells whose slot GameplayHelper treats as empty just hide their color layer.
                if (GameplayHelper.IsEmptyColor(colorSlotIndex)) {
                    editorCellRender.SetEmpty();
                } else {
                    // Every colored cell uses the first crystal set (MinIndex). The cell's color
                    // slot is mapped through ColorCrystalArray to a palette slot, which picks the
                    // sprite.
                    editorCellRender.SetColor(SetInfoHelper.CrystalSet.MinIndex, LevelData.ColorCrystalArray.Get(colorSlotIndex));
                }
            }
        }

        public void SetUnknown(Index2<LevelGrid> cellCoord, bool visible) {
            // Forwards to the render at that coordinate. The marker is independent of the color,
            // so RefreshCells does not undo it.
            EditorCellRender[cellCoord].SetUnknown(visible);
        }
    }
}
