/*
 * Builds the settings window for two host screens, the main menu and the mosaic screen. The
 * constructor wraps each named child object in a widget and shows only the buttons that belong to
 * the given StateType. SetListener connects every widget to the host's IListener. The host is
 * expected to call RefreshLocalization, RefreshButtonState and RefreshSliderPosition to fill in
 * text, checkbox states and slider positions, and OnUpdate every frame to animate the widgets.
 * Language changes are shown by reloading the flag sprite for the current language id.
 */
namespace StateMachineDataLib
{
    using CategoryTheoryLib;
    using DataBaseLib;
    using GuiLib;
    using InterfacesLib;
    using UnityEngine;
    using UnityEngine.Events;
    using UtilsLib;

    public class SettingsWindowPanelGui : WindowPanelGui
    {
        public SettingsWindowPanelGui(
            SettingsWindowPanelGui.StateType stateType,
            AssetBundleManager assetBundleManager,
            ApplicationConfig applicationConfig,
            SettingsManager settingsManager,
            LateSettingsManager lateSettingsManager,
            ResourceReferenceManager resourceReferenceManager,
            IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject) : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            // The same object serves as both the IStateMachineCm and the ILocalizer stored below.
            this.StateMachineCm = stateMachineStpSmLoc;
            this.ApplicationConfig = applicationConfig;
            this.AssetBundleManager = assetBundleManager;
            this.SettingsManager = settingsManager;
            this.LateSettingsManager = lateSettingsManager;
            this.Localizer = stateMachineStpSmLoc;
            this.ResourceReferenceManager = resourceReferenceManager;

            this.OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.GetChild("OkButton"));
            // Both sliders share the range set by SliderMinValue and SliderMaxValue.
            this.SoundSliderGui = stateMachineGf.CreateSliderGui(SettingsWindowPanelGui.SliderMinValue, SettingsWindowPanelGui.SliderMaxValue, SliderControllerType.Horisontal, this.GetChild("SoundSlider"));
            this.MusicSliderGui = stateMachineGf.CreateSliderGui(SettingsWindowPanelGui.SliderMinValue, SettingsWindowPanelGui.SliderMaxValue, SliderControllerType.Horisontal, this.GetChild("MusicSlider"));
            this.SoundCaption = stateMachineGf.CreateTextGui(this.GetChild("SoundCaption"));
            this.MusicCaption = stateMachineGf.CreateTextGui(this.GetChild("MusicCaption"));
            this.FullscreenCheckbox = stateMachineGf.CreateCheckboxGui(LocalizedTextType.SettingsMenuFullscreen, this.GetChild("FullscreenCheckbox"));
            this.CustomCursorCheckbox = stateMachineGf.CreateCheckboxGui(LocalizedTextType.SettingsMenuCustomCursor, this.GetChild("CustomCursorCheckbox"));
            this.CaptionFrame = stateMachineGf.CreateGameObjectGui(this.GetChild("CaptionFrame"));
            // The caption text sits inside CaptionFrame, so it is looked up under that child
            // rather than under the window.
            this.Caption = stateMachineGf.CreateTextGui(this.CaptionFrame.GetChild("Caption"));

            this.ThemeButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipTilesAndPalette, this.GetChild("ThemeButton"));
            this.Theme2Button = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipTilesAndPalette, this.GetChild("Theme2Button"));
            this.DifficultyButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipDifficulty, this.GetChild("DifficultyButton"));
            this.InstructionButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpButton, this.GetChild("InstructionButton"));
            this.Instruction2Button = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpButton, this.GetChild("Instruction2Button"));
            this.SkipButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipSettingsSkip, this.GetChild("SkipButton"));
            this.MainMenuButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipMainMenu, this.GetChild("MainMenuButton"));
            this.BackButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.GetChild("BackButton"));
            this.LanguageButton = stateMachineGf.CreateAnimButtonGui(this.GetChild("LanguageButton"));
            this.LanguageFlag = stateMachineGf.CreateImageGui(this.LanguageButton.GetChild("LanguageFlag"));

            // The window starts hidden until the base window logic shows it.
            this.SetActive(false);
            // Ok, Instruction and Theme appear only on the main menu, and MainMenu, Back, Skip,
            // Theme2 and Instruction2 only on the mosaic screen. Difficulty and Language keep
            // whatever state they already had.
            this.OkButton.SetActive(stateType == StateType.MainMenu);
            this.MainMenuButton.SetActive(stateType == StateType.Mosaic);
            this.BackButton.SetActive(stateType == StateType.Mosaic);
            this.SkipButton.SetActive(stateType == StateType.Mosaic);
            this.InstructionButton.SetActive(stateType == StateType.MainMenu);
            this.ThemeButton.SetActive(stateType == StateType.MainMenu);
            this.Theme2Button.SetActive(stateType == StateType.Mosaic);
            this.Instruction2Button.SetActive(stateType == StateType.Mosaic);
        }

        public void RefreshLocalization()
        {
            this.Caption.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuCaption));

            // Theme button labels are fitted by width with 50 passed as the limit, while the
            // volume captions further down are fitted by height with 80.
            this.ThemeButton.SetTextFitWidth(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsTilesAndPalette), 50);
            this.Theme2Button.SetTextFitWidth(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsTilesAndPalette), 50);
            this.DifficultyButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsDifficulty));
            this.InstructionButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsInstruction));
            this.Instruction2Button.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsInstruction));
            this.SkipButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsSkip));
            this.MainMenuButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsMainMenu));
            this.BackButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsBack));

            this.SoundCaption.SetTextFitHeight(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuSoundVolume), 80);
            this.MusicCaption.SetTextFitHeight(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuMusicVolume), 80);
            // The checkboxes were created with their own text keys, so each one fetches its own
            // label.
            this.FullscreenCheckbox.RefreshLocalization();
            this.CustomCursorCheckbox.RefreshLocalization();

            // The flag is refreshed together with the texts, so a language switch updates both.
            this.RefreshSelectedLanguage();
        }

        public void RefreshSelectedLanguage()
        {
            // The sprite named "flag" is loaded from the localization-flag bundle for the current
            // language id.
            Sprite sprite = this.AssetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag, this.SettingsManager.LanguageId.Value, "flag");
            this.LanguageFlag.SetSprite(sprite);
            // With a single configured language (Count 1) the language button is hidden, since
            // there is nothing to switch to.
            this.LanguageButton.SetActive(this.ApplicationConfig.UsedLanguageList.Count > 1);
        }

        /// <summary>
        /// Reads the real current state (Screen.fullScreen and the state machine's cursor flag)
        /// instead of caching it, so calling this before showing the window corrects any change
        /// made elsewhere.
        /// </summary>
        public void RefreshButtonState()
        {
            this.FullscreenCheckbox.SetSelected(Screen.fullScreen);
            this.CustomCursorCheckbox.SetSelected(this.StateMachineCm.UseCustomCursor);
        }

        /// <summary>
        /// Each pair of mode-specific buttons (Theme and Theme2, Instruction and Instruction2) is
        /// bound to the same handler, so both layouts behave the same. Sliders report drag start,
        /// progress and end separately.
        /// </summary>
        public void SetListener(IListener listener)
        {
            this.Listener = listener;
            this.LanguageButton.SetClickAction(listener.OnLanguageButtonClick, SoundType.UIClick);
            this.OkButton.SetClickAction(listener.OnSettingsOkButtonClick, SoundType.UIClick);
            this.SoundSliderGui.SetDragAction(listener.OnSoundStart, listener.OnSoundProcess, listener.OnSoundEnd);
            this.MusicSliderGui.SetDragAction(listener.OnMusicStart, listener.OnMusicProcess, listener.OnMusicEnd);
            this.FullscreenCheckbox.SetListener(listener.OnChangeFullscreen);
            this.CustomCursorCheckbox.SetListener(listener.OnChangeCustomCursor);
            this.ThemeButton.SetClickAction(listener.OnSettingsThemeButtonClick, SoundType.UIClick);
            this.Theme2Button.SetClickAction(listener.OnSettingsThemeButtonClick, SoundType.UIClick);
            this.DifficultyButton.SetClickAction(listener.OnSettingsDifficultyButtonClick, SoundType.UIClick);
            this.InstructionButton.SetClickAction(listener.OnSettingsInstructionButtonClick, SoundType.UIClick);
            this.Instruction2Button.SetClickAction(listener.OnSettingsInstructionButtonClick, SoundType.UIClick);
            this.SkipButton.SetClickAction(listener.OnSettingsSkipButtonClick, SoundType.UIClick);
            this.MainMenuButton.SetClickAction(listener.OnSettingsMainMenuButtonClick, SoundType.UIClick);
            this.BackButton.SetClickAction(listener.OnSettingsBackButtonClick, SoundType.UIClick);
        }

        /// <summary>
        /// Only these widgets are ticked each frame.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            // Base window logic runs first, then each widget animates.
            base.OnUpdate(elapse);
            this.LanguageButton.OnUpdate(elapse);
            this.FullscreenCheckbox.OnUpdate(elapse);
            this.CustomCursorCheckbox.OnUpdate(elapse);
            this.OkButton.OnUpdate(elapse);
            this.SoundSliderGui.OnUpdate(elapse);
            this.MusicSliderGui.OnUpdate(elapse);
            this.ThemeButton.OnUpdate(elapse);
            this.Theme2Button.OnUpdate(elapse);
            this.DifficultyButton.OnUpdate(elapse);
            this.InstructionButton.OnUpdate(elapse);
            this.Instruction2Button.OnUpdate(elapse);
            this.SkipButton.OnUpdate(elapse);
            this.MainMenuButton.OnUpdate(elapse);
            this.BackButton.OnUpdate(elapse);
        }

        /// <summary>
        /// Writes the positions straight into the sliders. No drag action is involved, so the
        /// listener's sound and music callbacks are not invoked by this call.
        /// </summary>
        public void RefreshSliderPosition(float soundVolume, float musicVolume)
        {
            this.SoundSliderGui.SlidePosition = soundVolume;
            this.MusicSliderGui.SlidePosition = musicVolume;
        }

        /// <summary>
        /// Slider range limits passed to CreateSliderGui for both volume sliders.
        /// </summary>
        private const int SliderMinValue = 90;
        private const int SliderMaxValue = 910;
        private readonly ApplicationConfig ApplicationConfig;
        private readonly AssetBundleManager AssetBundleManager;
        private readonly SettingsManager SettingsManager;
        private readonly LateSettingsManager LateSettingsManager;
        private readonly ResourceReferenceManager ResourceReferenceManager;
        private readonly ITooltipButtonGui OkButton;
        private readonly ISliderGui SoundSliderGui;
        private readonly ISliderGui MusicSliderGui;
        private readonly ITextGui SoundCaption;
        private readonly ITextGui MusicCaption;
        private readonly ICheckboxGui FullscreenCheckbox;
        private readonly ICheckboxGui CustomCursorCheckbox;
        private readonly IGameObjectGui CaptionFrame;
        private readonly ITextGui Caption;
        private readonly ITooltipButtonGui ThemeButton;
        private readonly ITooltipButtonGui DifficultyButton;
        private readonly ITooltipButtonGui InstructionButton;
        private readonly ITooltipButtonGui SkipButton;
        private readonly ITooltipButtonGui MainMenuButton;
        private readonly ITooltipButtonGui BackButton;
        private readonly ITooltipButtonGui Theme2Button;
        private readonly ITooltipButtonGui Instruction2Button;
        private readonly IAnimButtonGui LanguageButton;
        private readonly IImageGui LanguageFlag;
        private readonly ILocalizer Localizer;
        private readonly IStateMachineCm StateMachineCm;
        private IListener Listener;

        /// <summary>
        /// Callbacks the host screen implements to react to every control in the window.
        /// </summary>
        public interface IListener
        {
            void OnSettingsOkButtonClick();
            void OnMusicStart(float volume);
            void OnMusicProcess(float volume);
            void OnMusicEnd(float volume);
            void OnSoundStart(float volume);
            void OnSoundProcess(float volume);
            void OnSoundEnd(float volume);
            void OnChangeFullscreen(bool fullscreen);
            void OnChangeCustomCursor(bool customCursor);
            void OnSettingsThemeButtonClick();
            void OnSettingsDifficultyButtonClick();
            void OnSettingsInstructionButtonClick();
            void OnSettingsSkipButtonClick();
            void OnSettingsMainMenuButtonClick();
            void OnSettingsBackButtonClick();
            void OnLanguageButtonClick();
        }

        /// <summary>
        /// Selects which button set the constructor activates.
        /// </summary>
        public enum StateType
        {
            MainMenu,
            Mosaic,
        }
    }
}
