/*
 * Spins a loading icon each frame while polling the VK platform controller for the authorization
 * result. On success it switches to the splash screen state. On an error or not-paid result, once
 * asset bundles are ready, it initializes data, hides the icon and shows a localized message panel
 * whose callback quits the application. The constructor needs a VkPlatformController and a "Back"
 * object with a "LoadingIcon" child.
 */
using StateMachineDataLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using DataBaseLib;

namespace AuthStateLib
{
    public class AuthState : State
    {
        private readonly IGameObjectGui Back;
        private readonly IGameObjectGui LoadingIcon;
        private readonly VkPlatformController VkPlatformController;

        /// <summary>
        /// Cleared as soon as one outcome is handled, so the state switch or message panel happens
        /// only once.
        /// </summary>
        private bool Wait = true; 

        private float Angle;

        public AuthState(StateMachineData stateMachineData, IStateMachine stateMachine)
                        : base(stateMachineData, stateMachine)
        {
            VkPlatformController = StateMachineData.PlatformController as VkPlatformController;

            Back = (stateMachine as IStateMachineGf).CreateGameObjectGui(RenderHelper.Find("Back"));
            LoadingIcon = (stateMachine as IStateMachineGf).CreateGameObjectGui(Back.GetChild("LoadingIcon"));            
        }

        public override void OnUpdate(float elapse)
        {
			if (Wait)
			{
				// With elapse 0.02 the angle grows by 2, and the icon is turned by the negated
				// total.
				Angle += elapse * 100;
				LoadingIcon.SetRotation(-Angle);

				if (!VkPlatformController.WaitForAuth())
				{
					if (VkPlatformController.IsAuthOk())
					{
						Wait = false;
						(StateMachine as IStateMachineSwitcher).SetSplashScreenState();
					}

					// Error and not-paid results are held back until asset bundles are inited;
					// meanwhile the icon keeps spinning and polling repeats.
					if (VkPlatformController.IsAuthError() && StateMachineData.AssetBundleManager.Inited)
					{
						Wait = false;
						StateMachineData.InitData();
						LoadingIcon.SetActive(false);										

                        (StateMachine as IStateMachineSdp).ShowMessagePanel((StateMachine as ILocalizer).GetLocalizedText(LocalizedTextType.VkError), MessagePanelSize.Normal, () => { Application.Quit(); });                        
					}
					
					if (VkPlatformController.IsAuthNotPaid() && StateMachineData.AssetBundleManager.Inited)
                    {
                        Wait = false;
                        StateMachineData.InitData();
                        LoadingIcon.SetActive(false);
                        string t = (StateMachine as ILocalizer).GetLocalizedText(LocalizedTextType.Authorize_not_paid);

                        // The localized text carries placeholders: "[br]" becomes a line break and
                        // "{id}" becomes the VK user id.
                        t = t.Replace("[br]", "\n");
                        t = t.Replace("{id}", VkPlatformController.UserId.ToString());

                        (StateMachine as IStateMachineSdp).ShowMessagePanel(t, MessagePanelSize.Normal, () => { Application.Quit(); });                                                
                    }
                }
			}								  
        }

        public override MusicType GetMusicType()
        {
            return MusicType.Main;
        }
    }
}
