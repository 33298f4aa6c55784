/*
 * Main-menu state of the state machine. Its constructor finds every menu panel in the scene and
 * builds a MainMenuController over them. It then registers that controller as each panel's
 * listener. The same state machine object is passed wherever a panel or the controller needs a
 * state-machine interface. Enter, update and localization calls are forwarded to the controller,
 * and the cheat GUI adds debug buttons for profiles and the editor.
 */
using UnityEngine;
using StateMachineDataLib;
using GuiLib;
using UtilsLib;
using DataBaseLib;
using InterfacesLib;

namespace MainMenuStateLib
{
    public class MainMenuState : State
    {
        private readonly MainPanelGui MainPanelGui;
        private readonly FadePanelGui FadePanelGui;
        private readonly BlackFadePanelGui BlackFadePanelGui;
        private readonly HelpPanelGui HelpPanelGui;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly DifficultyPanelGui DifficultyPanelGui;
        private readonly ThemePanelGui ThemePanelGui;
        private readonly ProfilePanelGui ProfilePanelGui;
        private readonly UiMenuLayoutGui UiMenuLayoutGui;
        private readonly UiMoreGamesGui UiMoreGamesGui;
        private readonly MainMenuController MainMenuController;

        private readonly LogoPersPanelGui LogoPersPanelGui;

        /// <summary>
        /// Order matters: every panel must be found before the controller is built, and listeners
        /// can be set only once the controller exists.
        /// </summary>
        public MainMenuState(StateMachineData stateMachineData, IStateMachine stateMachine)
            :base(stateMachineData, stateMachine)
        {
            // ReSharper disable once RedundantNameQualifier
            MainPanelGui = MainMenuStateLib.MainPanelGui.Find(
                stateMachineData.DataBase.GetGlobalConstant(GlobalConstantType.UseSnowflakes).GetBool(),
                stateMachine,
                stateMachine);

            FadePanelGui = FadePanelGui.Find(stateMachine);
            HelpPanelGui = HelpPanelGui.Find(stateMachine, stateMachine);
            // Created with the MainMenu state type, which decides which of its callbacks the
            // controller accepts.
            SettingsPanelGui = SettingsPanelGui.Find(SettingsWindowPanelGui.StateType.MainMenu, stateMachineData.ApplicationConfig, stateMachineData.SettingsManager, stateMachineData.Data.LateSettingsManager, stateMachineData.AssetBundleManager, stateMachineData.ResourceReferenceManager, stateMachine, stateMachine);
            DifficultyPanelGui = DifficultyPanelGui.Find(stateMachine, stateMachine);
            ThemePanelGui = ThemePanelGui.Find(stateMachineData.ResourceReferenceManager, stateMachineData.SettingsManager,stateMachineData.Data.LateSettingsManager, stateMachine, stateMachine);
            ProfilePanelGui = MainMenuStateLib.ProfilePanelGui.Find(stateMachine, stateMachine);
            // The logo panel loads its optional sprites through the streaming-assets loader, not
            // the asset bundle manager.
            LogoPersPanelGui = new LogoPersPanelGui(stateMachine,stateMachineData.StreamingAssetsLoader,stateMachineData.AssetBundleManager);
            BlackFadePanelGui = StateMachineDataLib.BlackFadePanelGui.Find(stateMachine);
            UiMenuLayoutGui = UiMenuLayoutGui.Find(stateMachine, stateMachine);
            UiMoreGamesGui = MainMenuStateLib.UiMoreGamesGui.Find(stateMachine, stateMachine);
            MainMenuController = new MainMenuController(
                MainPanelGui,
                FadePanelGui,
                HelpPanelGui,
                SettingsPanelGui,
                DifficultyPanelGui,
                ThemePanelGui,
                ProfilePanelGui,
                UiMenuLayoutGui,
                UiMoreGamesGui,
                LogoPersPanelGui,
                stateMachineData,
                stateMachine,
                stateMachine,
                stateMachine);

            MainPanelGui.SetListener(MainMenuController);
            HelpPanelGui.SetListener(MainMenuController);
            // The settings panel takes a second listener, which is null in the main menu.
            SettingsPanelGui.SetListener(MainMenuController, null);
            ProfilePanelGui.SetListener(MainMenuController);
            DifficultyPanelGui.SetListener(MainMenuController);
            ThemePanelGui.SetListener(MainMenuController);
            UiMenuLayoutGui.SetListener(MainMenuController);
            UiMoreGamesGui.SetListener(MainMenuController);

            // Writes the UseSnowflakes flag to the Unity console.
            Debug.Log(stateMachineData.DataBase.GetGlobalConstant(GlobalConstantType.UseSnowflakes).GetBool());
        }

        public override void RefreshLocalization()
        {
            MainMenuController.RefreshLocalization();
        }

        public override void OnUpdate(float elapse)
        {
            MainMenuController.OnUpdate(elapse);
        }

        public override void OnEnter()
        {
            MainMenuController.OnEnter();
        }

        public override void OnGui()
        {

        }

        /// <summary>
        /// Draws immediate-mode cheat buttons and returns true if any was clicked this frame, since
        /// GUILayout.Button is true only on its click. "Complete all levels" is always offered. The
        /// editor and reset buttons appear only when super cheats are enabled.
        /// </summary>
        public override bool OnCheatGui()
        {
            bool result = false;

            if (GUILayout.Button("Complete all levels", GUILayout.Width(180), GUILayout.Height(50)))
            {
                StateMachineData.ProfileManager.CheatCompleteAll();
                result = true;
            }

            if(StateMachineData.CheatManager.SuperCheatEnabled)
            {
                if (GUILayout.Button("Editor", GUILayout.Width(180), GUILayout.Height(50)))
                {
                    StateMachine.SetEditorState();
                    result = true;
                }

                if (GUILayout.Button("Reset current profile", GUILayout.Width(180), GUILayout.Height(50)))
                {
                    StateMachineData.ProfileManager.Reset();
                    result = true;
                }

                if (GUILayout.Button("Reset all profiles", GUILayout.Width(180), GUILayout.Height(50)))
                {
                    StateMachineData.SettingsManager.ResetAllProfile();
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the black fade panel found in the constructor; this state uses it only to answer
        /// this call.
        /// </summary>
        public override IBlackFadePanelGui GetBlackFadePanelGui()
        {
            return BlackFadePanelGui;
        }
    }
}
