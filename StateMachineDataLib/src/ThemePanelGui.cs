/*
 * Runs the tiles-and-palette window, where the player picks a dot set, a crystal set and the dark
 * theme while a 5x5 preview grid shows the result. Selections are written straight into
 * SettingsManager and LateSettingsManager. The listener is then told, and the selection markers
 * and preview are redrawn from those managers. Dot and crystal buttons, preview cells and markers
 * are all found by child name under the window object. The listener must be set before any click,
 * since every handler calls it. RefreshAll brings the whole window in line with the stored
 * settings.
 */
namespace StateMachineDataLib
{
    using CategoryTheoryLib;
    using DataBaseLib;
    using GuiLib;
    using InterfacesLib;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class ThemePanelGui : WindowPanelGui
    {
        public ThemePanelGui(ResourceReferenceManager resourceReferenceManager, SettingsManager settingsManager, LateSettingsManager lateSettingsManager, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject) : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            this.Localizer = stateMachineStpSmLoc;
            this.SettingsManager = settingsManager;
            this.LateSettingsManager = lateSettingsManager;
            this.ResourceReferenceManager = resourceReferenceManager;
            this.SelectionCrystal = stateMachineGf.CreateGameObjectGui(this.GetChild("SelectionCrystal"));
            this.SelectionDot = stateMachineGf.CreateGameObjectGui(this.GetChild("SelectionDot"));
            this.CellConner = stateMachineGf.CreateGameObjectGui(this.GetChild("CellConner"));
            // One dot button per entry of the dot set, each found under a child named "DotButton"
            // followed by its index.
            this.DotButton = new Array1<DotSet, DotButtonGui>(SetInfoHelper.DotSet);

            foreach (Index1<DotSet> index in this.DotButton.TraverseIndex())
            {
                this.DotButton[index] = new DotButtonGui(this.ResourceReferenceManager, index, this.GetChild("DotButton" + index), stateMachineGf);
            }

            this.CrystalButton = new Array1<CrystalSet, IAnimButtonGui>(SetInfoHelper.CrystalSet);

            foreach (Index1<CrystalSet> index in this.CrystalButton.TraverseIndex())
            {
                this.CrystalButton[index] = stateMachineGf.CreateAnimButtonGui(this.GetChild("CrystalButton" + index));
                // Crystal buttons always use the palette slot in
                // GameplayHelper.SettingsPaletIndex, not the per-cell slots of the preview.
                this.CrystalButton[index].SetSprite(this.ResourceReferenceManager.GetCrystalSprite(index, GameplayHelper.SettingsPaletIndex));
            }

            // The preview is CellRow by CellRow. Each cell is looked up under CellConner by a name
            // built from its row and column.
            this.CellGrid = new Array2<LevelGrid, ThemeCellGui>(new LevelGrid(CellRow, CellRow));

            foreach (Index2<LevelGrid> index in this.CellGrid.TraverseIndex())
            {
                this.CellGrid[index] = new ThemeCellGui(index, stateMachineGf, this.ResourceReferenceManager, this.CellConner.GetChild(string.Format("Cell_{0}_{1}", index.Value1, index.Value2)));
            }

            this.DarkThemeCheckbox = stateMachineGf.CreateCheckboxGui(LocalizedTextType.SettingsDarkTheme, this.GetChild("DarkThemeCheckbox"));
            this.OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.GetChild("OkButton"));
        }

        public static ThemePanelGui Find(ResourceReferenceManager resourceReferenceManager, SettingsManager settingsManager, LateSettingsManager lateSettingsManager, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine)
        {
            GameObject gameObject = RenderHelper.Find("ThemePanelGui");
            return new ThemePanelGui(resourceReferenceManager, settingsManager, lateSettingsManager, stateMachineGf, stateMachine, gameObject);
        }

        public void SetListener(IListener listener)
        {
            this.Listener = listener;

            foreach (Index1<DotSet> index in this.DotButton.TraverseIndex())
            {
                // Copying the loop variable gives each lambda its own index, so each button
                // reports its own set rather than a shared one.
                Index1<DotSet> dotIndexLocal = index;
                this.DotButton[dotIndexLocal].SetClickAction(() => this.OnDotClick(dotIndexLocal), SoundType.UIClick);
            }

            foreach (Index1<CrystalSet> index in this.CrystalButton.TraverseIndex())
            {
                Index1<CrystalSet> crystalIndexLocal = index;
                this.CrystalButton[crystalIndexLocal].SetClickAction(() => this.OnCrystalClick(crystalIndexLocal), SoundType.UIClick);
            }

            // Only the Ok button goes straight to the listener. The other controls pass through
            // local handlers that also store the setting and redraw.
            this.OkButton.SetClickAction(listener.OnThemeOkClick, SoundType.UIClick);
            this.DarkThemeCheckbox.SetListener(this.OnThemeChangeDarkTheme);
        }

        public void RefreshButtonState()
        {
            this.DarkThemeCheckbox.SetSelected(this.LateSettingsManager.DarkTheme.Value);
        }

        private void OnThemeChangeDarkTheme(bool value)
        {
            // The setting is stored before the redraw, because RefreshTheme and RefreshCellGrid
            // read it back from LateSettingsManager.
            this.LateSettingsManager.DarkTheme.Value = value;
            this.Listener.OnThemeChangeDarkTheme(value);
            this.RefreshTheme();
            this.RefreshCellGrid();
        }

        public void RefreshLocalization()
        {
            this.DarkThemeCheckbox.RefreshLocalization();
        }

        public override void OnUpdate(float elapse)
        {
            // Base window logic runs first, then each button and the checkbox animate.
            base.OnUpdate(elapse);

            foreach (DotButtonGui b in this.DotButton)
            {
                b.OnUpdate(elapse);
            }

            foreach (IAnimButtonGui b in this.CrystalButton)
            {
                b.OnUpdate(elapse);
            }

            this.DarkThemeCheckbox.OnUpdate(elapse);
            this.OkButton.OnUpdate(elapse);
        }

        public void Show()
        {
            this.SetVisible(true);
        }

        private void OnCrystalClick(Index1<CrystalSet> crystalIndex)
        {
            this.SelectedCrystalIndex = crystalIndex;
            // Must be stored in SettingsManager first, because RefreshSelectedCrystal and
            // RefreshCellGrid read the current index back from there.
            this.SettingsManager.CurrentCrystalIndex = crystalIndex;
            this.Listener.OnThemeChangeCrystal(crystalIndex);
            this.RefreshSelectedCrystal();
            this.RefreshCellGrid();
        }

        private void OnDotClick(Index1<DotSet> dotIndex)
        {
            this.SelectedDotIndex = dotIndex;
            // Stored before the redraw for the same reason as the crystal click.
            this.SettingsManager.CurrentDotIndex = dotIndex;
            this.Listener.OnThemeChangeDot(dotIndex);
            this.RefreshSelectedDot();
            this.RefreshCellGrid();
        }

        /// <summary>
        /// Redraws dot buttons, preview, both markers and the checkbox from the stored settings, so
        /// the window matches them no matter what changed while it was hidden.
        /// </summary>
        public void RefreshAll()
        {
            this.RefreshTheme();
            this.RefreshCellGrid();
            this.RefreshSelectedCrystal();
            this.RefreshSelectedDot();
            this.RefreshButtonState();
        }

        public void RefreshTheme()
        {
            foreach (DotButtonGui b in this.DotButton)
            {
                // Dot buttons change only with the theme, so a dot or crystal click does not
                // redraw them.
                b.Set(this.LateSettingsManager.DarkTheme.Value);
            }
        }

        public void RefreshSelectedCrystal()
        {
            this.SelectedCrystalIndex = this.SettingsManager.CurrentCrystalIndex;
            // The marker moves to the selected button's local position, so marker and buttons
            // share a parent space.
            XVector2<VirtualScreenSpace> d = this.CrystalButton[this.SelectedCrystalIndex].GetLocalVirtualPosition();
            this.SelectionCrystal.SetLocalPosition(d);
        }

        public void RefreshCellGrid()
        {
            foreach (Index2<LevelGrid> index in this.CellGrid.TraverseIndex())
            {
                // Every cell gets the same theme, dot and crystal selection. Only the palette slot
                // chosen inside ThemeCellGui varies by position.
                this.CellGrid[index].Set(this.LateSettingsManager.DarkTheme.Value, this.SettingsManager.CurrentDotIndex, this.SettingsManager.CurrentCrystalIndex);
            }
        }

        public void RefreshSelectedDot()
        {
            this.SelectedDotIndex = this.SettingsManager.CurrentDotIndex;
            XVector2<VirtualScreenSpace> d = this.DotButton[this.SelectedDotIndex].GetLocalVirtualPosition();
            this.SelectionDot.SetLocalPosition(d);
        }

        public void Hide()
        {
            this.SetVisible(false);
        }

        /// <summary>
        /// Rows and columns of the preview grid.
        /// </summary>
        private const int CellRow = 5;
        private IListener Listener;
        private readonly ResourceReferenceManager ResourceReferenceManager;
        private readonly SettingsManager SettingsManager;
        private readonly LateSettingsManager LateSettingsManager;
        private readonly Array1<DotSet, DotButtonGui> DotButton;
        private readonly Array1<CrystalSet, IAnimButtonGui> CrystalButton;
        private readonly IButtonGui OkButton;
        private readonly ICheckboxGui DarkThemeCheckbox;
        private readonly ILocalizer Localizer;
        private readonly IGameObjectGui SelectionCrystal;
        private readonly IGameObjectGui SelectionDot;
        private readonly IGameObjectGui CellConner;
        private Index1<CrystalSet> SelectedCrystalIndex;
        private Index1<DotSet> SelectedDotIndex;
        private Array2<LevelGrid, ThemeCellGui> CellGrid;

        public interface IListener
        {
            void OnThemeChangeCrystal(Index1<CrystalSet> crystalIndex);
            void OnThemeChangeDot(Index1<DotSet> dotIndex);
            void OnThemeChangeDarkTheme(bool value);
            void OnThemeOkClick();
        }
    }
}
