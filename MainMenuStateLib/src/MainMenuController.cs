/*
 * Acts as the listener for the main, help, settings, profile, difficulty, theme, layout and
 * more-games panels. It turns their button callbacks into panel visibility changes and profile
 * updates. MainMenuState builds it from the found panels and state-machine services, then forwards
 * OnEnter, OnUpdate and RefreshLocalization to it. Profile data comes from StateMachineData's
 * ProfileManager and SettingsManager, and RefreshProfile redraws slots, button enablement and
 * greeting after profile changes. Three flags record whether help, difficulty or theme was opened
 * from settings, so closing them returns there instead of moving on.
 */
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using StateMachineDataLib;
using GuiLib;
using DataBaseLib;
using InterfacesLib;
using UnityEngine;
using UtilsLib;
using WindowPanelGui = GuiLib.WindowPanelGui;

namespace MainMenuStateLib
{
    public class MainMenuController :
        MainPanelGui.IListener,
        HelpPanelGui.IListener,
        SettingsPanelGui.IListener,
        ProfilePanelGui.IListener,
        DifficultyPanelGui.IListener,
        UiMenuLayoutGui.IListener,
        UiMoreGamesGui.IListener,
        ThemePanelGui.IListener
    {

        private readonly SceneHierarchy SceneHierarchy;

        private readonly MainPanelGui MainPanelGui;
        private readonly FadePanelGui FadePanelGui;
        private readonly HelpPanelGui HelpPanelGui;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly DifficultyPanelGui DifficultyPanelGui;
        private readonly ThemePanelGui ThemePanelGui;
        private readonly ProfilePanelGui ProfilePanelGui;

        private readonly StateMachineData StateMachineData;
        private readonly IStateMachineStpSmLoc StateMachineStpSmLoc;
        private readonly IStateMachineSdp StateMachineSdp;
        private readonly IStateMachineSwitcher StateSwitcher;

        private readonly LogoPersPanelGui LogoPersPanelGui;

        /// <summary>
        /// Static, so it survives leaving and re-entering the menu. Only ShowLogo clears it. If the
        /// first entry goes to profile creation, the next OnEnter stores stats again and still
        /// plays the first-time logo.
        /// </summary>
        private static bool _firstTimeShow = true;
        private readonly UiMenuLayoutGui UiMenuLayoutGui;
        private readonly UiMoreGamesGui UiMoreGamesGui;

        /// <summary>
        /// Set when the panel is opened from settings and cleared when opened from the main flow.
        /// The panel's close handler reads it to choose between returning to settings and
        /// continuing.
        /// </summary>
        private bool OpenThemeFromSettings = false;
        private bool OpenDifficultyFromSettings = false;
        private bool OpenHelpFromSettings = false;
        /// <summary>
        /// Screen being shown; updated by the handlers that open or close the profile, help and
        /// settings panels.
        /// </summary>
        private StateType State = StateType.Main;

        private enum StateType
        {
            Main,
            Profile,
            Help,
            Settings
        }
        
        /// <summary>
        /// Listeners are attached by the caller after construction. The constructor refreshes the
        /// settings and theme panels, initializes the more-games panel and fills the profile slots
        /// before the first OnEnter.
        /// </summary>
        public MainMenuController(
            MainPanelGui mainPanelGui,
            FadePanelGui fadePanelGui,
            HelpPanelGui helpPanelGui,
            SettingsPanelGui settingsPanelGui,
            DifficultyPanelGui difficultyPanelGui,
            ThemePanelGui themePanelGui,
            ProfilePanelGui profilePanelGui,
            UiMenuLayoutGui uiMenuLayoutGui,
            UiMoreGamesGui uiMoreGamesGui,
            LogoPersPanelGui logoPersPanelGui,
            StateMachineData stateMachineData,
            IStateMachineStpSmLoc stateMachineStpSmLoc,
            IStateMachineSdp stateMachineSdp,
            IStateMachineSwitcher stateSwitcher)
        {

            FadePanelGui = fadePanelGui;
            MainPanelGui = mainPanelGui;
            HelpPanelGui = helpPanelGui;
            SettingsPanelGui = settingsPanelGui;
            DifficultyPanelGui = difficultyPanelGui;
            ThemePanelGui = themePanelGui;
            ProfilePanelGui = profilePanelGui;
            UiMenuLayoutGui = uiMenuLayoutGui;
            UiMoreGamesGui = uiMoreGamesGui;
            StateMachineData = stateMachineData;
            StateMachineStpSmLoc = stateMachineStpSmLoc;
            StateMachineSdp = stateMachineSdp;
            StateSwitcher = stateSwitcher;
            LogoPersPanelGui = logoPersPanelGui;
            
            SettingsPanelGui.RefreshAll();
            ThemePanelGui.RefreshAll();
            
            SceneHierarchy = new SceneHierarchy();

            UiMoreGamesGui.Init();

            RefreshProfile();
        }

        

        /// <summary>
        /// With no current profile, it hides the layout and opens profile creation, skipping the
        /// greeting and logo. Otherwise it shows the main panel, greeting, layout and logo. Profile
        /// creation calls this again, which then takes the second branch.
        /// </summary>
        public void OnEnter()
        {

            // Stats are pushed to the platform only while the first-time flag is still set.
            if(_firstTimeShow)
                StateMachineData.PlatformController.StoreStats();

            if (StateMachineData.ProfileManager.CurrentProfileRecord.IsUndef())
            {
                UiMenuLayoutGui.SetVisible(false, true);
                ProfilePanelGui.CreateNewProfile();
                State = StateType.Profile;
            }
            else
            {
                RefreshSettingsButtonState();
                MainPanelGui.PlayAnimationShow();
                MainPanelGui.SetGreetingVisible(true);
                UiMenuLayoutGui.SetVisible(true, true);
                ShowLogo();
            }
        }

        public void RefreshLocalization()
        {
            MainPanelGui.RefreshLocalization();
            HelpPanelGui.RefreshLocalization();
            SettingsPanelGui.RefreshLocalization();
            DifficultyPanelGui.RefreshLocalization();
            ThemePanelGui.RefreshLocalization();
            ProfilePanelGui.RefreshLocalization();
            UiMenuLayoutGui.RefreshLocalization();
            UiMoreGamesGui.RefreshLocalization();
            
            CheckSymbol();
        }

        private void RefreshSettingsButtonState()
        {
            SettingsPanelGui.RefreshButtonState();
            ThemePanelGui.RefreshButtonState();
        }
        /// <summary>
        /// The first showing in this run plays the FirstTime trigger and clears the static flag;
        /// every later showing plays Normal.
        /// </summary>
        private void ShowLogo()
        {
            if (_firstTimeShow)
            {
                LogoPersPanelGui.SetTrigger(AnimationTriggerType.FirstTime);
                _firstTimeShow = false;
            }
            else
                LogoPersPanelGui.SetTrigger(AnimationTriggerType.Normal);
        }

        /// <summary>
        /// The casts bind these two calls to the OnUpdate declared on WindowPanelGui.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            MainPanelGui.OnUpdate(elapse);
            FadePanelGui.OnUpdate(elapse);
            HelpPanelGui.OnUpdate(elapse);
            SettingsPanelGui.OnUpdate(elapse);
            ((WindowPanelGui)DifficultyPanelGui).OnUpdate(elapse);
            ((WindowPanelGui)ThemePanelGui).OnUpdate(elapse);
            ProfilePanelGui.OnUpdate(elapse);
            UiMenuLayoutGui.OnUpdate(elapse);
            UiMoreGamesGui.OnUpdate(elapse);
        }

        /// <summary>
        /// Greets the current player by name, or hides the greeting when no profile record is
        /// defined.
        /// </summary>
        private void RefreshGreeting()
        {
            if (StateMachineData.ProfileManager.CurrentProfileRecord.IsDef())
            {
                var playerName = StateMachineData.ProfileManager.CurrentProfile.PlayerName;
                MainPanelGui.SetGreetingText(playerName);
            }
            else
            {
                MainPanelGui.HideGreetingText();
            }
        }

        /// <summary>
        /// Each profile slot gets the stored player name, or null for an empty slot. The slot equal
        /// to SettingsManager.CurrentProfileIndex is marked active. The create, select and
        /// remove-confirm handlers call this so the panel matches ProfileManager.
        /// </summary>
        private void RefreshProfile()
        {
            foreach (var index in SetInfoHelper.ProfileSet)
            {
                var checkActive = index == StateMachineData.SettingsManager.CurrentProfileIndex;
                var job = StateMachineData.ProfileManager.ProfileRecord[index];
                if (job.IsDef())
                {
                    ProfilePanelGui.MainProfilePanelGui.SetProfile(index, job.Profile.PlayerName, checkActive);
                }
                else
                {
                    ProfilePanelGui.MainProfilePanelGui.SetProfile(index, null, checkActive);
                }
            }

            ProfilePanelGui.MainProfilePanelGui.SetEnableCreateButton(StateMachineData.ProfileManager.EnableCreate());
            ProfilePanelGui.MainProfilePanelGui.SetEnableRemoveButton(StateMachineData.ProfileManager.EnableRemove());
            // OK is enabled only while a current profile record is defined.
            ProfilePanelGui.MainProfilePanelGui.SetEnableOk(StateMachineData.ProfileManager.CurrentProfileRecord.IsDef());
            
            RefreshSettingsButtonState();
            RefreshGreeting();
        }

        /// <summary>
        /// Returns the first candidate from DefaultPlayerName that no defined profile uses as its
        /// player name. Example: if existing profiles hold the plain default and the default
        /// followed by Helper.Digit2(1), the third candidate, the default followed by
        /// Helper.Digit2(2), is returned.
        /// </summary>
        public string GetNewPlayerName()
        {
            foreach (var name in DefaultPlayerName())
            {
                bool check =
                    SetInfoHelper.ProfileSet.Where(index => StateMachineData.ProfileManager.ProfileRecord[index].IsDef()).
                        Any(index => StateMachineData.ProfileManager.ProfileRecord[index].Profile.PlayerName == name);
                if (!check)
                    return name;
            }
            // Reached only if the candidate sequence ends without yielding a free name.
            throw new ImpossibleHappenException();
        }
        /// <summary>
        /// Lazy sequence: GetNewPlayerName stops pulling at the first free name, so later
        /// candidates are never built. The localized default text is fetched again for every
        /// candidate.
        /// </summary>
        private IEnumerable<string> DefaultPlayerName()
        {
            yield return StateMachineData.DataBase.GetLocalizedText(LocalizedTextType.ProfileDefaultPlayerName);
            foreach (var i in Helper.TraverseInteger(1))
                yield return StateMachineData.DataBase.GetLocalizedText(LocalizedTextType.ProfileDefaultPlayerName) + Helper.Digit2(i);
            throw new ImpossibleHappenException();
        }

        /// <summary>
        /// Hides the main screen behind the fade and opens the profile panel.
        /// </summary>
        public void OnProfileButtonClick()
        {
            UiMenuLayoutGui.SetVisible(false, false);
            MainPanelGui.SetGreetingVisible(false);
            MainPanelGui.PlayAnimationHide();
            FadePanelGui.SetVisible(true);
            ProfilePanelGui.SetVisible(true);
            State = StateType.Profile;
        }

        public void OnPlayButtonClick()
        {
            // A profile with no gameplay mode yet must pick a difficulty first, offered with
            // Easy preselected; closing that window then opens the theme panel before play.
            if (StateMachineData.ProfileManager.CurrentProfile.GameplayMode == GameplayMode.Unsellected)
            {
                FadePanelGui.SetVisible(true);
                DifficultyPanelGui.Show(GameplayMode.Easy);
                // Cleared so OnDifficultyWindowClose continues to the theme panel rather than back
                // to settings.
                OpenDifficultyFromSettings = false;
                MainPanelGui.PlayAnimationHide();
                MainPanelGui.SetGreetingVisible(false);
                UiMenuLayoutGui.SetVisible(false, false);
            }
            else
            {
                // Once a gameplay mode is chosen, play goes straight to the episode menu.
                StateSwitcher.SetEpisodeMenuState();
            }
        }

        public void OnHelpButtonClick()
        {
            UiMenuLayoutGui.SetVisible(false, false);
            MainPanelGui.SetGreetingVisible(false);
            FadePanelGui.SetVisible(true);
            // Cleared so help's OK button restores the main screen rather than settings.
            OpenHelpFromSettings = false;
            HelpPanelGui.Show();
            MainPanelGui.PlayAnimationHide();
            State = StateType.Help;
        }

        public void OnSettingsButtonClick()
        {
            MainPanelGui.SetGreetingVisible(false);
            FadePanelGui.SetVisible(true);
            SettingsPanelGui.SetVisible(true);
            UiMenuLayoutGui.SetVisible(false, false);
            MainPanelGui.PlayAnimationHide();
            State = StateType.Settings;
        }

        /// <summary>
        /// When help was opened from settings, it reopens settings and leaves the fade on.
        /// Otherwise it restores the layout, greeting and main panel and removes the fade.
        /// </summary>
        public void OnHelpOkButtonClick()
        {
            if (OpenHelpFromSettings)
            {
                HelpPanelGui.Hide();
                SettingsPanelGui.SetVisible(true);
                UiMenuLayoutGui.SetVisible(false, false);
                State = StateType.Settings;
            }
            else
            {
                UiMenuLayoutGui.SetVisible(true, false);
                MainPanelGui.SetGreetingVisible(true);
                FadePanelGui.SetVisible(false);
                MainPanelGui.PlayAnimationShow();
                HelpPanelGui.Hide();
                State = StateType.Main;
            }
        }

        /// <summary>
        /// Settings always closes back to the main screen, undoing what OnSettingsButtonClick hid.
        /// </summary>
        public void OnSettingsOkButtonClick()
        {
            MainPanelGui.SetGreetingVisible(true);
            FadePanelGui.SetVisible(false);
            SettingsPanelGui.SetVisible(false);
            UiMenuLayoutGui.SetVisible(true, false);
            MainPanelGui.PlayAnimationShow();
            State = StateType.Main;
        }

        public void OnChangeFullscreen(bool fullscreen)
        {
            PlatformHelper.RefreshResolution(fullscreen);
        }

        /// <summary>
        /// The switch maps only to Expert or Easy; any other mode is replaced by one of these.
        /// </summary>
        public void OnChangeExpertMode(bool expertMode)
        {
            StateMachineData.ProfileManager.SetGameplayMode(expertMode ? GameplayMode.Expert : GameplayMode.Easy);
        }

        public void OnChangeCustomCursor(bool customCursor)
        {
            // Stored on the state machine's localization/cursor service rather than in the
            // profile.
            StateMachineStpSmLoc.UseCustomCursor = customCursor;
        }
        public void OnChangeDarkTheme(bool darkTheme)
        {
            // Written to the late settings manager's DarkTheme value, not to the current profile.
            StateMachineData.Data.LateSettingsManager.DarkTheme.Value = darkTheme;
        }

        /// <summary>
        /// Preselects the profile's current mode and marks the origin, so closing the window
        /// reopens settings. The fade opened with settings stays visible.
        /// </summary>
        public void OnSettingsDifficultyButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            DifficultyPanelGui.Show(StateMachineData.ProfileManager.CurrentProfile.GameplayMode);
            OpenDifficultyFromSettings = true;
        }

        /// <summary>
        /// Also hides the profile panel, and sets the flag so help's OK returns to settings.
        /// </summary>
        public void OnSettingsInstructionButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            ProfilePanelGui.SetVisible(false);
            HelpPanelGui.Show();
            OpenHelpFromSettings = true;
            State = StateType.Help;
        }

        /// <summary>
        /// The settings panel is created with the MainMenu state type. This and the next two
        /// callbacks throw if ever raised from it.
        /// </summary>
        public void OnSettingsSkipButtonClick()
        {
            throw new ImpossibleHappenException();
        }

        public void OnSettingsMainMenuButtonClick()
        {
            throw new ImpossibleCaseException();
        }

        public void OnSettingsBackButtonClick()
        {
            throw new ImpossibleHappenException();
        }

        /// <summary>
        /// Restores the main screen and removes the fade opened by OnProfileButtonClick.
        /// </summary>
        public void OnProfileOkButtonClick()
        {
            UiMenuLayoutGui.SetVisible(true, false);
            MainPanelGui.SetGreetingVisible(true);
            MainPanelGui.PlayAnimationShow();
            ProfilePanelGui.SetVisible(false);
            FadePanelGui.SetVisible(false);
            State = StateType.Main;
        }

        /// <summary>
        /// Removal waits for the dialogue: OnProfileRemoveConfirm runs only when it is confirmed.
        /// </summary>
        public void OnProfileRemoveButtonClick()
        {
            StateMachineSdp.ShowDialoguePanel(StateMachineData.DataBase.GetLocalizedText(LocalizedTextType.DialoguePanelRemoveProfile), OnProfileRemoveConfirm);
        }

        /// <summary>
        /// Removes the profile at the current index, then redraws slots, buttons and greeting.
        /// </summary>
        private void OnProfileRemoveConfirm()
        {
            StateMachineData.ProfileManager.Remove(StateMachineData.SettingsManager.CurrentProfileIndex);
            RefreshProfile();
        }

        /// <summary>
        /// Lets the profile panel validate a typed name through ProfileManager before creating it.
        /// </summary>
        public CreateProfileResult CheckPlayerName(string playerName)
        {
            return StateMachineData.ProfileManager.CheckPlayerName(playerName);
        }

        /// <summary>
        /// Explicit interface implementation. It clears the fade, creates the profile and redraws
        /// slots. It then re-runs OnEnter, which shows the main screen once a current profile
        /// record is defined.
        /// </summary>
        void ProfilePanelGui.IListener.OnProfileCreateButtonClick(string playerName)
        {
            FadePanelGui.SetVisible(false);
            StateMachineData.ProfileManager.Create(playerName);
            RefreshProfile();

            OnEnter();
        }

        /// <summary>
        /// Switching slots changes the current profile index in settings, then refreshes everything
        /// tied to it.
        /// </summary>
        public void OnProfileProfileButtonClick(Index1<ProfileSet> index)
        {
            StateMachineData.SettingsManager.CurrentProfileIndex = index;
            RefreshProfile();
        }

        /// <summary>
        /// Closes the window and stores the chosen mode. Opened from settings, it returns there.
        /// Opened from the play path, it continues to the theme panel and clears that panel's flag,
        /// so its OK starts the level menu.
        /// </summary>
        public void OnDifficultyWindowClose(GameplayMode gameplayMode)
        {
            ((WindowPanelGui)DifficultyPanelGui).SetVisible(false);
            StateMachineData.ProfileManager.SetGameplayMode(gameplayMode);

            if (OpenDifficultyFromSettings)
            {
                SettingsPanelGui.SetVisible(true);
            }
            else
            {
                OpenThemeFromSettings = false;
                ThemePanelGui.Show();
            }
        }

        public void OnSelectLanguage(string languageId)
        {
            StateMachineStpSmLoc.SwitchLanguage(languageId);
        }

        /// <summary>
        /// The second SetVisible argument is false for both showing and hiding the more-games panel
        /// here.
        /// </summary>
        public void OnMoreGamesClick()
        {
            UiMoreGamesGui.SetVisible(true, false);
        }

        public void OnMoreGamesButtonClick(string url)
        {
            // Opens the given address through Unity's Application.OpenURL.
            Application.OpenURL(url);
        }

        public void OnMoreGamesHideClick()
        {
            UiMoreGamesGui.SetVisible(false, false);
        }
        public void CheckSymbol()
        {
        }

        /// <summary>
        /// From settings it hides the theme panel and reopens settings. From the play path it goes
        /// to the level menu of the first episode (EpisodeSet.MinIndex) with no extra option.
        /// </summary>
        public void OnThemeOkClick()
        {
            if (OpenThemeFromSettings)
            {
                SettingsPanelGui.SetVisible(true);
                ThemePanelGui.Hide();
            }
            else
                StateSwitcher.SetLevelMenuState(SetInfoHelper.EpisodeSet.MinIndex, LevelMenuOption.None);
        }

        public void OnThemeChangeDarkTheme(bool value)
        {

        }

        /// <summary>
        /// Explicit interface implementation; it marks the origin so theme OK returns to settings.
        /// </summary>
        void SettingsPanelGui.IListener.OnSettingsThemeButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            ThemePanelGui.Show();
            OpenThemeFromSettings = true;
        }

        public void OnThemeChangeCrystal(Index1<CrystalSet> crystalIndex)
        {

        }

        public void OnThemeChangeDot(Index1<DotSet> dotIndex)
        {

        }

        /// <summary>
        /// Quitting waits for the confirmation dialogue, which then calls Application.Quit.
        /// </summary>
        public void OnExitButtonClick()
        {
            StateMachineSdp.ShowDialoguePanel(StateMachineData.DataBase.GetLocalizedText(LocalizedTextType.DialoguePanelQuitApplication), Application.Quit);
        }
    }
}
