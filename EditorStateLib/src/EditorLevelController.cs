/*
 * Runs the level editor as a state machine over SelectLevel, RenameLevel, DeleteLevel, EditLevel
 * and Pallete, where State decides what OnGui draws each frame and OnUpdate turns mouse presses
 * over the grid into cell paints while editing. The Set...State methods are the only places that
 * assign State, and they also own the EditorGridManager lifecycle: it is created on entering
 * editing and destroyed on returning to the level list. Edits go straight into the LevelData of
 * the current LevelPair, while the level database in StateMachineData holds every level and is
 * saved only from the SAVE ALL buttons. The editor and palette panels call back through the
 * listener methods, and each paint or resize drops the cached LevelProgress and LevelCheck, so
 * solver results from an older grid are not shown.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using MosaicStateLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace EditorStateLib
{
    /// <summary>
    /// Serves as the listener for both panels, so colour and palette button clicks land here and
    /// are forwarded back to the panels after the controller updates level data.
    /// </summary>
    public class EditorLevelController : EditorPanelGui.IListener, PalettePanelGui.IListener
    {
        /// <summary>
        /// Turns screen mouse positions into grid cell coordinates for painting, and is passed to
        /// every EditorGridManager this controller builds.
        /// </summary>
        private readonly EditorSceneHierarchy EditorSceneHierarchy;
        private readonly EditorPanelGui EditorPanelGui;
        private readonly PalettePanelGui PalettePanelGui;
        private readonly StateMachineData StateMachineData;
        private readonly IStateMachineGf StateMachineGf;
        private readonly IStateMachineSwitcher StateSwitcher;
        /// <summary>
        /// Not readonly because it is rebuilt on resize and destroyed and nulled when leaving edit
        /// mode; null means no grid is shown.
        /// </summary>
        private EditorGridManager EditorGridManager;

        //------------------

        private string Caption = ".";
        /// <summary>
        /// Holds the Row and Column text field contents as strings; these defaults are overwritten
        /// by SetEditLevelState from the real grid size before they are shown.
        /// </summary>
        private string RowCount = "15";
        private string ColumnCount = "20";
        /// <summary>
        /// The level being edited, renamed or deleted; SetSelectLevelState sets it to null, so the
        /// edit-only paths rely on State to avoid touching it.
        /// </summary>
        private LevelPair LevelPair;
        /// <summary>
        /// Solver progress from the last CHECK; null means no check result, and RefreshUnknown then
        /// clears every unknown mark.
        /// </summary>
        private LevelProgress LevelProgress;

        //------------------

        private StateType State;

        /// <summary>
        /// State starts at SelectLevel, the first member, unless the LevelPair constructor moves it
        /// straight into EditLevel.
        /// </summary>
        private enum StateType
        {
            SelectLevel,
            RenameLevel,
            DeleteLevel,
            EditLevel,
            Pallete
        }

        //------------------------
        private ModeType Mode;

        /// <summary>
        /// Picks which list SelectLevelGui shows inside its scroll view; Select is the default.
        /// </summary>
        private enum ModeType
        {
            Select,
            File,
            Manage
        }

        private Vector2 Scroll;
        /// <summary>
        /// Text field contents for the Create button; they must hold integer text, because
        /// int.Parse throws FormatException otherwise.
        /// </summary>
        private string Level = "1";
        private string Sublevel = "1";
        private string LevelName = string.Empty;
        /// <summary>
        /// The two radio selections of the Manage list; each row draws one marker column for each
        /// of them.
        /// </summary>
        private LevelNumber SelectedLevelNumber1 = new LevelNumber();
        private LevelNumber SelectedLevelNumber2 = new LevelNumber();

        /// <summary>
        /// Results of Check all keyed by the LevelData instance, so a level only shows a result
        /// after Check all; both Check all and Sort all empty it.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<LevelData, LevelCheck> LevelCheckDictionary = new System.Collections.Generic.Dictionary<LevelData, LevelCheck>();
        private bool Edit;
        private LevelCheck LevelCheck;
        private const bool ExpertMode = true;

        /// <summary>
        /// Both panels start hidden; SetEditLevelState shows the editor panel later and
        /// SetPaletteState shows the palette panel.
        /// </summary>
        public EditorLevelController(EditorPanelGui editorPanelGui, PalettePanelGui palettePanelGui, IStateMachineGf stateMachineGf, StateMachineData stateMachineData, IStateMachineSwitcher stateSwitcher)
        {
            EditorSceneHierarchy = new EditorSceneHierarchy();
            EditorPanelGui = editorPanelGui;
            PalettePanelGui = palettePanelGui;
            StateMachineGf = stateMachineGf;
            StateMachineData = stateMachineData;
            StateSwitcher = stateSwitcher;

            EditorPanelGui.SetActive(false);
            PalettePanelGui.SetActive(false);
        }

        /// <summary>
        /// Opens straight into editing the given level once the base constructor has built the
        /// hierarchy and hidden the panels, so the editor panel ends up shown.
        /// </summary>
        public EditorLevelController(LevelPair levelPair, EditorPanelGui editorPanelGui, PalettePanelGui palettePanelGui, IStateMachineGf stateMachineGf, StateMachineData stateMachineData, IStateMachineSwitcher stateSwitcher)
            : this(editorPanelGui, palettePanelGui, stateMachineGf, stateMachineData, stateSwitcher)
        {
            SetEditLevelState(levelPair);
        }

        /// <summary>
        /// Copies the level's colour crystal for each level colour slot onto the matching editor
        /// panel button, keeping the buttons in step after sorting, swapping or opening a level.
        /// </summary>
        private void RefreshButtonColor()
        {
            foreach (var index in SetInfoHelper.LevelColorSlot)
            {
                var paletteSlot = LevelPair.LevelData.ColorCrystalArray.Get(index);
                EditorPanelGui.SetButtonColor(index, paletteSlot);
            }
        }

        /// <summary>
        /// Lets the panel update its selection first, because RefreshUnknown and
        /// RefreshGroupCounter both read SelectedColorButtonIndex.
        /// </summary>
        public void OnColorButtonClick(Index1<LevelColorSlot> index)
        {
            EditorPanelGui.OnColorButtonClick(index);
            RefreshUnknown();
            RefreshGroupCounter();
        }

        /// <summary>
        /// Writes one group count per grid row and per column into the counter renders for the
        /// selected colour; with the empty colour selected every counter is set to zero.
        /// </summary>
        private void RefreshGroupCounter()
        {
            if (GameplayHelper.IsEmptyColor(EditorPanelGui.SelectedColorButtonIndex))
            {
                var rowArray = EditorGridManager.RowEditorGroupCounterRender;
                foreach (var index in rowArray.TraverseIndex())
                {
                    var editorGroupCounterRender = EditorGridManager.RowEditorGroupCounterRender[index];
                    editorGroupCounterRender.SetCount(0);
                }

                var columnArray = EditorGridManager.ColumnEditorGroupCounterRender;
                foreach (var index in columnArray.TraverseIndex())
                {
                    var editorGroupCounterRender = EditorGridManager.ColumnEditorGroupCounterRender[index];
                    editorGroupCounterRender.SetCount(0);
                }
            }
            else
            {
                // Rebuilds the progress from the current grid on every call, so the counts always
                // match the latest paint. A fake profile manager is passed, and the Normal mode is
                // used.
                var levelProgress = new LevelProgress(LevelPair.LevelData, LevelPair.LevelNumber, true, GameplayMode.Normal, new FakeMosaicProfileManager(), StateMachineData.DataBase);
                {
                    var rowArray = EditorGridManager.RowEditorGroupCounterRender;
                    foreach (var index in rowArray.TraverseIndex())
                    {
                        var editorGroupCounterRender = EditorGridManager.RowEditorGroupCounterRender[index];
                        // Counts the groups of the selected colour in this row; the column loop
                        // below does the same per column.
                        editorGroupCounterRender.SetCount(levelProgress.ColorProgressList[EditorPanelGui.SelectedColorButtonIndex].RowProgressList[index].GroupProgressList.Count);
                    }
                }
                {
                    var columnArray = EditorGridManager.ColumnEditorGroupCounterRender;
                    foreach (var index in columnArray.TraverseIndex())
                    {
                        var editorGroupCounterRender = EditorGridManager.ColumnEditorGroupCounterRender[index];
                        editorGroupCounterRender.SetCount(levelProgress.ColorProgressList[EditorPanelGui.SelectedColorButtonIndex].ColumnProgressList[index].GroupProgressList.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the unknown mark on every cell when there is no check result or the empty colour
        /// is selected; otherwise asks LevelProgress whether the cell is still unknown for the
        /// selected colour.
        /// </summary>
        private void RefreshUnknown()
        {
            foreach (var index in LevelPair.LevelData.LevelGrid)
            {
                if (LevelProgress == null)
                {
                    EditorGridManager.SetUnknown(index, false);
                }
                else if (GameplayHelper.IsEmptyColor(EditorPanelGui.SelectedColorButtonIndex))
                {
                    EditorGridManager.SetUnknown(index, false);
                }
                else
                {
                    var value = LevelProgress.IsUnknown(index, EditorPanelGui.SelectedColorButtonIndex);
                    EditorGridManager.SetUnknown(index, value);
                }
            }
        }

        public void OnPaletteButtonClick()
        {
            SetPaletteState();
        }

        /// <summary>
        /// Called each frame; GetMouseButton stays true while the button is held, so dragging
        /// paints every cell the pointer crosses.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            // The cell coordinate is computed before the state check, but it is used only in
            // EditLevel after the InRange test.
            var gameCoord = EditorSceneHierarchy.MousePositionToCellCoord(Input.mousePosition);
            if (State == StateType.EditLevel)
            {
                // Copies the Caption text field into the level each frame, which is how caption
                // edits reach LevelData.
                LevelPair.LevelData.Caption = Caption;
                if (LevelPair.LevelData.InRange(gameCoord))
                {
                    if (Input.GetMouseButton(0))
                    {
                        // Left click with the empty colour erases the cell. The check result and
                        // LevelProgress are both dropped here.
                        if (GameplayHelper.IsEmptyColor(EditorPanelGui.SelectedColorButtonIndex) && CompareHelper.NotEqual(LevelPair.LevelData.CellColor[gameCoord], EditorPanelGui.SelectedColorButtonIndex))
                        {
                            LevelProgress = null;
                            LevelCheck = null;
                            LevelPair.LevelData.Set(gameCoord, LevelColorSlot.EmptyColor());
                            EditorGridManager.RefreshCells();
                            RefreshGroupCounter();
                        }
                        else if (GameplayHelper.NotEmptyColor(EditorPanelGui.SelectedColorButtonIndex) && CompareHelper.NotEqual(LevelPair.LevelData.CellColor[gameCoord], EditorPanelGui.SelectedColorButtonIndex))
                        {
                            LevelProgress = null;
                            LevelCheck = null;
                            LevelPair.LevelData.Set(gameCoord, EditorPanelGui.SelectedColorButtonIndex);
                            EditorGridManager.RefreshCells();
                            RefreshGroupCounter();
                        }
                    }
                    // The right button always erases, whatever colour is selected, and only when
                    // the cell is not already empty.
                    if (Input.GetMouseButton(1))
                    {
                        if (GameplayHelper.NotEmptyColor(LevelPair.LevelData.CellColor[gameCoord]))
                        {
                            LevelProgress = null;
                            LevelCheck = null;
                            LevelPair.LevelData.Set(gameCoord, LevelColorSlot.EmptyColor());
                            EditorGridManager.RefreshCells();
                            RefreshGroupCounter();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches the immediate-mode GUI for the current state; Pallete draws nothing here
        /// because the palette panel shows the palette.
        /// </summary>
        public void OnGui()
        {
            switch (State)
            {
                case StateType.SelectLevel:
                    SelectLevelGui();
                    break;
                case StateType.DeleteLevel:
                    DeleteLevelGui();
                    break;
                case StateType.RenameLevel:
                    RenameLevelGui();
                    break;
                case StateType.EditLevel:
                    EditLevelGui();
                    break;
                case StateType.Pallete:
                    PaletteGui();
                    break;
            }
        }

        /// <summary>
        /// Yes removes the level from the database and returns to the list; No only returns, and in
        /// both cases SetSelectLevelState clears LevelPair.
        /// </summary>
        private void DeleteLevelGui()
        {
            GUILayout.Label(string.Format("Are you sure want to delete \n {0}", LevelPair.LevelName));
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("No"))
            {
                SetSelectLevelState();
            }
            if (GUILayout.Button("Yes"))
            {
                StateMachineData.LevelDataBase.Remove(LevelPair.LevelNumber);
                SetSelectLevelState();
            }
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// LevelName is seeded from the level by SetRenameLevelState, so the field opens with the
        /// current name; Ok writes it through the database.
        /// </summary>
        private void RenameLevelGui()
        {
            LevelName = GUILayout.TextField(LevelName);
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Cancel"))
            {
                SetSelectLevelState();
            }
            if (GUILayout.Button("Ok"))
            {
                StateMachineData.LevelDataBase.Rename(LevelPair.LevelNumber, LevelName);
                SetSelectLevelState();
            }
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Each row offers move up (U), move down (D), rename (R) and delete (X); U and D move the
        /// level by one place in the database order.
        /// </summary>
        private void FileModeGui()
        {
            foreach (var index in StateMachineData.LevelDataBase.LevelList)
            {
                var levelPair = StateMachineData.LevelDataBase.Get(index);
                var levelData = levelPair.LevelData;
                var name = levelPair.LevelName;

                GUILayout.BeginHorizontal();
                GUILayout.Label(name, GUILayout.Width(150));
                if (GUILayout.Button("U", GUILayout.Width(30)))
                {
                    StateMachineData.LevelDataBase.Move(index, -1);
                }
                if (GUILayout.Button("D", GUILayout.Width(30)))
                {
                    StateMachineData.LevelDataBase.Move(index, +1);
                }
                if (GUILayout.Button("R", GUILayout.Width(30)))
                {
                    SetRenameLevelState(levelPair);
                }
                if (GUILayout.Button("X", GUILayout.Width(30)))
                {
                    SetDeleteLevelState(levelPair);
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Takes the selection field by ref so a click writes into SelectedLevelNumber1 or 2
        /// directly; the selected row shows a marker button whose click does nothing.
        /// </summary>
        private void DotGui(ref LevelNumber SelectedLevelNumber, LevelNumber levelNumber)
        {
            if (CompareHelper.IsEqual(levelNumber, SelectedLevelNumber))
            {
                GUILayout.Button("Х", GUILayout.Width(20));
            }
            else if (GUILayout.Button(" ", GUILayout.Width(20)))
            {
                SelectedLevelNumber = levelNumber;
            }
        }

        private void ManageModeGui()
        {
            foreach (var levelNumber in StateMachineData.LevelDataBase.LevelList)
            {
                var levelPair = StateMachineData.LevelDataBase.Get(levelNumber);
                var levelData = levelPair.LevelData;
                var name = levelPair.LevelName;

                GUILayout.BeginHorizontal();

                DotGui(ref SelectedLevelNumber1, levelNumber);
                DotGui(ref SelectedLevelNumber2, levelNumber);

                GUILayout.Label(name, GUILayout.Width(100));
                GUILayout.Label(levelData.Caption, GUILayout.Width(100));
                // SWAP appears only on the rows picked by either selection; it exchanges the two
                // levels in the database and also exchanges the two selections.
                if (CompareHelper.IsEqual(levelNumber, SelectedLevelNumber1) ||
                    CompareHelper.IsEqual(levelNumber, SelectedLevelNumber2))
                {
                    if (GUILayout.Button("SWAP", GUILayout.Width(60)))
                    {
                        StateMachineData.LevelDataBase.Swap(SelectedLevelNumber1, SelectedLevelNumber2);
                        Helper.Swap(ref SelectedLevelNumber1, ref SelectedLevelNumber2);
                    }
                }
                else
                {
                    GUILayout.Button("  ", GUILayout.Width(60));
                }

                GUILayout.Label(string.Format("({0},{1})", levelData.LevelGrid.RowCount, levelData.LevelGrid.ColumnCount), GUILayout.Width(60));

                // Check columns are drawn only for levels that have an entry from the last Check
                // all.
                var ez = " ";
                if (LevelCheckDictionary.ContainsKey(levelData))
                {
                    var levelCheck = LevelCheckDictionary[levelData];
                    if (levelCheck.Completeness)
                    {
                        // The letter is 'A' shifted by ColorUsedCount minus 3, so 3 colours give
                        // 'A' and 5 colours give 'C'.
                        GUILayout.Label(string.Format("OK   {0} - {1}  {2}", (char)('A' + levelData.ColorUsedCount - 3), levelCheck.IterationCount, ez), GUILayout.Width(80));
                    }
                    else
                    {
                        GUILayout.Label(string.Format("BAD   {0} - {1}  {2}", (char)('A' + levelData.ColorUsedCount - 3), levelCheck.IterationCount, ez), GUILayout.Width(80));
                    }
                    if (!levelCheck.GroupCheckResult)
                    {
                        GUILayout.Label("GROUP ERORR", GUILayout.Width(100));
                    }
                    else
                    {
                        GUILayout.Label("        ", GUILayout.Width(100));
                    }
                }


                GUILayout.EndHorizontal();
            }
        }

        private void SelectModeGui()
        {
            foreach (var levelNumber in StateMachineData.LevelDataBase.LevelList)
            {
                var levelPair = StateMachineData.LevelDataBase.Get(levelNumber);
                var levelData = levelPair.LevelData;
                var name = levelPair.LevelName;

                GUILayout.BeginHorizontal();
                // A trailing asterisk marks levels whose LevelData reports ExistChanges.
                if (GUILayout.Button(name + (levelData.ExistChanges ? "*" : string.Empty), GUILayout.Width(150)))
                {
                    SetEditLevelState(levelPair);
                }
                GUILayout.Label(levelData.Caption);
                GUILayout.EndHorizontal();
            }
        }

        private void ModeButton(string text, ModeType modeType)
        {
            if (GUILayout.Button(Mode != modeType ? text : "<" + text + ">", GUILayout.Width(100)))
            {
                Mode = modeType;
            }
        }

        /// <summary>
        /// Draws the menu button, the mode tabs, the scrolled level list for the current mode, the
        /// Create row and SAVE ALL.
        /// </summary>
        private void SelectLevelGui()
        {
            if (GUILayout.Button("BACk TO MENU", GUILayout.Height(50)))
            {
                StateSwitcher.SetMainMenuState();
            }

            GUILayout.BeginHorizontal();
            ModeButton("Select", ModeType.Select);
            ModeButton("File", ModeType.File);
            ModeButton("Manage", ModeType.Manage);
            GUILayout.Space(20);

            // Check all and Sort all are offered only in Manage mode, since Manage is the view
            // that shows their results.
            if (Mode == ModeType.Manage)
            {
                if (GUILayout.Button("Check all"))
                {
                    CheckAll();
                }
                if (GUILayout.Button("Sort all"))
                {
                    SortAll();
                }
            }
            GUILayout.EndHorizontal();

            Scroll = GUILayout.BeginScrollView(Scroll, GUILayout.Width(600));

            switch (Mode)
            {
                case ModeType.Select:
                    SelectModeGui();
                    break;
                case ModeType.File:
                    FileModeGui();
                    break;
                case ModeType.Manage:
                    ManageModeGui();
                    break;
            }

            GUILayout.EndScrollView();

            GUILayout.Space(20);

            GUILayout.BeginHorizontal();
            Level = GUILayout.TextField(Level, GUILayout.Width(50));
            Sublevel = GUILayout.TextField(Sublevel, GUILayout.Width(50));

            // Builds the level number from the episode and sublevel fields, creates the level in
            // the database and opens it for editing at once.
            if (GUILayout.Button("Create", GUILayout.Width(150)))
            {
                var episodeSet = new Index1<EpisodeSet>(int.Parse(Level));
                var sublevelSet = new Index1<SublevelSet>(int.Parse(Sublevel));
                var levelNumber = new LevelNumber(episodeSet, sublevelSet);
                var levelPair = StateMachineData.LevelDataBase.Create(levelNumber);
                SetEditLevelState(levelPair);
            }
            GUILayout.EndHorizontal();

            if (GUILayout.Button("SAVE ALL", GUILayout.Width(150)))
            {
                StateMachineData.LevelDataBase.Save();
            }
        }

        /// <summary>
        /// Lays out four columns: level settings, navigation buttons, check results, and colour
        /// sort or move tools.
        /// </summary>
        private void EditLevelGui()
        {
            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Caption: ");
            Caption = GUILayout.TextField(Caption, GUILayout.Width(100));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Row: ");
            RowCount = GUILayout.TextField(RowCount, GUILayout.Width(100));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Column: ");
            ColumnCount = GUILayout.TextField(ColumnCount, GUILayout.Width(100));
            GUILayout.EndHorizontal();

            // The old grid objects are destroyed before the resize and a new manager is built for
            // the new size; progress and check are dropped because they describe the old grid.
            if (GUILayout.Button("RESIZE", GUILayout.Width(150)))
            {
                var rowCount = int.Parse(RowCount);
                var columnCount = int.Parse(ColumnCount);
                EditorGridManager.Destroy();
                LevelPair.LevelData.Resize(rowCount, columnCount);
                LevelProgress = null;
                LevelCheck = null;
                EditorGridManager = new EditorGridManager(StateMachineGf, StateMachineData.ResourceReferenceManager, LevelPair.LevelData, EditorSceneHierarchy);
            }

            // ColorUsedCount is read from the level on every draw, so it follows paints at once.
            GUILayout.Label("Colors used: " + LevelPair.LevelData.ColorUsedCount);

            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Space(10);
            if (GUILayout.Button("CLOSE", GUILayout.Width(150)))
            {
                SetSelectLevelState();
            }
            if (GUILayout.Button("SAVE ALL", GUILayout.Width(150)))
            {
                StateMachineData.LevelDataBase.Save();
            }
            if (GUILayout.Button("PLAY", GUILayout.Width(150)))
            {
                // Hands the level to the mosaic state with false as the second argument; SHOW
                // below passes true.
                StateSwitcher.SetMosaicState(LevelPair, false, true);
            }
            GUILayout.EndVertical();
            
            GUILayout.Space(20);

            GUILayout.BeginVertical();
            if (GUILayout.Button("CHECK", GUILayout.Width(150), GUILayout.Height(50)))
            {
                // CheckLevel fills LevelProgress through the out argument. RefreshUnknown then
                // uses it to mark the cells the solver left unknown.
                LevelCheck = BotController.CheckLevel(LevelPair.LevelData, LevelPair.LevelNumber, GameplayMode.Normal, out LevelProgress, StateMachineData.DataBase);
                RefreshUnknown();
            }
            // The result panel is drawn only after CHECK; SHOW and Clear appear only when
            // completeness or the group check failed.
            if (LevelCheck != null)
            {
                // Clear is deferred to the end of this block because the labels below still read
                // LevelCheck; nulling it inside the button branch would make the IterationCount
                // read fail this frame.
                bool clear = false;
                if (!LevelCheck.Completeness || !LevelCheck.GroupCheckResult)
                {
                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button("SHOW", GUILayout.Width(150)))
                    {
                        StateSwitcher.SetMosaicState(LevelPair, true, true);
                    }
                    if (GUILayout.Button("Clear", GUILayout.Width(150)))
                    {
                        clear = true;
                    }
                    GUILayout.EndHorizontal();
                }
                GUILayout.Label("iteration count: " + LevelCheck.IterationCount);
                if (LevelCheck.Completeness && LevelCheck.GroupCheckResult)
                {
                    GUILayout.Label("OK");
                }
                if (!LevelCheck.Completeness)
                {
                    GUILayout.Label("Completeness: BAD");
                }
                if (!LevelCheck.GroupCheckResult)
                {
                    GUILayout.Label("Group check: BAD");
                }
                if (clear)
                {
                    // Dropping both results and refreshing removes every unknown mark from the
                    // grid.
                    LevelCheck = null;
                    LevelProgress = null;
                    RefreshUnknown();
                }
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            // SortColor reorders the level's colours, so the buttons and cells are redrawn from
            // the new order.
            if (GUILayout.Button("SORT", GUILayout.Width(150)))
            {
                LevelPair.LevelData.SortColor();
                RefreshButtonColor();
                EditorGridManager.RefreshCells();
            }
            // The move arrows need a non-empty selected colour; each arrow checks the slot range
            // bounds first, so MoveColor never steps past MinIndex or MaxIndex.
            if (LevelPair != null && GameplayHelper.NotEmptyColor(EditorPanelGui.SelectedColorButtonIndex))
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button("<<"))
                {
                    if (CompareHelper.NotEqual(EditorPanelGui.SelectedColorButtonIndex, SetInfoHelper.LevelColorSlot.MinIndex))
                    {
                        MoveColor(-1);
                    }
                }
                // Shows how many cells use the selected colour.
                GUILayout.Label(LevelPair.LevelData.GetColorCount(EditorPanelGui.SelectedColorButtonIndex).ToString());
                if (GUILayout.Button(">>"))
                {
                    if (CompareHelper.NotEqual(EditorPanelGui.SelectedColorButtonIndex, SetInfoHelper.LevelColorSlot.MaxIndex))
                    {
                        MoveColor(+1);
                    }
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Moves the selected colour one slot left or right: for slot 2 with -1, slot 1 becomes
        /// selected and the data of slots 1 and 2 are swapped, so the selection follows the moved
        /// colour.
        /// </summary>
        private void MoveColor(int indexDeta)
        {
            var a = EditorPanelGui.SelectedColorButtonIndex;
            var b = EditorPanelGui.SelectedColorButtonIndex.Plus(indexDeta);
            // The selection changes before the swap, and a and b hold both slot indexes
            // beforehand, so the swap still uses the original pair.
            EditorPanelGui.OnColorButtonClick(EditorPanelGui.SelectedColorButtonIndex.Plus(indexDeta));
            LevelPair.LevelData.SwapColor(a, b);
            EditorGridManager.RefreshCells();
            RefreshButtonColor();
        }

        private void PaletteGui()
        {

        }

        /// <summary>
        /// Leaves editing or a dialog: destroys the grid objects if there are any, forgets the
        /// level and its cached results, and hides both panels.
        /// </summary>
        private void SetSelectLevelState()
        {
            if (EditorGridManager != null)
            {
                EditorGridManager.Destroy();
                EditorGridManager = null;
            }
            State = StateType.SelectLevel;
            LevelPair = null;
            LevelProgress = null;
            LevelCheck = null;
            EditorPanelGui.SetActive(false);
            PalettePanelGui.SetActive(false);
        }

        /// <summary>
        /// Keeps the level in LevelPair so the confirmation can show its name and Yes knows what to
        /// remove.
        /// </summary>
        private void SetDeleteLevelState(LevelPair levelPair)
        {
            LevelPair = levelPair;
            State = StateType.DeleteLevel;
        }

        private void SetRenameLevelState(LevelPair levelPair)
        {
            LevelPair = levelPair;
            LevelName = levelPair.LevelName;
            State = StateType.RenameLevel;
        }

        /// <summary>
        /// An existing grid manager is kept, which the palette round trip relies on when it returns
        /// here with the same LevelPair. LevelPair must be assigned before OnColorButtonClick,
        /// because the refreshes it triggers read LevelPair. Selecting slot 0 resets the colour
        /// selection each time the editor is entered.
        /// </summary>
        private void SetEditLevelState(LevelPair levelPair)
        {
            if (EditorGridManager == null)
            {
                EditorGridManager = new EditorGridManager(StateMachineGf, StateMachineData.ResourceReferenceManager, levelPair.LevelData, EditorSceneHierarchy);
            }
            LevelPair = levelPair;
            Caption = LevelPair.LevelData.Caption;
            RowCount = LevelPair.LevelData.LevelGrid.RowCount.ToString();
            ColumnCount = LevelPair.LevelData.LevelGrid.ColumnCount.ToString();
            State = StateType.EditLevel;
            RefreshButtonColor();
            OnColorButtonClick(new Index1<LevelColorSlot>(0));
            EditorPanelGui.SetActive(true);
            PalettePanelGui.SetActive(false);
        }

        /// <summary>
        /// Shows the palette panel on top; the editor panel is not hidden here, and OnGui draws
        /// nothing while in this state.
        /// </summary>
        private void SetPaletteState()
        {
            State = StateType.Pallete;
            PalettePanelGui.SetActive(true);
        }

        public void OnPaletteCloseButtonClick()
        {
            SetEditLevelState(LevelPair);
        }

        public void OnPaletteColorButtonClick(Index1<PaletteSlot> index1)
        {
            PalettePanelGui.OnColorButtonClick(index1);
        }

        public void OnPaletteSetColorButtonClick()
        {
            PalettePanelGui.OnSetColorButtonClick();
        }

        /// <summary>
        /// Writes the chosen palette crystal into the selected level colour slot only when a
        /// non-empty colour is selected and the palette has a selection. Both panels are then
        /// refreshed, and the editor is re-entered either way.
        /// </summary>
        public void OnPaletteSelectButtonClick()
        {
            if (GameplayHelper.NotEmptyColor(EditorPanelGui.SelectedColorButtonIndex))
            {
                if (PalettePanelGui.SelectedColorButtonIndex.IsJust)
                {
                    var paletteSlot = PalettePanelGui.GetSelectedColorCrystal();
                    LevelPair.LevelData.ColorCrystalArray.Set(EditorPanelGui.SelectedColorButtonIndex, paletteSlot);
                    EditorPanelGui.SetButtonColor(EditorPanelGui.SelectedColorButtonIndex, paletteSlot);
                    EditorGridManager.RefreshCells();
                }
            }
            SetEditLevelState(LevelPair);
        }

        /// <summary>
        /// Runs the solver on every level and keeps each result for the Manage list. Captions are
        /// tracked in a set, so each repeat after the first is logged: captions A, B, A give one
        /// error, for the third level.
        /// </summary>
        private void CheckAll()
        {
            var levelHash = new System.Collections.Generic.HashSet<string>();
            LevelCheckDictionary.Clear();
            foreach (var levelNumber in StateMachineData.LevelDataBase.LevelList)
            {
                var levelPair = StateMachineData.LevelDataBase.Get(levelNumber);
                LevelProgress levelProgress = null;
                var levelData = levelPair.LevelData;
                var levelCheck = BotController.CheckLevel(levelData, levelPair.LevelNumber, GameplayMode.Normal, out levelProgress, StateMachineData.DataBase);
                LevelCheckDictionary.Add(levelPair.LevelData, levelCheck);
                if (levelHash.Contains(levelPair.LevelData.Caption))
                {
                    Debug.LogError(string.Format("Duplicate name '{0}'. Level {1}", levelPair.LevelData.Caption, levelPair.LevelName));
                }
                else
                {
                    levelHash.Add(levelPair.LevelData.Caption);
                }
            }
        }

        /// <summary>
        /// Sorts the colours of every level; the check results are dropped first because they were
        /// computed for the old colour order.
        /// </summary>
        private void SortAll()
        {
            LevelCheckDictionary.Clear();
            foreach (var levelNumber in StateMachineData.LevelDataBase.LevelList)
            {
                var levelPair = StateMachineData.LevelDataBase.Get(levelNumber);
                var levelData = levelPair.LevelData;
                levelData.SortColor();
            }
        }
    }
}
