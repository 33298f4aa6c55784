/*
 * On entering, sets up the screen resolution and landscape orientation and initializes the asset
 * bundle manager, then switches to the auth state when the platform controller is a
 * VkPlatformController, or to the splash screen state otherwise.
 */
using InterfacesLib;
using StateMachineDataLib;


namespace InitStateLib
{
    public class InitState : State
    {
        public InitState( StateMachineData stateMachineData, IStateMachine stateSwitcher ) : base(stateMachineData, stateSwitcher)
        {
        }

        public override void OnEnter()
        {
            PlatformHelper.RefreshResolution(UnityEngine.Screen.fullScreen);
            OrientationHelper.SetScreenOrientationToLandscape();
            
            StateMachineData.AssetBundleManager.Init();

            if (StateMachineData.PlatformController is VkPlatformController)
            {
                StateMachine.SetAuthState();
                // Returning here keeps the splash screen state from also being set.
                return;
            }

            StateMachine.SetSplashScreenState();
        }

        public override MusicType GetMusicType()
        {
            // Yields the zero value of MusicType.
            return default(MusicType);
        }
    }
}
