/*
 * Concrete state machine for the game. It turns each kind of state request into a state object, a
 * scene to load and an optional background scene to merge. The same object is the service hub that
 * states and GUI widgets call for localisation, sound, settings, profile progress, asset loading
 * and modal panels, and most of those calls forward to managers held by StateMachineData. State
 * changes start in the Set...State methods, which wrap their arguments in a request and hand it to
 * the base class's SetStateRequest. UpdateVirt advances and disposes the dialogue, message and
 * tooltip panels held in fields here, and those fields also decide IsStateFocused.
 */
using System;
using AbstractStateMachineLib;
using UnityEngine;
using AuthStateLib;
using GuiLib;
using InitStateLib;
using SplashScreenStateLib;
using MainMenuStateLib;
using DataBaseLib;
using StateMachineDataLib;
using EditorStateLib;
using EpisodeMenuStateLib;
using MosaicStateLib;
using PuzzleStateLib;
using AssetBundleLoadingStateLib;
using LevelMenuStateLib;
using UtilsLib;
using InterfacesLib;
using CategoryTheoryLib;
using Object = UnityEngine.Object;
using MessagePanelGui = AbstractStateMachineLib.MessagePanelGui;

namespace TerminalLib {
	/// <summary>
	/// One object implements all these narrow interfaces, and every state built in CreateState
	/// receives this object, so a state reaches any of these services through whichever interface
	/// it was typed against.
	/// </summary>
	public class StateMachine : AbstractStateMachine<StateMachineData, State, StateRequest>, IStateMachine, IStateMachineSwitcher, IStateMachineStpSmLoc, IStateMachineStp, IStateMachineSm, IStateMachineCm, IStateMachineLoc, ILocalizer, IStateMachinePm, IStateMachinePmComplete, IStateMachineSdp, IStateMachineGf, IStateMachineDb, IStateMachineAbm, IStateMachineRnd, IStateMachineRrm, IStateMachineStm {
		/// <summary>
		/// Built in the constructor; it receives button hover events through OnButtonStartOver and
		/// OnButtonEndOver and is ticked from OnUpdate.
		/// </summary>
		private CursorManager CursorManager;
		
		/// <summary>
		/// Each panel field holds at most one live panel, and null means none is shown.
		/// ShowDialoguePanel and ShowMessagePanel throw while their field is set, and UpdateVirt
		/// clears a field once its panel is hidden or no longer exists.
		/// </summary>
		private DialoguePanelGui DialoguePanelGui = null;
		private MessagePanelGui MessagePanelGui = null;
		private TooltipPanelGui TooltipPanelGui = null;
		/// <summary>
		/// Backs every Create...Gui method below; it is given this state machine when constructed.
		/// </summary>
		private readonly GuiFactory GuiFactory;

		public bool UseCustomCursor {
			get { return CursorManager.UseCustomCursor; }
			set { CursorManager.UseCustomCursor = value; }
		}

		/// <summary>
		/// Both helpers receive this object, and CursorManager also receives the settings manager
		/// read from StateMachineData at construction time.
		/// </summary>
		public StateMachine() {
			GuiFactory = new GuiFactory(this);
			CursorManager = new CursorManager(this, StateMachineData.SettingsManager);
		}

		/// <summary>
		/// Loads the remaining database content through the resource loader held in
		/// StateMachineData.
		/// </summary>
		public void LoadOtherDataBase() {
			StateMachineData.DataBase.LoadOther(StateMachineData.ResourceLoader);
		}
		
		protected override void Log(LogMessageType logMessageType, string text) {
			StateMachineData.LogMessager.Log(logMessageType, text);
		}

		protected override void LogFrame(LogMessageType logMessageType, string text, string text2) {
			StateMachineData.LogMessager.LogFrame(logMessageType, text, text2);
		}

		/// <summary>
		/// Runs on every GUI pass and gives the cheat manager the current state.
		/// </summary>
		protected override void OnGuiVirt() {
			StateMachineData.CheatManager.OnGui(State);
		}

		/// <summary>
		/// Music is skipped while StateMachineData.Data is null, so a state entered before that
		/// data exists starts without its music; the cursor is reset either way.
		/// </summary>
		protected override void OnEnterVirt() {
			CursorManager.OnEnter();

			if (StateMachineData.Data != null) {
				StateMachineData.SoundManager.PlayMusic(State.GetMusicType());
			}
		}

		private static string GetMainMenuBackgroundScene() {
			return "mosaicBackground00";
		}

		private static string GetEpisodeBackgroundScene() {
			return "mosaicBackground15";
		}

		/// <summary>
		/// Builds the name from the episode's index value through Helper.Digit2. The main menu and
		/// episode menu use the fixed names above instead.
		/// </summary>
		private static string GetLevelBackgroundScene(Index1<EpisodeSet> episodeIndex) {
			return "mosaicBackground" + Helper.Digit2(episodeIndex.Value);
		}

		/// <summary>
		/// The machine starts from InitStateRequest, which CreateState turns into an InitState.
		/// </summary>
		protected override StateRequest GetInitStateRequest() {
			return new InitStateRequest();
		}

		/// <summary>
		/// Matches the request's runtime type branch by branch. EditorStateRequest and
		/// EditorStateRequest2 both produce an EditorState, the second one opened on a given level
		/// pair. LevelMenuState is the only state built without stateMachineData. A new request
		/// class needs a branch here and in GetSceneToLoad, or it reaches the throw.
		/// </summary>
		protected override State CreateState(StateRequest stateRequest, StateMachineData stateMachineData, ISetStateRequest<StateRequest> stateSwitcher) {
			if (stateRequest is AuthStateRequest) {
				return new AuthState(stateMachineData, this);
			}
			if (stateRequest is InitStateRequest) {
				return new InitState(stateMachineData, this);
			}
			if (stateRequest is SplashScreenStateRequest) {
				return new SplashScreenState(stateMachineData, this);
			}
			if (stateRequest is AssetBundleLoadingStateRequest) {
				return new AssetBundleLoadingState(stateMachineData, this);
			}
			if (stateRequest is MainMenuStateRequest) {
				return new MainMenuState(stateMachineData, this);
			}
			if (stateRequest is EpisodeMenuStateRequest) {
				return new EpisodeMenuState(stateMachineData, this);
			}
			if (stateRequest is LevelMenuStateRequest) {
				LevelMenuStateRequest levelMenuStateRequest = stateRequest as LevelMenuStateRequest;
				return new LevelMenuState(levelMenuStateRequest.EpisodeIndex, levelMenuStateRequest.LevelMenuOption, this);
			}
			if (stateRequest is MosaicStateRequest) {
				MosaicStateRequest mosaicStateRequest = stateRequest as MosaicStateRequest;
				return new MosaicState(mosaicStateRequest.LevelPair, mosaicStateRequest.AutoComplete, mosaicStateRequest.FromEditor, stateMachineData, this);
			}
			if (stateRequest is PuzzleStateRequest) {
				PuzzleStateRequest puzzleStateRequest = stateRequest as PuzzleStateRequest;
				return new PuzzleState(puzzleStateRequest.LevelNumber, stateMachineData, this);
			}
			if (stateRequest is EditorStateRequest) {
				return new EditorState(stateMachineData, this);
			}
			if (stateRequest is EditorStateRequest2) {
				EditorStateRequest2 puzzleStateRequest = stateRequest as EditorStateRequest2;
				return new EditorState(puzzleStateRequest.LevelPair, stateMachineData, this);
			}
			// The exception message is the request's type name, which shows which branch is
			// absent.
			throw new NotImplementedException(stateRequest.GetType().Name);
		}

		/// <summary>
		/// SplashScreenStateRequest and AssetBundleLoadingStateRequest share one scene, and both
		/// editor requests share another; any type without a branch throws.
		/// </summary>
		protected override string GetSceneToLoad(StateRequest stateRequest) {
			if (stateRequest is AuthStateRequest) {
				return "authState";
			}
			if (stateRequest is SplashScreenStateRequest) {
				return "splashScreenState";
			}
			if (stateRequest is AssetBundleLoadingStateRequest) {
				return "splashScreenState";
			}
			if (stateRequest is MainMenuStateRequest) {
				return "mainMenuState";
			}
			if (stateRequest is EpisodeMenuStateRequest) {
				return "episodeMenuState";
			}
			if (stateRequest is LevelMenuStateRequest) {
				return "levelMenuState";
			}
			if (stateRequest is MosaicStateRequest) {
				return "mosaicState";
			}
			if (stateRequest is EditorStateRequest) {
				return "editorState";
			}
			if (stateRequest is EditorStateRequest2) {
				return "editorState";
			}
			if (stateRequest is PuzzleStateRequest) {
				return "puzzleState";
			}
			throw new NotImplementedException(stateRequest.GetType().Name);
		}

		/// <summary>
		/// Picks the background scene merged with the loaded scene. Mosaic and puzzle requests take
		/// the episode from their level number, so a level uses the same background as its
		/// episode's level menu. Requests without a background (auth, init, splash, asset bundle
		/// loading, editor) get null.
		/// </summary>
		protected override string GetSceneToMerge(StateRequest stateRequest) {
			if (stateRequest is MainMenuStateRequest) {
				return GetMainMenuBackgroundScene();
			}
			if (stateRequest is EpisodeMenuStateRequest) {
				return GetEpisodeBackgroundScene();
			}
			if (stateRequest is LevelMenuStateRequest) {
				return GetLevelBackgroundScene((stateRequest as LevelMenuStateRequest).EpisodeIndex);
			}
			if (stateRequest is MosaicStateRequest) {
				return GetLevelBackgroundScene((stateRequest as MosaicStateRequest).LevelPair.LevelNumber.Episode);
			}
			if (stateRequest is PuzzleStateRequest) {
				return GetLevelBackgroundScene((stateRequest as PuzzleStateRequest).LevelNumber.Episode);
			}
			return null;
		}

		/// <summary>
		/// The same three steps run for each panel in turn: drop the reference if the panel no
		/// longer exists, otherwise tick it, then destroy it and clear the field once it reports
		/// hidden. The existence check comes first so OnUpdate is never called on a panel whose
		/// object is already gone.
		/// </summary>
		protected override void UpdateVirt(float elapse) {
			if (DialoguePanelGui != null && DialoguePanelGui.DoesNotExist()) {
				DialoguePanelGui = null;
			}
			if (DialoguePanelGui != null) {
				DialoguePanelGui.OnUpdate(elapse);
				// Clearing the field here is what lets the next ShowDialoguePanel call create a
				// new panel instead of throwing.
				if (DialoguePanelGui.Hided()) {
					DialoguePanelGui.Destroy();
					DialoguePanelGui = null;
				}
			}
			if (MessagePanelGui != null && MessagePanelGui.DoesNotExist()) {
				MessagePanelGui = null;
			}
			if (MessagePanelGui != null) {
				MessagePanelGui.OnUpdate(elapse);
				if (MessagePanelGui.Hided()) {
					MessagePanelGui.Destroy();
					MessagePanelGui = null;
				}
			}
			if (TooltipPanelGui != null && TooltipPanelGui.DoesNotExist()) {
				TooltipPanelGui = null;
			}
			if (TooltipPanelGui != null) {
				TooltipPanelGui.OnUpdate(elapse);
				// The tooltip uses Hidden where the other two panels use Hided; the flow is the
				// same.
				if (TooltipPanelGui.Hidden()) {
					TooltipPanelGui.Destroy();
					TooltipPanelGui = null;
				}
			}
		}

		public void SetSplashScreenState() {
			SetStateRequest(new SplashScreenStateRequest());
		}
		
		public void SetEditorState() {
			SetStateRequest(new EditorStateRequest());
		}
		
		public void SetEditorState2(LevelPair levelPair) {
			SetStateRequest(new EditorStateRequest2(levelPair));
		}
		
		public void SetAssetBundleLoadingState() {
			SetStateRequest(new AssetBundleLoadingStateRequest());
		}

		public void SetAuthState() {
			SetStateRequest(new AuthStateRequest());
		}

		public void SetMainMenuState() {
			SetStateRequest(new MainMenuStateRequest());
		}

		/// <summary>
		/// CreateState and GetSceneToMerge later read these same three values back from the
		/// request.
		/// </summary>
		public void SetMosaicState(LevelPair levelPair, bool autoComplete, bool fromEditor) {
			SetStateRequest(new MosaicStateRequest(levelPair, autoComplete, fromEditor));
		}

		/// <summary>
		/// Always targets the sublevel at SetInfoHelper.SublevelSet.MaxIndex of the given episode;
		/// callers cannot choose another sublevel.
		/// </summary>
		public void SetPuzzleState(Index1<EpisodeSet> episodeIndex) {
			SetStateRequest(new PuzzleStateRequest(new LevelNumber(episodeIndex, SetInfoHelper.SublevelSet.MaxIndex)));
		}

		public void SetEpisodeMenuState() {
			SetStateRequest(new EpisodeMenuStateRequest());
		}

		public void SetLevelMenuState(Index1<EpisodeSet> episodeIndex, LevelMenuOption levelMenuOption) {
			SetStateRequest(new LevelMenuStateRequest(episodeIndex, levelMenuOption));
		}

		/// <summary>
		/// Guarded because exceptions can be reported while StateMachineData is still null.
		/// </summary>
		protected override void WriteException(Exception e) {
			if (StateMachineData != null) {
				StateMachineData.CheatManager.WriteException(e);
			}
		}

		public string GetLocalizedText(LocalizedTextType type) {
			return StateMachineData.DataBase.GetLocalizedText(type);
		}

		public string GetLocalizedNumber(int number) {
			return StateMachineData.DataBase.GetLocalizedNumber(number);
		}

		public void OnButtonStartOver(IButtonGui buttonGui) {
			CursorManager.OnButtonStartOver(buttonGui);
		}

		public void OnButtonEndOver(IButtonGui buttonGui) {
			CursorManager.OnButtonEndOver(buttonGui);
		}

		/// <summary>
		/// Throws if a dialogue is already shown. The parent is the object named "Canvas", falling
		/// back to "MosaicCanvasPref" when no such object is found.
		/// </summary>
		public void ShowDialoguePanel(string text, Action onOk, Action onCancel) {
			if (DialoguePanelGui != null) {
				throw new Exception("DialoguePanelGui already exist");
			}
			GameObject gameObject = GameObject.Find("Canvas");
			if (gameObject == null) {
				gameObject = GameObject.Find("MosaicCanvasPref");
			}
			// Create here is the static factory on the DialoguePanelGui type, which shares its
			// name with the field.
			DialoguePanelGui = DialoguePanelGui.Create(this, this, gameObject);
			DialoguePanelGui.SetListener(onOk, onCancel);
			DialoguePanelGui.SetText(text);
		}

		/// <summary>
		/// Passes null as the cancel action.
		/// </summary>
		public void ShowDialoguePanel(string text, Action onOk) {
			ShowDialoguePanel(text, onOk, null);
		}

		/// <summary>
		/// Follows the same single-instance rule and canvas lookup as ShowDialoguePanel.
		/// </summary>
		public void ShowMessagePanel(string text, MessagePanelSize size, Action onClose) {
			if (MessagePanelGui != null) {
				throw new Exception("MessagePanelGui already exist");
			}
			GameObject gameObject = GameObject.Find("Canvas");
			if (gameObject == null) {
				gameObject = GameObject.Find("MosaicCanvasPref");
			}
			MessagePanelGui = MessagePanelGui.Create(size, gameObject, this, this);
			MessagePanelGui.SetText(text);
			MessagePanelGui.SetOnCloseAction(onClose);
		}

		public void ShowMessagePanel(string text, MessagePanelSize size) {
			ShowMessagePanel(text, size, null);
		}

		/// <summary>
		/// Resolves the text through the database, then uses the string overload.
		/// </summary>
		public void ShowTooltipPanel(LocalizedTextType text, XVector2<RealScreenSpace> position) {
			ShowTooltipPanel(StateMachineData.DataBase.GetLocalizedText(text), position);
		}

		/// <summary>
		/// Unlike the other panels, the tooltip never throws: it is created on first use and then
		/// reused, with each call setting new text and position.
		/// </summary>
		public void ShowTooltipPanel(string text, XVector2<RealScreenSpace> position) {
			if (TooltipPanelGui == null) {
				GameObject gameObject = GameObject.Find("Canvas");
				if (gameObject == null) {
					gameObject = GameObject.Find("MosaicCanvasPref");
				}
				TooltipPanelGui = TooltipPanelGui.Create(this, gameObject);
			}
			TooltipPanelGui.Show(text, position);
		}

		/// <summary>
		/// Only starts hiding the tooltip; UpdateVirt destroys it on a later update once Hidden
		/// returns true.
		/// </summary>
		public void HideTooltipPanel() {
			if (TooltipPanelGui != null) {
				TooltipPanelGui.Hide();
			}
		}

		/// <summary>
		/// Returns false while a dialogue or message panel is held, including while it is still
		/// animating out; the tooltip never affects the result.
		/// </summary>
		public bool IsStateFocused() {
			return DialoguePanelGui == null && MessagePanelGui == null;
		}

		protected override void OnFrameStart(StateMachineData stateMachineData) {
			stateMachineData.OnFrameStart();
		}
		
		protected override void OnFrameEnd(StateMachineData stateMachineData) {
			stateMachineData.OnFrameEnd();
		}

		/// <summary>
		/// Shared data is updated before the cursor manager on each tick.
		/// </summary>
		protected override void OnUpdate(StateMachineData stateMachineData, float elapse) {
			stateMachineData.OnUpdate(elapse);
			CursorManager.OnUpdate(elapse);
		}

		protected override void OnApplicationQuit(StateMachineData stateMachineData) {
			stateMachineData.OnApplicationQuit();
		}

		protected override void SwitchLanguage(StateMachineData stateMachineData, string languageId) {
			stateMachineData.SwitchLanguage(languageId);
		}

		public ISliderGui CreateSliderGui(float minValue, float maxValue, SliderControllerType type, GameObject gameObject) {
			return GuiFactory.CreateSliderGui(minValue, maxValue, type, gameObject);
		}

		public IButtonGui CreateButtonGui(GameObject gameObject) {
			return GuiFactory.CreateButtonGui(gameObject);
		}

		public ITextGui CreateTextGui(GameObject gameObject) {
			return GuiFactory.CreateTextGui(gameObject);
		}

		public IGameObjectGui CreateGameObjectGui(GameObject gameObject) {
			return GuiFactory.CreateGameObjectGui(gameObject);
		}

		public IInputFieldGui CreateInputeField(GameObject gameObject) {
			return GuiFactory.CreateInputeField(gameObject);
		}

		public ITooltipAnimButtonGui CreateTooltipAnimButtonGui(LocalizedTextType tooltipText, GameObject gameObject) {
			return GuiFactory.CreateTooltipAnimButtonGui(tooltipText, gameObject);
		}

		public IAnimGameObjectGui CreateAnimGameObjectGui(GameObject gameObject) {
			return GuiFactory.CreateAnimGameObjectGui(gameObject);
		}

		public IRadioButtonGui CreateRadioButtonGui(LocalizedTextType localizedTextType, GameObject gameObject) {
			return GuiFactory.CreateRadioButtonGui(localizedTextType, gameObject);
		}

		public ICheckboxGui CreateCheckboxGui(LocalizedTextType localizedTextType, GameObject gameObject) {
			return GuiFactory.CreateCheckboxGui(localizedTextType, gameObject);
		}

		public IAnimButtonGui CreateAnimButtonGui(GameObject gameObject) {
			return GuiFactory.CreateAnimButtonGui(gameObject);
		}

		public ITooltipButtonGui CreateTooltipButtonGui(LocalizedTextType localizedTextType, GameObject gameObject) {
			return GuiFactory.CreateTooltipButtonGui(localizedTextType, gameObject);
		}

		public IImageGui CreateImageGui(GameObject gameObject) {
			return GuiFactory.CreateImageGui(gameObject);
		}

		public string GetEpisodeCaption(Index1<EpisodeSet> episodeIndex) {
			return StateMachineData.DataBase.GetEpisode(episodeIndex).GetCaption();
		}

		/// <summary>
		/// Reads the name from the level's mosaic table in DataBase; the level pair below comes
		/// from the separate LevelDataBase.
		/// </summary>
		public string GetMosaicName(LevelNumber levelNumber) {
			return StateMachineData.DataBase.GetMosaicTable(levelNumber).GetText();
		}

		public LevelPair GetLevelDataPair(LevelNumber levelNumber) {
			return StateMachineData.LevelDataBase.Get(levelNumber);
		}

		public DialogTable GetDialogStart(Index1<EpisodeSet> episodeIndex) {
			return StateMachineData.DataBase.GetEpisode(episodeIndex).GetDialogStart();
		}

		public DialogTable GetDialogEnd(Index1<EpisodeSet> episodeIndex) {
			return StateMachineData.DataBase.GetEpisode(episodeIndex).GetDialogEnd();
		}

		public void StopAndDespawn(SoundType type) {
			StateMachineData.SoundManager.StopAndDespawn(type);
		}

		/// <summary>
		/// The save flag goes only to the stored setting; the sound manager always gets the new
		/// volume at once.
		/// </summary>
		public void SetSoundVolume(float volume, bool save) {
			StateMachineData.SettingsManager.SoundVolume.Set(volume, save);
			StateMachineData.SoundManager.SetSoundVolume(volume);
		}

		/// <summary>
		/// The enabled flag follows the volume: 0.005 turns music off and 0.5 turns it on, because
		/// only values above 0.01 count. The sound manager then gets GetMusicVolume(), the value
		/// the settings manager derives, not the raw argument.
		/// </summary>
		public void SetMusicVolume(float volume, bool save) {
			StateMachineData.SettingsManager.MusicVolume.Set(volume, save);
			StateMachineData.SettingsManager.MusicEnabled.Set(volume > 0.01f, save);
			StateMachineData.SoundManager.SetMusicVolume(GetMusicVolume());
		}

		/// <summary>
		/// Applies the value derived by the settings manager, as SetMusicVolume does.
		/// </summary>
		public void SetMusicEnabled(bool enabled, bool save) {
			StateMachineData.SettingsManager.MusicEnabled.Set(enabled, save);
			StateMachineData.SoundManager.SetMusicVolume(GetMusicVolume());
		}

		public float GetSoundVolume() {
			return StateMachineData.SettingsManager.GetSoundVolume();
		}

		public float GetMusicVolume() {
			return StateMachineData.SettingsManager.GetMusicVolume();
		}

		public bool GetMusicEnabled() {
			return StateMachineData.SettingsManager.MusicEnabled.Value;
		}

		/// <summary>
		/// Object here is UnityEngine.Object, through the alias at the top of the file.
		/// </summary>
		public T Load<T>(AssetBundleManager.AssetType type, string fileName) where T : Object {
			return StateMachineData.AssetBundleManager.Load<T>(type, fileName);
		}

		public GameplayMode GetGameplayMode() {
			return StateMachineData.ProfileManager.CurrentProfile.GameplayMode;
		}
		
		public EpisodeStateType GetEpisodeStateLogic(Index1<EpisodeSet> levelIndex) {
			return StateMachineData.ProfileManager.GetEpisodeStateLogic(levelIndex);
		}

		public int GetEpisodeGem(Index1<EpisodeSet> levelIndex) {
			return StateMachineData.ProfileManager.GetEpisodeGem(levelIndex);
		}
		
		public SublevelStateType GetSublevelStateTypeLogic(LevelNumber levelNumber) {
			return StateMachineData.ProfileManager.GetSublevelStateTypeLogic(levelNumber);
		}

		public int GetSublevelGem(LevelNumber levelNumber) {
			return StateMachineData.ProfileManager.GetSublevelGemLogic(levelNumber);
		}

		public void CompleteSublevel(LevelNumber levelNumber, int gem) {
			StateMachineData.ProfileManager.CompleteSublevel(levelNumber, gem);
		}

		public DialogStateType GetDialogStartState(Index1<EpisodeSet> episodeIndex) {
			return StateMachineData.ProfileManager.GetDialogStartState(episodeIndex);
		}

		public DialogStateType GetDialogEndState(Index1<EpisodeSet> episodeIndex) {
			return StateMachineData.ProfileManager.GetDialogEndState(episodeIndex);
		}

		public void SetDialogStartShowed(Index1<EpisodeSet> episodeIndex) {
			StateMachineData.ProfileManager.SetDialogStartShowed(episodeIndex);
		}

		public void SetDialogEndShowed(Index1<EpisodeSet> episodeIndex) {
			StateMachineData.ProfileManager.SetDialogEndShowed(episodeIndex);
		}

		public void SetDialogEndNeedShow(Index1<EpisodeSet> episodeIndex) {
			StateMachineData.ProfileManager.SetDialogEndNeedShow(episodeIndex);
		}

		/// <summary>
		/// NextDouble is in [0, 1), so for max 10 the result lies in [0, 10). It draws from the
		/// Random shared in StateMachineData.
		/// </summary>
		public float GetRandom(float max) {
			return (float)(StateMachineData.Random.NextDouble() * max);
		}

		public void PlaySound(SoundType soundType) {
			StateMachineData.SoundManager.PlaySound(soundType);		
		}

		public void PlaySound(AudioClip audioClip, bool loop) {
			StateMachineData.SoundManager.PlaySound(audioClip, loop);		
		}

		public void PlayMusic(MusicType musicType) {
			StateMachineData.SoundManager.PlayMusic(musicType);
		}

		public void PlayMusic(AudioClip audioClip) {
			StateMachineData.SoundManager.PlayMusic(audioClip);
		}

		public void StopSound(AudioClip audioClip) {
			StateMachineData.SoundManager.StopSound(audioClip);
		}

		public void StopMusic() {
			StateMachineData.SoundManager.StopMusic();
		}

		public Sprite GetCrystalSprite(Index1<CrystalSet> cristalIndex, Index1<PaletteSlot> index1) {
			return StateMachineData.ResourceReferenceManager.GetCrystalSprite(cristalIndex, index1);
		}

		public string GetLanguageId() {
			return StateMachineData.SettingsManager.LanguageId.Value;
		}

		/// <summary>
		/// Assigned directly, with no save flag, unlike the volume setters.
		/// </summary>
		public void SetCrystalIndex(Index1<CrystalSet> crystalIndex) {
			StateMachineData.SettingsManager.CurrentCrystalIndex = crystalIndex;
		}
		
		public void SetDotIndex(Index1<DotSet> dotIndex) {
			StateMachineData.SettingsManager.CurrentDotIndex = dotIndex;
		}

		public Index1<CrystalSet> GetCrystalIndex() {
			return StateMachineData.SettingsManager.CurrentCrystalIndex;
		}
		
		public Index1<DotSet> GetDotIndex() {
			return StateMachineData.SettingsManager.CurrentDotIndex;
		}

		/// <summary>
		/// Dark theme is held in Data.LateSettingsManager, not SettingsManager, so it needs
		/// StateMachineData.Data to be set.
		/// </summary>
		public bool GetDarkTheme() {
			return StateMachineData.Data.LateSettingsManager.DarkTheme.Value;
		}

		public void SetDarkTheme(bool value) {
			StateMachineData.Data.LateSettingsManager.DarkTheme.Value = value;
		}

		/// <summary>
		/// The explicit implementation sends the IStateMachineLoc call to the base class's
		/// SwitchLanguage instead of the protected two-argument override above.
		/// </summary>
		void IStateMachineLoc.SwitchLanguage(string languageId) {
			base.SwitchLanguage(languageId);
		}
	}
}
