/*
 * Builds and runs the mosaic gameplay state for one level. The constructor finds every GUI panel
 * and builds the level progress, grid, target, light, counter and effect objects on top of a
 * shared scene hierarchy and eye controller. It passes them all into one MosaicController, makes
 * that controller the listener of the panels, and starts it. Afterwards, per-frame updates and
 * localization refreshes are forwarded to MosaicController. OnGui and OnCheatGui add an editor
 * return button and cheat buttons, and most cheat actions check the current progress state first.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MosaicStateLib
{
	public class MosaicState : State
	{
		#region Fields
		private readonly MosaicSceneHierarchy MosaicSceneHierarchy;
		/// <summary>
		/// One instance is shared by the grid, light, counter, effect and right-panel objects, by
		/// MosaicController and by the cheat checks below, so they all read the same
		/// LevelProgressState.
		/// </summary>
		private readonly MosaicEyeController MosaicEyeController;
		private readonly FadePanelGui FadePanelGui;
		private readonly SettingsPanelGui SettingsPanelGui;
		private readonly ThemePanelGui ThemePanelGui;
		private readonly HelpTabWindowPanelGui HelpTabWindowPanelGui;
		private readonly MosaicRightPanelGui MosaicRightPanelGui;
		private readonly MosaicTopPanelGui MosaicTopPanelGui;
		private readonly LoseResultPanelGui LoseResultPanelGui;
		private readonly WinResultPanelGui WinResultPanelGui;
		private readonly MosaicMessagePanelGui MosaicMessagePanelGui;
		private readonly BlackFadePanelGui BlackFadePanelGui;
		private readonly MosaicGridManager MosaicGridManager;
		private readonly TargetManager TargetManager;
		private readonly LightController LightController;
		private readonly MosaicController MosaicController;

		private readonly LevelPair LevelPair;
		private readonly LevelProgress LevelProgress;

		private readonly CounterManager CounterManager;
		private readonly FxPanelGui FxPanel;
		private readonly MosaicFxController FxController;
		/// <summary>
		/// True when the level was opened from the editor; this turns on the back button in OnGui.
		/// </summary>
		private readonly bool FromEditor;
		#endregion

		#region Properties
		/// <summary>
		/// Both properties read through LevelPair, so they are valid only once LevelPair is
		/// assigned at the top of the constructor.
		/// </summary>
		private DataBaseLib.LevelNumber LevelNumber { get { return LevelPair.LevelNumber; } }
		private LevelData LevelData { get { return LevelPair.LevelData; } }
		#endregion

		#region Constructor
		public MosaicState(LevelPair levelPair, bool autoComplete, bool fromEditor, StateMachineData stateMachineData, IStateMachine stateMachine)
			: base(stateMachineData, stateMachine)
		{
			FromEditor = fromEditor;
			LevelPair = levelPair;
			// The scene hierarchy is built before the managers because the grid, target, light,
			// counter and effect objects take it or its grid transform.
			MosaicSceneHierarchy = new MosaicSceneHierarchy(LevelData);
			MosaicEyeController = new MosaicEyeController();

			SettingsPanelGui = StateMachineDataLib.SettingsPanelGui.Find(SettingsWindowPanelGui.StateType.Mosaic,
				stateMachineData.ApplicationConfig, stateMachineData.SettingsManager, stateMachineData.Data.LateSettingsManager, stateMachineData.AssetBundleManager, stateMachineData.ResourceReferenceManager,
				stateMachine, stateMachine);
			ThemePanelGui = StateMachineDataLib.ThemePanelGui.Find(stateMachineData.ResourceReferenceManager, stateMachineData.SettingsManager,
				stateMachineData.Data.LateSettingsManager, stateMachine, stateMachine);
			// Unlike the panels built beside it, this one wraps a scene object looked up by name
			// instead of going through a static Find.
			HelpTabWindowPanelGui = new HelpTabWindowPanelGui(stateMachine, stateMachine, stateMachine, GuiLib.RenderHelper.Find("HelpTabWindowPanelGui"));
			MosaicRightPanelGui = MosaicStateLib.MosaicRightPanelGui.Find(stateMachine, stateMachine, stateMachine, SettingsPanelGui, MosaicEyeController,
				stateMachineData.FocusManager, LevelData);
			MosaicTopPanelGui = MosaicStateLib.MosaicTopPanelGui.Find(stateMachine, stateMachine);

			FxPanel = FxPanelGui.Find(stateMachine);
			FadePanelGui = StateMachineDataLib.FadePanelGui.Find(stateMachine);
			LoseResultPanelGui = MosaicStateLib.LoseResultPanelGui.Find(stateMachine, stateMachine);
			WinResultPanelGui = MosaicStateLib.WinResultPanelGui.Find(levelPair.LevelNumber, stateMachine, stateMachine, stateMachine, stateMachine,
				stateMachine);
			MosaicMessagePanelGui = MosaicStateLib.MosaicMessagePanelGui.Find(stateMachine, stateMachine);
			BlackFadePanelGui = StateMachineDataLib.BlackFadePanelGui.Find(stateMachine);

			// Level progress must exist before the grid manager, effect controller and
			// MosaicController, which all receive it.
			LevelProgress = new LevelProgress(LevelData, levelPair.LevelNumber, false, stateMachineData.ProfileManager.CurrentProfile.GameplayMode, stateMachine,
				StateMachineData.DataBase);

			MosaicGridManager = new MosaicGridManager(stateMachineData.ResourceReferenceManager, stateMachine, stateMachine, stateMachineData.SettingsManager,
				stateMachineData.Data.LateSettingsManager, MosaicSceneHierarchy, LevelData, LevelProgress, stateMachineData.PaletteData, MosaicEyeController);
			TargetManager = new TargetManager(LevelData, MosaicSceneHierarchy.GridGameObjectTransform, stateMachineData.Data.LateSettingsManager);
			LightController = new LightController(LevelData.LevelGrid, MosaicSceneHierarchy.GridGameObjectTransform, stateMachineData.Data.LateSettingsManager,
				MosaicEyeController);

			// The effect controller takes nearly every panel and manager above, so it comes after
			// all of them and before MosaicController, which receives it.
			FxController = new MosaicFxController(FxPanel, stateMachineData.Random, stateMachine, stateMachine, stateMachineData.PaletteData, stateMachineData.DataBase,
				stateMachineData.SettingsManager, stateMachineData.Data.LateSettingsManager, LevelData, LevelProgress, MosaicSceneHierarchy, MosaicEyeController,
				MosaicRightPanelGui, MosaicTopPanelGui, MosaicGridManager, TargetManager, LightController, LoseResultPanelGui, WinResultPanelGui, MosaicMessagePanelGui,
				FadePanelGui);

			CounterManager = new CounterManager(MosaicEyeController, MosaicSceneHierarchy.GridGameObjectTransform, stateMachine, stateMachine);
			// MosaicController is built last because it takes every object above, along with
			// autoComplete, which nothing else in this state reads.
			MosaicController = new MosaicController(LevelData, LevelNumber, LevelProgress, autoComplete, MosaicSceneHierarchy, MosaicEyeController, FxController, CounterManager,
				MosaicGridManager, TargetManager, LightController, FadePanelGui, SettingsPanelGui, ThemePanelGui, HelpTabWindowPanelGui, MosaicRightPanelGui, MosaicTopPanelGui, LoseResultPanelGui, 
				WinResultPanelGui, MosaicMessagePanelGui, StateMachineData, stateMachine, stateMachine, stateMachine, stateMachine, stateMachine);

			// Listeners are set only now because the panels were created before MosaicController
			// existed and could not receive it at construction.
			MosaicRightPanelGui.SetListener(MosaicController);
			LoseResultPanelGui.SetListener(MosaicController);
			WinResultPanelGui.SetListener(MosaicController);
			SettingsPanelGui.SetListener(MosaicController, MosaicController);
			ThemePanelGui.SetListener(MosaicController);
			HelpTabWindowPanelGui.SetListener(MosaicController);

			// Start runs inside the constructor after all listeners are wired, so the state is
			// already live when construction returns.
			MosaicController.Start();
		}
		#endregion

		#region Logic
		public override void OnUpdate(float elapse)
		{
			MosaicController.OnUpdate(elapse);
		}

		public override void RefreshLocalization()
		{
			MosaicController.RefreshLocalization();
		}

		public override void OnGui()
		{
			// The back button appears only for levels opened from the editor and hands the same
			// LevelPair back to the editor state.
			if (FromEditor)
			{
				if (GUILayout.Button("BACK TO EDITOR"))
				{
					StateMachine.SetEditorState2(LevelPair);
				}
			}
		}

		/// <summary>
		/// Returns true if any cheat acted this frame. An action whose check requires the Gameplay
		/// state does nothing on a win or lose screen and leaves the result false.
		/// </summary>
		public override bool OnCheatGui()
		{
			bool result = false;
			// The && short-circuits, so without super cheats the Lose button is not even drawn.
			if (StateMachineData.CheatManager.SuperCheatEnabled && GUILayout.Button("Lose", GUILayout.Width(180), GUILayout.Height(50)))
			{
				if (MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
				{
					MosaicController.CompleteGameLose();
					result = true;
				}
			}
			// The star buttons need no super cheat and call CompleteGameWin with 1, 2 or 3 stars.
			if (GUILayout.Button("Complete 1 star", GUILayout.Width(180), GUILayout.Height(50)))
			{
				if (MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
				{
					MosaicController.CompleteGameWin(1);
					result = true;
				}
			}
			if (GUILayout.Button("Complete 2 star", GUILayout.Width(180), GUILayout.Height(50)))
			{
				if (MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
				{
					MosaicController.CompleteGameWin(2);
					result = true;
				}
			}
			if (GUILayout.Button("Complete 3 star", GUILayout.Width(180), GUILayout.Height(50)))
			{
				if (MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
				{
					MosaicController.CompleteGameWin(3);
					result = true;
				}
			}

			GUILayout.Space(20);
			if (GUILayout.Button("Fill Bonus", GUILayout.Width(180), GUILayout.Height(50)))
			{
				if (MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
				{
					MosaicController.CheatFillBonus();
					result = true;
				}
			}
			// The effect controller's own cheat GUI, given the state of the P cheat key from the
			// cheat manager; unlike the buttons above, it is not gated on Gameplay state and does
			// not affect the return value.
			if (StateMachineData.CheatManager.SuperCheatEnabled)
			{
				FxController.OnCheatGui(StateMachineData.CheatManager.GetCheatKey(KeyCode.P));
			}

			return result;
		}

		/// <summary>
		/// Exposes the black fade panel found in the constructor.
		/// </summary>
		public override IBlackFadePanelGui GetBlackFadePanelGui()
		{
			return BlackFadePanelGui;
		}

		public override InterfacesLib.MusicType GetMusicType()
		{
			return InterfacesLib.MusicType.InApplication;
		}

		#endregion
	}
}
