/*
 * Builds and drives a three-tab settings window (settings, palette, language) on top of
 * TabWindowPanelGui, wrapping named children of each tab page through the IStateMachineGf factory.
 * The constructor lays out language, dot and crystal buttons and a preview cell grid, then syncs
 * the selection markers and cells from IStateMachineStm, which stays the source of truth for
 * language and theme. Click, drag and checkbox actions are attached only in SetListener: some go
 * straight to the listener, others pass through private handlers that first write the store or
 * hide the window. OnUpdate must be called by the owner each frame to tick the child controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace StateMachineDataLib
{
    public class SettingsTabWindowPanelGui : TabWindowPanelGui<SettingsWindowTab>
    {
        /// <summary>
        /// Chooses the layout: Mosaic moves the checkboxes and the difficulty and instruction
        /// buttons and shows the main menu and skip buttons, while MainMenu keeps existing
        /// positions and hides those two buttons.
        /// </summary>
        public enum StateType
        {
            MainMenu,
            Mosaic
        }

        /// <summary>
        /// Range handed to CreateSliderGui for both the sound and the music slider.
        /// </summary>
        private const int SliderMinValue = 20;
        private const int SliderMaxValue = 935;

        /// <summary>
        /// Used for both grid dimensions, so the palette preview has 5 by 5 = 25 cells.
        /// </summary>
        private const int CellRow = 5;
        /// <summary>
        /// Crystal and dot buttons each fill a block of 6 columns and 2 rows; ColumnCount splits a
        /// set's internal index into column and row.
        /// </summary>
        private const int ColumnCount = 6;
        private const int RowCount = 2;

        private readonly ApplicationConfig ApplicationConfig;
        private readonly AssetBundleManager AssetBundleManager;
        private readonly IStateMachineStm StateMachineStm;
        private readonly ResourceReferenceManager ResourceReferenceManager;

        private readonly ITooltipButtonGui SettingsOkButton;

        private readonly ISliderGui SoundSliderGui;
        private readonly ISliderGui MusicSliderGui;
        private readonly ITextGui SoundCaption;
        private readonly ITextGui MusicCaption;

        private readonly ICheckboxGui FullscreenCheckbox;
        private readonly ICheckboxGui CustomCursorCheckbox;

        private readonly IGameObjectGui Tab1;
        private readonly ITooltipButtonGui DifficultyButton;
        private readonly ITooltipButtonGui InstructionButton;
        private readonly ITooltipButtonGui SkipButton;
        private readonly ITooltipButtonGui MainMenuButton;

        private readonly ILocalizer Localizer;

        private readonly ITextGui LanguageCaption;
        private readonly IButtonGui LanguageOkButton;
        private readonly List<LanguageButtonGui> LanguageButtonGuiList = new List<LanguageButtonGui>();
        /// <summary>
        /// Null until OnLanguageClick or RefreshSelectedLanguage assigns it.
        /// </summary>
        private LanguageButtonGui SelectedLanguageButtonGui;
        private readonly IGameObjectGui LanguageSelection;
        private readonly IGameObjectGui LanguageContainer;

        private readonly IGameObjectGui Container;
        private readonly Array1<DotSet, DotButtonGui> DotButton;
        private readonly Array1<CrystalSet, IButtonGui> CrystalButton;
        private readonly IButtonGui PaletteOkButton;
        private readonly ICheckboxGui DarkThemeCheckbox;
        private readonly IGameObjectGui SelectionCrystal;
        private readonly IGameObjectGui SelectionDot;
        private readonly IGameObjectGui CellConner;
        private readonly ITextGui CrystalText;
        private readonly ITextGui DotText;
        /// <summary>
        /// Local copies of the stored crystal and dot indices; each Refresh method overwrites them
        /// from IStateMachineStm rather than trusting a previous click.
        /// </summary>
        private Index1<CrystalSet> SelectedCrystalIndex;
        private Index1<DotSet> SelectedDotIndex;
        /// <summary>
        /// Preview cells, all redrawn together by RefreshCellGrid whenever a theme value changes.
        /// </summary>
        private Array2<LevelGrid, ThemeCellGui> CellGrid;


        /// <summary>
        /// Assigned in SetListener and null before it; every private click handler dereferences it.
        /// </summary>
        private IListener Listener;


        /// <summary>
        /// Wraps the children of all three tab pages, creates language, dot and crystal buttons and
        /// the preview grid, then runs the four Refresh methods so markers, cells and dot buttons
        /// match the stored theme.
        /// </summary>
        public SettingsTabWindowPanelGui(StateType stateType,
                                         AssetBundleManager assetBundleManager,
                                         ApplicationConfig applicationConfig,
                                         IStateMachineStm stateMachineStm,
                                         ResourceReferenceManager resourceReferenceManager,
                                         IStateMachineGf stateMachineGf,
                                         IStateMachineStpSmLoc stateMachineStpSmLoc,
                                         GameObject gameObject) : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            ApplicationConfig = applicationConfig;
            AssetBundleManager = assetBundleManager;
            StateMachineStm = stateMachineStm;
            // The same object passed to the base class doubles as the localizer.
            Localizer = stateMachineStpSmLoc;
            ResourceReferenceManager = resourceReferenceManager;

            SettingsOkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Button_OK_Tooltip, GetChild(SettingsWindowTab.Settings, "SettingsOkButton"));

            SoundSliderGui = stateMachineGf.CreateSliderGui(SliderMinValue, SliderMaxValue, SliderControllerType.Horizontal, GetChild(SettingsWindowTab.Settings, "SoundSlider"));
            MusicSliderGui = stateMachineGf.CreateSliderGui(SliderMinValue, SliderMaxValue, SliderControllerType.Horizontal, GetChild(SettingsWindowTab.Settings, "MusicSlider"));
            SoundCaption = stateMachineGf.CreateTextGui(GetChild(SettingsWindowTab.Settings, "SoundCaption"));
            MusicCaption = stateMachineGf.CreateTextGui(GetChild(SettingsWindowTab.Settings, "MusicCaption"));


            FullscreenCheckbox = stateMachineGf.CreateCheckboxGui(LocalizedTextType.Settings_FullscreenCaption, GetChild(SettingsWindowTab.Settings, "FullscreenCheckbox"));
            CustomCursorCheckbox = stateMachineGf.CreateCheckboxGui(LocalizedTextType.Settings_CustomCursorCaption, GetChild(SettingsWindowTab.Settings, "CustomCursorCheckbox"));

            DifficultyButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Button_Difficulty_Tooltip, GetChild(SettingsWindowTab.Settings, "DifficultyButton"));
            InstructionButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Button_Instruction_Tooltip, GetChild(SettingsWindowTab.Settings, "InstructionButton"));
            SkipButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Button_Skip_Tooltip, GetChild(SettingsWindowTab.Settings, "SkipButton"));
            MainMenuButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Button_MainMenu_Tooltip, GetChild(SettingsWindowTab.Settings, "MainMenuButton"));


            LanguageCaption = stateMachineGf.CreateTextGui(GetChild(SettingsWindowTab.Language, "LanguageCaption"));
            LanguageOkButton = stateMachineGf.CreateButtonGui(GetChild(SettingsWindowTab.Language, "LanguageOkButton"));
            LanguageSelection = stateMachineGf.CreateGameObjectGui(GetChild(SettingsWindowTab.Language, "LanguageSelection"));
            LanguageContainer = stateMachineGf.CreateGameObjectGui(GetChild(SettingsWindowTab.Language, "LanguageContainer"));

            // Each used language gets a button placed by its index and the total language count,
            // showing the "flag_big" sprite loaded from the localization flag bundle under that
            // language's id.
            foreach (var item in Helper.TraverseWithIndex(applicationConfig.UsedLanguageList))
            {
                var language = item.Object;
                var languageButtonGui = LanguageButtonGui.Create(item.Index, language, LanguageButtonGui.GetPosition(item.Index, applicationConfig.UsedLanguageList.Count), LanguageContainer, stateMachineGf, stateMachineStpSmLoc);
                LanguageButtonGuiList.Add(languageButtonGui);

                var langSprite = assetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag, languageButtonGui.LanguageId, "flag_big");
                languageButtonGui.SetSprite(langSprite);
            }


            // The panel is deactivated before the state-specific layout is applied; the palette
            // widgets below are built while it is inactive.
            SetActive(false);

            // Mosaic overrides the positions of two checkboxes and two buttons with fixed virtual
            // coordinates; MainMenu leaves them where they are.
            if (stateType == StateType.Mosaic)
            {
                FullscreenCheckbox.SetVirtualPosition(new Vector2(-314, -660));
                CustomCursorCheckbox.SetVirtualPosition(new Vector2(271, -660));

                DifficultyButton.SetVirtualPosition(new Vector2(-260, 310));
                InstructionButton.SetVirtualPosition(new Vector2(270, 310));
            }

            // Both buttons exist in either state but are visible only in Mosaic.
            MainMenuButton.SetActive(stateType == StateType.Mosaic);
            SkipButton.SetActive(stateType == StateType.Mosaic);


            Container = stateMachineGf.CreateGameObjectGui(GetChild(SettingsWindowTab.Palette, "Container"));
            CrystalText = stateMachineGf.CreateTextGui(GetChild(SettingsWindowTab.Palette, "CrystalText"));
            DotText = stateMachineGf.CreateTextGui(GetChild(SettingsWindowTab.Palette, "DotText"));
            SelectionCrystal = stateMachineGf.CreateGameObjectGui(GetChild(SettingsWindowTab.Palette, "SelectionCrystal"));
            SelectionDot = stateMachineGf.CreateGameObjectGui(GetChild(SettingsWindowTab.Palette, "SelectionDot"));
            CellConner = stateMachineGf.CreateGameObjectGui(GetChild(SettingsWindowTab.Palette, "CellConner"));


            // One button per member of SetInfoHelper.DotSet, bound to the child named "DotButton"
            // plus the index, placed by DotButtonPosition and sized 80 by 80 virtual units.
            DotButton = new Array1<DotSet, DotButtonGui>(SetInfoHelper.DotSet);
            foreach (var dotIndex in DotButton.TraverseIndex())
            {
                DotButton[dotIndex] = new DotButtonGui(this.ResourceReferenceManager, dotIndex, Container.GetChild("DotButton" + dotIndex), stateMachineGf);
                DotButton[dotIndex].SetVirtualPosition(DotButtonPosition(dotIndex));
                DotButton[dotIndex].SetSize(new XVectorDelta2<VirtualScreenSpace>(80, 80));
            }

            CrystalButton = new Array1<CrystalSet, IButtonGui>(SetInfoHelper.CrystalSet);
            foreach (var crystalIndex in CrystalButton.TraverseIndex())
            {
                CrystalButton[crystalIndex] = stateMachineGf.CreateButtonGui(Container.GetChild("CrystalButton" + crystalIndex));
                // Crystal swatches use the fixed SettingsPaletIndex palette and are set only here,
                // so they do not change with the selection or the dark theme.
                CrystalButton[crystalIndex].SetSprite(ResourceReferenceManager.GetCrystalSprite(crystalIndex, GameplayHelper.SettingsPaletIndex));
                CrystalButton[crystalIndex].SetVirtualPosition(CrystalButtonPosition(crystalIndex));
                CrystalButton[crystalIndex].SetSize(new XVectorDelta2<VirtualScreenSpace>(80, 80));
            }


            // Each cell binds to a child of CellConner named from its two index values, e.g. index
            // (2, 3) binds "Cell_2_3".
            CellGrid = new Array2<LevelGrid, ThemeCellGui>(new LevelGrid(CellRow, CellRow));
            foreach (var cellIndex in CellGrid.TraverseIndex())
            {
                CellGrid[cellIndex] = new ThemeCellGui(cellIndex,
                                                       stateMachineGf,
                                                       ResourceReferenceManager,
                                                       CellConner.GetChild(string.Format("Cell_{0}_{1}", cellIndex.Value1, cellIndex.Value2)));
            }

            DarkThemeCheckbox = stateMachineGf.CreateCheckboxGui(LocalizedTextType.Theme_DarkTheme, GetChild(SettingsWindowTab.Palette, "DarkThemeCheckbox"));

            PaletteOkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Button_OK_Tooltip, GetChild(SettingsWindowTab.Palette, "PaletteOkButton"));

            // Must follow the button loops, since the selection markers read the buttons'
            // positions; the last two push the stored dark theme and indices into the cells and
            // dot buttons.
            RefreshSelectedCrystal();
            RefreshSelectedDot();
            RefreshCellGrid();
            RefreshTheme();
        }

        /// <summary>
        /// Splits the crystal's internal index into column (index % 6) and row (index / 6), e.g. 7
        /// gives column 1, row 1, and passes each with its count to Helper.Interpolate over x from
        /// -45 to 480 and y from -570 to -680.
        /// </summary>
        private Vector2 CrystalButtonPosition(Index1<CrystalSet> crystalIndex)
        {
            var index2 = SetInfoHelper.CrystalSet.GetInternalIndex(crystalIndex);
            var y = index2 / ColumnCount;
            var x = index2 % ColumnCount;

            var position = new Vector2(Helper.Interpolate(x, ColumnCount, -45, 480),
                                       Helper.Interpolate(y, RowCount, -570, -680));

            return position;
        }

        /// <summary>
        /// Same column and row split as CrystalButtonPosition, with the same x range, but y runs
        /// from -840 to -950, so the dot block never shares a y range with the crystal block.
        /// </summary>
        private Vector2 DotButtonPosition(Index1<DotSet> dotIndex)
        {
            var index2 = SetInfoHelper.DotSet.GetInternalIndex(dotIndex);

            var y = index2 / ColumnCount;
            var x = index2 % ColumnCount;

            var position = new Vector2(Helper.Interpolate(x, ColumnCount, -45, 480),
                                       Helper.Interpolate(y, RowCount, -840, -950));

            return position;
        }


        /// <summary>
        /// Refreshes the base tab captions first, then every text this panel owns; the main menu
        /// label is fitted to width 50 and the volume captions to height 70, and the checkboxes
        /// reload the caption keys they were created with.
        /// </summary>
        public void RefreshLocalization()
        {
            RefreshLocalizationTab();

            DifficultyButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.Button_Difficulty));
            InstructionButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.Button_Instruction));
            SkipButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.Button_Skip));
            MainMenuButton.SetTextFitWidth(Localizer.GetLocalizedText(LocalizedTextType.Button_MainMenu), 50);

            SoundCaption.SetTextFitHeight(Localizer.GetLocalizedText(LocalizedTextType.SoundName), 70);
            MusicCaption.SetTextFitHeight(Localizer.GetLocalizedText(LocalizedTextType.MusicName), 70);

            FullscreenCheckbox.RefreshLocalization();
            CustomCursorCheckbox.RefreshLocalization();
            DarkThemeCheckbox.RefreshLocalization();

            LanguageCaption.SetText(Localizer.GetLocalizedText(LocalizedTextType.LanguageName));
            CrystalText.SetText(Localizer.GetLocalizedText(LocalizedTextType.CrystalPalette));
            DotText.SetText(Localizer.GetLocalizedText(LocalizedTextType.DotPalette));
        }

        /// <summary>
        /// Reads live values (Unity's Screen.fullScreen, the base StateMachineStpSmLoc cursor flag,
        /// the stored dark theme) so the checkboxes reflect current state, not earlier clicks.
        /// </summary>
        public void RefreshButtonState()
        {
            FullscreenCheckbox.SetSelected(Screen.fullScreen);
            CustomCursorCheckbox.SetSelected(StateMachineStpSmLoc.UseCustomCursor);
            DarkThemeCheckbox.SetSelected(StateMachineStm.GetDarkTheme());
        }

        /// <summary>
        /// Stores the listener and attaches every action: slider drags, the fullscreen and cursor
        /// checkboxes and the four settings buttons go straight to the listener, while OK,
        /// language, dot, crystal and dark theme actions go through private handlers that update
        /// state or hide the window before notifying.
        /// </summary>
        public void SetListener(IListener listener)
        {
            this.Listener = listener;

            this.SettingsOkButton.SetClickAction(OnSettingsOkButtonClick, SoundType.Click);

            this.SoundSliderGui.SetDragAction(listener.OnSoundStart, listener.OnSoundProcess, listener.OnSoundEnd);
            this.MusicSliderGui.SetDragAction(listener.OnMusicStart, listener.OnMusicProcess, listener.OnMusicEnd);

            this.FullscreenCheckbox.SetListener(listener.OnChangeFullscreen);
            this.CustomCursorCheckbox.SetListener(listener.OnChangeCustomCursor);

            this.DifficultyButton.SetClickAction(listener.OnSettingsDifficultyButtonClick, SoundType.Click);
            this.InstructionButton.SetClickAction(listener.OnSettingsInstructionButtonClick, SoundType.Click);
            this.SkipButton.SetClickAction(listener.OnSettingsSkipButtonClick, SoundType.Click);
            this.MainMenuButton.SetClickAction(listener.OnSettingsMainMenuButtonClick, SoundType.Click);

            LanguageOkButton.SetClickAction(OnLanguageOkClick, SoundType.Click);
            foreach (var languageButtonGui in LanguageButtonGuiList)
            {
                // Each lambda captures its own copy, so a click reports the button it was attached
                // to; the dot and crystal loops below do the same with their indices.
                var languageButtonGuiLocal = languageButtonGui;
                languageButtonGui.SetClickAction(() => OnLanguageClick(languageButtonGuiLocal), SoundType.Click);
            }


            foreach (var dotIndex in DotButton.TraverseIndex())
            {
                var dotIndexLocal = dotIndex;
                DotButton[dotIndexLocal].SetClickAction(() => OnDotClick(dotIndexLocal), SoundType.Click);
            }

            foreach (var crystalIndex in CrystalButton.TraverseIndex())
            {
                var crystalIndexLocal = crystalIndex;
                CrystalButton[crystalIndexLocal].SetClickAction(() => OnCrystalClick(crystalIndexLocal), SoundType.Click);
            }

            this.PaletteOkButton.SetClickAction(OnPaletteOkClick, SoundType.Click);
            this.DarkThemeCheckbox.SetListener(OnThemeChangeDarkTheme);
        }

        /// <summary>
        /// Ticks the base panel, then each settings-tab and palette-tab control; the language tab
        /// controls are not ticked here.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            this.FullscreenCheckbox.OnUpdate(elapse);
            this.CustomCursorCheckbox.OnUpdate(elapse);
            this.SettingsOkButton.OnUpdate(elapse);
            this.SoundSliderGui.OnUpdate(elapse);
            this.MusicSliderGui.OnUpdate(elapse);
            this.DifficultyButton.OnUpdate(elapse);
            this.InstructionButton.OnUpdate(elapse);
            this.SkipButton.OnUpdate(elapse);
            this.MainMenuButton.OnUpdate(elapse);

            foreach (var dotButtonGui in DotButton)
            {
                dotButtonGui.OnUpdate(elapse);
            }

            foreach (var iButtonGui in CrystalButton)
            {
                iButtonGui.OnUpdate(elapse);
            }

            this.DarkThemeCheckbox.OnUpdate(elapse);
            PaletteOkButton.OnUpdate(elapse);
        }

        public void RefreshSliderPosition(float soundVolume, float musicVolume)
        {
            this.SoundSliderGui.SlidePosition = soundVolume;
            this.MusicSliderGui.SlidePosition = musicVolume;
        }


        /// <summary>
        /// Yields all three SettingsWindowTab values, each of which TabToString and TabCaption
        /// handle.
        /// </summary>
        protected override IEnumerable<SettingsWindowTab> TraverseTab()
        {
            yield return SettingsWindowTab.Settings;
            yield return SettingsWindowTab.Palette;
            yield return SettingsWindowTab.Language;
        }

        /// <summary>
        /// Maps each tab to a string equal to its enum member name; any other value, such as the
        /// default 0, throws.
        /// </summary>
        protected override string TabToString(SettingsWindowTab tab)
        {
            switch (tab)
            {
                case SettingsWindowTab.Settings:
                    return "Settings";
                case SettingsWindowTab.Palette:
                    return "Palette";
                case SettingsWindowTab.Language:
                    return "Language";
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Callbacks the owner implements; each volume slider reports drag start, progress and end
        /// with the current value.
        /// </summary>
        public interface IListener
        {
            void OnSettingsClose();

            void OnMusicStart(float volume);
            void OnMusicProcess(float volume);
            void OnMusicEnd(float volume);

            void OnSoundStart(float volume);
            void OnSoundProcess(float volume);
            void OnSoundEnd(float volume);

            void OnChangeFullscreen(bool fullscreen);

            void OnChangeCustomCursor(bool customCursor);

            void OnSettingsDifficultyButtonClick();
            void OnSettingsInstructionButtonClick();
            void OnSettingsSkipButtonClick();
            void OnSettingsMainMenuButtonClick();

            /// <summary>
            /// Called on every language button click, before OK; OnLanguageClick neither writes the
            /// store nor refreshes texts itself.
            /// </summary>
            void OnSelectLanguage(string languageId);

            void OnThemeChangeCrystal(Index1<CrystalSet> crystalIndex);
            void OnThemeChangeDot(Index1<DotSet> dotIndex);
            void OnThemeChangeDarkTheme(bool value);
        }

        /// <summary>
        /// The settings, language and palette OK handlers all hide the panel first and then report
        /// the close.
        /// </summary>
        private void OnSettingsOkButtonClick()
        {
            Hide();
            Listener.OnSettingsClose();
        }

        private void OnLanguageOkClick()
        {
            Hide();
            Listener.OnSettingsClose();
        }

        /// <summary>
        /// Moves the selection marker to the clicked button's computed position and reports its id
        /// at once, while the window stays open.
        /// </summary>
        private void OnLanguageClick(LanguageButtonGui languageButtonGui)
        {
            SelectedLanguageButtonGui = languageButtonGui;
            LanguageSelection.SetVirtualPosition(LanguageButtonGui.GetPosition(SelectedLanguageButtonGui.Index, ApplicationConfig.UsedLanguageList.Count));
            Listener.OnSelectLanguage(SelectedLanguageButtonGui.LanguageId);
        }

        /// <summary>
        /// Places the marker on the button whose id equals the stored language id; First throws
        /// InvalidOperationException if that id is not in the used language list.
        /// </summary>
        public void RefreshSelectedLanguage()
        {
            SelectedLanguageButtonGui = LanguageButtonGuiList.First(l => l.LanguageId == StateMachineStm.GetLanguageId());
            LanguageSelection.SetVirtualPosition(LanguageButtonGui.GetPosition(SelectedLanguageButtonGui.Index, ApplicationConfig.UsedLanguageList.Count));
        }

        /// <summary>
        /// Writes the store before notifying the listener, so the listener can read the new index;
        /// RefreshSelectedCrystal then rereads the store and moves the marker, and the grid is
        /// redrawn.
        /// </summary>
        private void OnCrystalClick(Index1<CrystalSet> crystalIndex)
        {
            SelectedCrystalIndex = crystalIndex;
            StateMachineStm.SetCrystalIndex(crystalIndex);
            this.Listener.OnThemeChangeCrystal(crystalIndex);

            RefreshSelectedCrystal();
            RefreshCellGrid();
        }

        /// <summary>
        /// Same order as OnCrystalClick: store, listener, marker, grid.
        /// </summary>
        private void OnDotClick(Index1<DotSet> dotIndex)
        {
            SelectedDotIndex = dotIndex;
            StateMachineStm.SetDotIndex(dotIndex);
            this.Listener.OnThemeChangeDot(dotIndex);

            RefreshSelectedDot();
            RefreshCellGrid();
        }

        /// <summary>
        /// Moves the SelectionCrystal marker onto the selected button's local virtual position.
        /// </summary>
        public void RefreshSelectedCrystal()
        {
            this.SelectedCrystalIndex = StateMachineStm.GetCrystalIndex();
            var virtualPosition = CrystalButton[SelectedCrystalIndex].GetLocalVirtualPosition();
            SelectionCrystal.SetLocalPosition(virtualPosition);
        }

        /// <summary>
        /// Every cell receives the same three stored values: dark theme, dot index and crystal
        /// index.
        /// </summary>
        public void RefreshCellGrid()
        {
            foreach (var cellIndex in CellGrid.TraverseIndex())
            {
                CellGrid[cellIndex].Set(StateMachineStm.GetDarkTheme(),
                                        StateMachineStm.GetDotIndex(),
                                        StateMachineStm.GetCrystalIndex());
            }
        }

        /// <summary>
        /// Moves the SelectionDot marker onto the selected dot button's local virtual position.
        /// </summary>
        public void RefreshSelectedDot()
        {
            this.SelectedDotIndex = StateMachineStm.GetDotIndex();
            var virtualPosition = DotButton[SelectedDotIndex].GetLocalVirtualPosition();
            SelectionDot.SetLocalPosition(virtualPosition);
        }

        /// <summary>
        /// Updates the store, notifies the listener, then re-themes the dot buttons and the cells;
        /// crystal swatches are left unchanged.
        /// </summary>
        private void OnThemeChangeDarkTheme(bool value)
        {
            StateMachineStm.SetDarkTheme(value);
            this.Listener.OnThemeChangeDarkTheme(value);
            RefreshTheme();
            RefreshCellGrid();
        }

        /// <summary>
        /// Of the palette buttons, only the dot buttons receive the dark theme flag.
        /// </summary>
        public void RefreshTheme()
        {
            foreach (var dotButtonGui in DotButton)
            {
                dotButtonGui.Set(StateMachineStm.GetDarkTheme());
            }
        }

        private void OnPaletteOkClick()
        {
            Hide();
            Listener.OnSettingsClose();
        }

        /// <summary>
        /// Returns the localized caption key for each tab; any other value falls through to
        /// ImpossibleCaseException.
        /// </summary>
        protected override LocalizedTextType TabCaption(SettingsWindowTab tab)
        {
            switch (tab)
            {
                case SettingsWindowTab.Settings:
                    return LocalizedTextType.Settings_Caption;
                case SettingsWindowTab.Palette:
                    return LocalizedTextType.PaletteCaption;
                case SettingsWindowTab.Language:
                    return LocalizedTextType.LanguageCaption;
            }

            throw new ImpossibleCaseException();
        }
    }
}
