/*
 * Combines the settings window and the language window into one panel and acts as the listener for
 * both. Most settings events are passed unchanged to the IListener given in SetListener, while the
 * language button and the language choice swap which window is visible. Volume slider callbacks
 * write music and sound volumes to StateMachineSm and tell the optional IListener2 whether music
 * is on. The language window is wired in the constructor, but settings window events reach this
 * class only after SetListener.
 */
using GuiLib;
using InterfacesLib;
using UnityEngine.UI;

namespace StateMachineDataLib
{
	public class SettingsPanelGui : LanguageWindowPanelGui.IListener, SettingsWindowPanelGui.IListener
	{
		public interface IListener
		{
			void OnSettingsOkButtonClick();
			void OnChangeFullscreen(bool fullscreen);
			void OnChangeCustomCursor(bool customCursor);
			void OnChangeDarkTheme(bool darkTheme);
			void OnSettingsThemeButtonClick();
			void OnSettingsDifficultyButtonClick();
			void OnSettingsInstructionButtonClick();
			void OnSettingsSkipButtonClick();
			void OnSettingsMainMenuButtonClick();
			void OnSettingsBackButtonClick();
			void OnSelectLanguage(string languageId);
		}

		public interface IListener2
		{
			void RefreshMusicEnabled(bool enabled);
		}

		private readonly IGameObjectGui Base;
		private readonly ResourceReferenceManager ResourceReferenceManager;

		private readonly LanguageWindowPanelGui LanguageWindowPanelGui;
		private readonly SettingsWindowPanelGui SettingsWindowPanelGui;

		private readonly SettingsManager SettingsManager;
		private readonly IStateMachineSm StateMachineSm;

		private IListener Listener;
		private IListener2 Listener2;

		public SettingsPanelGui(
			SettingsWindowPanelGui.StateType stateType,
			ApplicationConfig applicationConfig,
			SettingsManager settingsManager,
			LateSettingsManager lateSettingsManager,
			AssetBundleManager assetBundleManager,
			ResourceReferenceManager resourceReferenceManager,
			IStateMachineGf stateMachineGf,
			IStateMachineStpSmLoc stateMachineStpSmLoc,
			UnityEngine.GameObject gameObject
		)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);
			// Both child windows are found under this panel's object by their class names.
			LanguageWindowPanelGui = new LanguageWindowPanelGui(
				applicationConfig,
				settingsManager,
				assetBundleManager,
				stateMachineGf,
				stateMachineStpSmLoc,
				Base.GetChild(nameof(LanguageWindowPanelGui)));
			SettingsWindowPanelGui = new SettingsWindowPanelGui(
				stateType,
				assetBundleManager,
				applicationConfig,
				settingsManager,
				lateSettingsManager,
				resourceReferenceManager,
				stateMachineGf,
				stateMachineStpSmLoc,
				Base.GetChild(nameof(SettingsWindowPanelGui)));

			StateMachineSm = stateMachineStpSmLoc;
			SettingsManager = settingsManager;
			ResourceReferenceManager = resourceReferenceManager;

			// Confirming a language calls OnSelectLanguage, which forwards to Listener, so
			// SetListener must run before a language is confirmed.
			LanguageWindowPanelGui.SetListener(this);
		}

		public static SettingsPanelGui Find(
			SettingsWindowPanelGui.StateType stateType,
			ApplicationConfig applicationConfig,
			SettingsManager settingsManager,
			LateSettingsManager lateSettingsManager,
			AssetBundleManager assetBundleManager,
			ResourceReferenceManager resourceReferenceManager,
			IStateMachineGf stateMachineGf,
			IStateMachineStpSmLoc stateMachineStpSmLoc
		)
		{
			// Looks up the object named SettingsPanelGui and builds the whole panel from it.
			var gameObject = RenderHelper.Find(nameof(SettingsPanelGui));
			return new SettingsPanelGui(stateType, applicationConfig, settingsManager, lateSettingsManager,
				assetBundleManager, resourceReferenceManager,
				stateMachineGf, stateMachineStpSmLoc, gameObject);
		}

		public void RefreshLocalization()
		{
			SettingsWindowPanelGui.RefreshLocalization();
			LanguageWindowPanelGui.RefreshLocalization();
		}

		public void SetListener(
			IListener listener,
			IListener2 listener2
		)
		{
			Listener = listener;
			Listener2 = listener2;
			
			SettingsWindowPanelGui.SetListener(this);
		}

		public void OnUpdate(float elapse)
		{
			SettingsWindowPanelGui.OnUpdate(elapse);
			LanguageWindowPanelGui.OnUpdate(elapse);
		}

		/// <summary>
		/// Only the settings window is toggled, and the language window keeps its own visibility.
		/// </summary>
		public void SetVisible(bool visible)
		{
			SettingsWindowPanelGui.SetVisible(visible);
		}

		public void RefreshAll()
		{
			RefreshSelectedLanguage();
			RefreshSliderPosition();
			RefreshButtonState();
		}

		public void RefreshSelectedLanguage()
		{
			SettingsWindowPanelGui.RefreshSelectedLanguage();
			LanguageWindowPanelGui.RefreshSelectedLanguage();
		}

		public void RefreshSliderPosition()
		{
			// Sliders are set from StateMachineSm, and the optional second listener is told
			// whether music is enabled.
			SettingsWindowPanelGui.RefreshSliderPosition(StateMachineSm.GetSoundVolume(), StateMachineSm.GetMusicVolume());
			Listener2?.RefreshMusicEnabled(StateMachineSm.GetMusicEnabled());
		}

		public void RefreshButtonState()
		{
			SettingsWindowPanelGui.RefreshButtonState();
		}

		// 실질적인 리스너

		public void OnSelectLanguage(string languageId)
		{
			LanguageWindowPanelGui.SetVisible(false);
			SettingsWindowPanelGui.SetVisible(true);
			
			Listener.OnSelectLanguage(languageId);
		}

		public void OnSettingsOkButtonClick()
		{
			Listener.OnSettingsOkButtonClick();
		}

		public void OnChangeFullscreen(bool fullscreen)
		{
			Listener.OnChangeFullscreen(fullscreen);
		}

		public void OnChangeCustomCursor(bool customCursor)
		{
			Listener.OnChangeCustomCursor(customCursor);
		}

		public void OnSettingsDifficultyButtonClick()
		{
			Listener.OnSettingsDifficultyButtonClick();
		}

		public void OnSettingsInstructionButtonClick()
		{
			Listener.OnSettingsInstructionButtonClick();
		}

		public void OnSettingsSkipButtonClick()
		{
			Listener.OnSettingsSkipButtonClick();
		}

		public void OnSettingsMainMenuButtonClick()
		{
			Listener.OnSettingsMainMenuButtonClick();
		}

		public void OnSettingsBackButtonClick()
		{
			Listener.OnSettingsBackButtonClick();
		}

		/// <summary>
		/// Not forwarded: it only swaps the settings window for the language window.
		/// </summary>
		public void OnLanguageButtonClick()
		{
			SettingsWindowPanelGui.SetVisible(false);
			LanguageWindowPanelGui.SetVisible(true);
		}

		public void OnSettingsThemeButtonClick()
		{
			Listener.OnSettingsThemeButtonClick();
		}


		public void OnMusicStart(float volume)
		{
		}

		/// <summary>
		/// While dragging, music counts as on above 0.01 volume, and OnMusicEnd asks StateMachineSm
		/// instead.
		/// </summary>
		public void OnMusicProcess(float volume)
		{
			StateMachineSm.SetMusicVolume(volume, false);
			Listener2?.RefreshMusicEnabled(volume > 0.01f);
		}

		public void OnMusicEnd(float volume)
		{
			StateMachineSm.SetMusicVolume(volume, true);
			Listener2?.RefreshMusicEnabled(StateMachineSm.GetMusicEnabled());
		}

		/// <summary>
		/// Plays the positive button sound when a sound drag starts, and OnSoundEnd stops it, with
		/// volume updates in between.
		/// </summary>
		public void OnSoundStart(float volume)
		{
			StateMachineSm.PlaySound(SoundType.ButtonPositive);
		}

		/// <summary>
		/// Drag steps pass false and the final value passes true, for both music and sound.
		/// </summary>
		public void OnSoundProcess(float volume)
		{
			StateMachineSm.SetSoundVolume(volume, false);
		}

		public void OnSoundEnd(float volume)
		{
			StateMachineSm.SetSoundVolume(volume, true);
			StateMachineSm.StopAndDespawn(SoundType.ButtonPositive);
		}

		/// <summary>
		/// Turning music on with a volume below 0.01 raises it to 0.5, and then the sliders and the
		/// second listener are refreshed.
		/// </summary>
		public void OnMusicButtonClick()
		{
			var value = !StateMachineSm.GetMusicEnabled();
			StateMachineSm.SetMusicEnabled(value, true);

			if (value)
			{
				if (StateMachineSm.GetMusicVolume() < 0.01f)
				{
					StateMachineSm.SetMusicVolume(0.5f, true);
				}
			}

			RefreshSliderPosition();
		}
	}
}
