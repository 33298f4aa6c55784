/*
 * Initial state whose entry refreshes the resolution for the current fullscreen mode, forces
 * landscape orientation, initializes the asset bundle manager, then asks the state machine to
 * switch to the splash screen state.
 */
using StateMachineDataLib;
using InterfacesLib;
using UnityEngine;

namespace InitStateLib
{
    public class InitState : State
    {
        public InitState(StateMachineData stateMachineData, IStateMachine stateSwitcher) : base(stateMachineData, stateSwitcher)
        {
        }

        /// <summary>
        /// The closing cast requires the switcher passed to the constructor to also implement
        /// IStateMachineSwitcher, otherwise it throws InvalidCastException.
        /// </summary>
        public override void OnEnter()
        {
            PlatformHelper.RefreshResolution(Screen.fullScreen);
            OrientationHelper.SetScreenOrientationToLandscape();

            StateMachineData.AssetBundleManager.Init();
            ((IStateMachineSwitcher)StateMachine).SetSplashScreenState();
        }

        public override MusicType GetMusicType()
        {
            return MusicType.INIT_MENU;
        }
    }
   }
