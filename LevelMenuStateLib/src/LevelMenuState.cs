/*
 * Builds the level-menu game state and the small effect steps that the menu's effect queue runs.
 * The state's constructor creates the scene hierarchy, panels, dialog canvas, effect controller
 * and menu controller in dependency order, then registers the controller as the level boxes'
 * listener; per-frame updates and cheat drawing then pass straight to that controller. Each effect
 * step is a pair: an FxProcess subclass that only stores parameters and its group, and an
 * FxProcessRender subclass that reads them in OnStartProcess and acts through IDialogFxController,
 * its sound interface, or ILevelMenuFxController. Instant steps call SetNeedDestroy in that same
 * start call, while timed ones add up elapsed time and call Finish after one second and
 * SetNeedDestroy after two. PictureColorGui places one crystal image on a grid and shakes it while
 * its over flag is set.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System.Collections.Generic;
using UnityEngine;

namespace LevelMenuStateLib
{
    /// <summary>
    /// Game state for the level menu; it owns the menu objects for its lifetime and answers update,
    /// cheat GUI, fade panel and music queries.
    /// </summary>
    public class LevelMenuState : State
    {
        /// <summary>
        /// Passed to both FxController and LevelMenuController, so both act on the same scene
        /// objects.
        /// </summary>
        readonly LevelMenuSceneHierarchy LevelMenuSceneHierarchy;

        /// <summary>
        /// Created in the constructor and handed to both controllers.
        /// </summary>
        readonly DialogSceneCanvas DialogSceneCanvas;

        /// <summary>
        /// Looked up with Find rather than constructed, and obtained before the two controllers
        /// that take it.
        /// </summary>
        readonly LevelBoxContainerGui LevelBoxContainerGui;

        readonly StateMachineDataLib.FadePanelGui FadePanelGui;

        readonly BlackFadePanelGui BlackFadePanelGui;

        readonly LevelMenuController LevelMenuController;

        readonly LevelMenuFxController FxController;
        /// <summary>
        /// Which episode the menu shows; given to the level boxes and to the menu controller.
        /// </summary>
        readonly Index1<EpisodeSet> EpisodeIndex;
        readonly LevelMenuOption LevelMenuOption;
        /// <summary>
        /// The base constructor receives null as its first argument and the state machine as its
        /// second.
        /// </summary>
        public LevelMenuState(Index1<EpisodeSet> episodeIndex, LevelMenuOption levelMenuOption, IStateMachine stateMachine) : base(null, stateMachine)
        {
            EpisodeIndex = episodeIndex;
            LevelMenuOption = levelMenuOption;
            LevelMenuSceneHierarchy = new LevelMenuSceneHierarchy();

            // stateMachine fills five parameters here; its IStateMachine type must convert to each
            // parameter's type, so one object serves every role.
            LevelBoxContainerGui = LevelBoxContainerGui.Find(EpisodeIndex, stateMachine, stateMachine, stateMachine, stateMachine, stateMachine);

            FadePanelGui = StateMachineDataLib.FadePanelGui.Find(stateMachine);

            BlackFadePanelGui = StateMachineDataLib.BlackFadePanelGui.Find(stateMachine);

            DialogSceneCanvas = new DialogSceneCanvas(stateMachine, stateMachine, stateMachine);

            // Needs LevelBoxContainerGui, DialogSceneCanvas and LevelMenuSceneHierarchy, so it is
            // built only after all three exist.
            FxController = new LevelMenuFxController(stateMachine, stateMachine, stateMachine, stateMachine, LevelBoxContainerGui, DialogSceneCanvas, LevelMenuSceneHierarchy);


            // Takes FxController and FadePanelGui among its arguments, so it must come after both;
            // BlackFadePanelGui is not passed here and is only handed out through
            // GetBlackFadePanelGui.
            LevelMenuController = new LevelMenuController(EpisodeIndex, LevelMenuOption, DialogSceneCanvas, LevelMenuSceneHierarchy, LevelBoxContainerGui, FadePanelGui, FxController, stateMachine, stateMachine, stateMachine, stateMachine, stateMachine, stateMachine);

            // Done last because the listener passed in must already be constructed.
            LevelBoxContainerGui.SetListener(LevelMenuController);
        }

        /// <summary>
        /// All per-frame work happens in LevelMenuController; this state adds none of its own.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            LevelMenuController.OnUpdate(elapse);
        }

        /// <summary>
        /// Returns whatever the controller reports, so the state adds no cheat controls of its own.
        /// </summary>
        public override bool OnCheatGui()
        {
            return LevelMenuController.OnCheatGui();
        }

        /// <summary>
        /// Returns the panel found in the constructor, exposed through its interface.
        /// </summary>
        public override IBlackFadePanelGui GetBlackFadePanelGui()
        {
            return BlackFadePanelGui;
        }

        /// <summary>
        /// The menu asks for the Menu music type whatever episode is shown.
        /// </summary>
        public override InterfacesLib.MusicType GetMusicType()
        {
            return InterfacesLib.MusicType.Menu; 
        }
    }

    /// <summary>
    /// Carries the episode and option for a later episode load; the matching render performs the
    /// load.
    /// </summary>
    public class LoadEpisodeFxProcess : FxProcess
    {
        public readonly Index1<EpisodeSet> EpisodeIndex;
        public readonly LevelMenuOption LevelMenuOption;
        /// <summary>
        /// Load, sound, music, activation, level-box and message steps all use the LevelMenu group.
        /// </summary>
        public LoadEpisodeFxProcess(Index1<EpisodeSet> episodeIndex, LevelMenuOption levelMenuOption) : base(GroupType.LevelMenu)
        {
            EpisodeIndex = episodeIndex;
            LevelMenuOption = levelMenuOption;
        }
    }

    /// <summary>
    /// One-shot render: it loads the episode and marks itself for destruction in the same start
    /// call, so its update and destroy hooks are empty.
    /// </summary>
    public class LoadEpisodeFxProcessRender : FxProcessRender
    {
        readonly IDialogFxController FxController;
        readonly LoadEpisodeFxProcess LoadEpisodeFxProcess;
        public LoadEpisodeFxProcessRender(IDialogFxController fxController, LoadEpisodeFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            LoadEpisodeFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            // Both stored values go to LoadEpisode unchanged.
            FxController.LoadEpisode(LoadEpisodeFxProcess.EpisodeIndex, LoadEpisodeFxProcess.LevelMenuOption);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Parameterless step; only its render decides what it does.
    /// </summary>
    public class LoadMainMenuFxProcess : FxProcess
    {
        public LoadMainMenuFxProcess() : base(GroupType.LevelMenu)
        {
        }
    }

    /// <summary>
    /// One-shot render: switches to the main menu through the controller and marks itself for
    /// destruction at start.
    /// </summary>
    public class LoadMainMenuFxProcessRender : FxProcessRender
    {
        readonly IDialogFxController FxController;
        readonly LoadMainMenuFxProcess LoadMainMenuFxProcess;
        public LoadMainMenuFxProcessRender(IDialogFxController fxController, LoadMainMenuFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            LoadMainMenuFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            FxController.LoadMainMenu();
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Holds the level number whose mosaic the render loads.
    /// </summary>
    public class LoadMosaicFxProcess : FxProcess
    {
        public readonly LevelNumber LevelNumber;
        public LoadMosaicFxProcess(LevelNumber levelNumber) : base(GroupType.LevelMenu)
        {
            LevelNumber = levelNumber;
        }
    }

    /// <summary>
    /// One-shot render that asks the controller to load the mosaic for the stored level, then marks
    /// itself for destruction.
    /// </summary>
    public class LoadMosaicFxProcessRender : FxProcessRender
    {
        readonly IDialogFxController FxController;
        readonly LoadMosaicFxProcess LoadMosaicFxProcess;
        public LoadMosaicFxProcessRender(IDialogFxController fxController, LoadMosaicFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            LoadMosaicFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            FxController.LoadMosaic(LoadMosaicFxProcess.LevelNumber);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Operations the dialogue and menu effect steps call. Members returning
    /// UtilsLib.IProcessStatus give the caller a status object for the started action; the void
    /// members give nothing to track. The three Load members are the ones the load step renders in
    /// this file use.
    /// </summary>
    public interface IDialogFxController
    {
        /// <summary>
        /// Sound and music access; the play-sound, stop-sound and music-volume renders all go
        /// through it.
        /// </summary>
        IStateMachineSm StateMachineSm { get; }

        UtilsLib.IProcessStatus ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType);

        void StartDialog();

        void EndDialog(bool showMenu);

        UtilsLib.IProcessStatus ShowBaloon(DialogDirectionType dialogDirectionType, string text);

        UtilsLib.IProcessStatus ShowText(string text);

        UtilsLib.IProcessStatus ShowScroll(string text);

        UtilsLib.IProcessStatus ShowPersCenter(DialogPersType dialogPersType);

        UtilsLib.IProcessStatus HidePersCenter();

        UtilsLib.IProcessStatus HideText();
        UtilsLib.IProcessStatus HideBaloon();
        UtilsLib.IProcessStatus HidePers();
        UtilsLib.IProcessStatus HideScroll();

        void ShowBottomText();
        void HideBottomText();

        void LoadEpisode(Index1<EpisodeSet> episodeIndex, LevelMenuOption levelMenuOption);

        void LoadMosaic(LevelNumber levelNumber);

        void LoadMainMenu();
    }

    /// <summary>
    /// Extends the dialogue controller with the level-box container and message panels; renders
    /// derived from LevelMenuFxProcessRender reach these through their LevelMenuFxController
    /// member.
    /// </summary>
    public interface ILevelMenuFxController : IDialogFxController
    {
        LevelBoxContainerGui LevelBoxContainerGui { get; }

        void ShowMessage(LocalizedTextType text, MessagePanelSize size);
    }

    /// <summary>
    /// One crystal swatch image laid out on a grid of cells; it keeps its rest position so shaking
    /// never drifts.
    /// </summary>
    public class PictureColorGui
    {
        readonly IImageGui BaseImageGui;

        readonly IImageGui Color;

        readonly Index2<LevelGrid> CellCoord;

        readonly Vector2 Position;

        /// <summary>
        /// Builds the base image from the given game object, parents it, places it by cell, then
        /// takes its child named "Color" and gives it the crystal sprite for the crystal and
        /// palette slot.
        /// </summary>
        public PictureColorGui(Index1<CrystalSet> cristalIndex, Index1<DataBaseLib.PaletteSlot> paletteSlotIndex, IGameObjectGui parent, Index2<LevelGrid> cellCoord, IStateMachineRrm stateMachineRrm, IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            BaseImageGui = stateMachineGf.CreateImageGui(gameObject);

            CellCoord = cellCoord;

            BaseImageGui.SetParent(parent);

            // Cell with Value1 2 and Value2 3 gives (3, -2) * 10 = (30, -20): Value2 runs along x,
            // a larger Value1 gives a lower y, and each cell spans ten virtual units.
            Position = new Vector2(cellCoord.Value2, -cellCoord.Value1) * 10f;
            BaseImageGui.SetVirtualPosition(Position);

            // The prefab's child must be named exactly "Color" for GetChild to find it.
            Color = stateMachineGf.CreateImageGui(BaseImageGui.GetChild("Color"));
            Color.SetActive(true);
            Color.SetSprite(stateMachineRrm.GetCrystalSprite(cristalIndex, paletteSlotIndex));
        }

        /// <summary>
        /// Instantiates the "Gui/PictureColorGui" object and passes it to the constructor, so
        /// callers do not create the object themselves.
        /// </summary>
        public static PictureColorGui Create(Index1<CrystalSet> cristalIndex, Index1<DataBaseLib.PaletteSlot> paletteSlotIndex, IGameObjectGui parent, Index2<LevelGrid> cellCoord, IStateMachineRrm stateMachineRrm, IStateMachineGf stateMachineGf)
        {
            return new PictureColorGui(cristalIndex, paletteSlotIndex, parent, cellCoord, stateMachineRrm, stateMachineGf, RenderHelper.CreateGameObject("Gui/PictureColorGui"));
        }

        /// <summary>
        /// When over is true the image is offset and tilted around its stored Position; otherwise
        /// it snaps back to Position with zero rotation. Each frame starts again from Position, so
        /// offsets never accumulate.
        /// </summary>
        public void OnUpdate(float time, bool over)
        {
            if (over)
            {
                // Time is divided by 3 to slow the motion; the shift, at most 0.03 per axis, is
                // scaled by 10 to at most 0.3 virtual units, while rotation keeps a scale of 1 and
                // so swings up to 10.
                Vector2 shakeShift = GetShakeShift(CellCoord, time / 3f) * 10;
                float shakeRotation = GetShakeRotation(CellCoord, time / 3f) * 1;

                BaseImageGui.SetVirtualPosition(Position + shakeShift);
                BaseImageGui.SetRotation(shakeRotation);
            }
            else
            {
                BaseImageGui.SetVirtualPosition(Position);
                BaseImageGui.SetRotation(0);
            }
        }

        /// <summary>
        /// Phase offsets come from the cell, so neighbouring cells shake out of step. Row 1, Column
        /// 2 gives coord1 = 10 + 4 = 14 and coord2 = 9 + 6 = 15; x and y then use sine frequencies
        /// 45 and 60, so the motion is not a straight line. Mathf.Sin works in radians.
        /// </summary>
        public static Vector2 GetShakeShift(Index2<LevelGrid> cellCoord, float time)
        {
            int coord1 = cellCoord.Row * 10 + cellCoord.Column * 2;
            int coord2 = cellCoord.Row * 9 + cellCoord.Column * 3;
            return new Vector2(0.03f * Mathf.Sin(time * 45 + coord1), 0.03f * Mathf.Sin(time * 60 + coord2));
        }

        /// <summary>
        /// Uses the same coord1 phase as the x shift but frequency 40 and amplitude 10, so the
        /// result lies between -10 and 10.
        /// </summary>
        public static float GetShakeRotation(Index2<LevelGrid> cellCoord, float time)
        {
            int coord1 = cellCoord.Row * 10 + cellCoord.Column * 2;
            return 10 * Mathf.Sin(time * 40 + coord1);
        }
    }

    /// <summary>
    /// Unlike the other steps here, the caller chooses the group.
    /// </summary>
    public class DialogPlayMusicFxProcess : FxProcess
    {
        public readonly InterfacesLib.MusicType MusicType;
        public DialogPlayMusicFxProcess(InterfacesLib.MusicType musicType, GroupType group) : base(group)
        {
            MusicType = musicType;
        }
    }

    /// <summary>
    /// Holds the clip that the render plays once through StateMachineSm.
    /// </summary>
    public class PlaySoundFxProcess : FxProcess
    {
        public readonly AudioClip Clip;
        public PlaySoundFxProcess(AudioClip clip) : base(GroupType.LevelMenu)
        {
            Clip = clip;
        }
    }

    /// <summary>
    /// One-shot render: starts the clip, passing false as the second argument, and marks itself for
    /// destruction without waiting for the sound to end.
    /// </summary>
    public class PlaySoundFxProcessRender : FxProcessRender
    {

        readonly IDialogFxController FxController;
        readonly PlaySoundFxProcess PlaySoundFxProcess;
        public PlaySoundFxProcessRender(IDialogFxController fxController, PlaySoundFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            PlaySoundFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            FxController.StateMachineSm.PlaySound(PlaySoundFxProcess.Clip, false);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Names a scene object by path and the active flag to give it.
    /// </summary>
    public class SetActiveFxProcess : FxProcess
    {
        public readonly string GameObjectPath;
        public readonly bool Active;
        public SetActiveFxProcess(string gameObjectPath, bool active) : base(GroupType.LevelMenu)
        {
            GameObjectPath = gameObjectPath;
            Active = active;
        }
    }

    public class SetActiveFxProcessRender : FxProcessRender
    {
        readonly IDialogFxController FxController;
        readonly SetActiveFxProcess SetActiveFxProcess;
        public SetActiveFxProcessRender(IDialogFxController fxController, SetActiveFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            SetActiveFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            // The path is resolved when the step starts, not when it is created, so the scene at
            // start time decides which object is found.
            GameObject gameObject = RenderHelper.FindByPath(SetActiveFxProcess.GameObjectPath);
            gameObject.SetActive(SetActiveFxProcess.Active);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Target music volume for the render.
    /// </summary>
    public class SetMusicVolumeFxProcess : FxProcess
    {
        public readonly float Volume;
        public SetMusicVolumeFxProcess(float volume) : base(GroupType.LevelMenu)
        {
            Volume = volume;
        }
    }

    public class SetMusicVolumeFxProcessRender : FxProcessRender
    {

        readonly IDialogFxController FxController;
        readonly SetMusicVolumeFxProcess SetMusicVolumeFxProcess;
        public SetMusicVolumeFxProcessRender(IDialogFxController fxController, SetMusicVolumeFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            SetMusicVolumeFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            // Volumes under 0.01, including zero and negatives, stop the music instead of setting
            // it: 0.005 stops it, while 0.5 sets the volume to 0.5.
            if(SetMusicVolumeFxProcess.Volume < 0.01f)
            {
                FxController.StateMachineSm.StopMusic();
            }
            else
            {
                FxController.StateMachineSm.SetMusicVolume(SetMusicVolumeFxProcess.Volume, false);
            }
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Level and the state its level box should take.
    /// </summary>
    public class SetSublevelStateFxProcess : FxProcess
    {
        public readonly LevelNumber LevelNumber;
        public readonly SublevelStateType StateType;
        /// <summary>
        /// This step belongs to the LevelMenu group, like the dialogue steps.
        /// </summary>
        public SetSublevelStateFxProcess(LevelNumber levelNumber, SublevelStateType stateType) : base(FxProcess.GroupType.LevelMenu)
        {
            LevelNumber = levelNumber;
            StateType = stateType;
        }
    }

    /// <summary>
    /// Sets one level box's state at start, then runs a two-second timer.
    /// </summary>
    public class SetSublevelStateFxProcessRender : LevelMenuFxProcessRender
    {
        public readonly SetSublevelStateFxProcess SetSublevelStateStateFxProcess;
        float Time = 0;
        IFxObject FxObject;
        public SetSublevelStateFxProcessRender(ILevelMenuFxController levelMenuFxController, SetSublevelStateFxProcess stateFxProcess) : base(levelMenuFxController, stateFxProcess)
        {
            SetSublevelStateStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            // The box is chosen by the level's Sublevel alone, used as an index into
            // LevelBoxGuiArray; the second argument to SetStateType is true only for the sublevel
            // equal to SublevelSet.MaxIndex.
            LevelBoxGui levelBoxGui = LevelMenuFxController.LevelBoxContainerGui.LevelBoxGuiArray[SetSublevelStateStateFxProcess.LevelNumber.Sublevel];
            levelBoxGui.SetStateType(SetSublevelStateStateFxProcess.StateType, SetSublevelStateStateFxProcess.LevelNumber.Sublevel == SetInfoHelper.SublevelSet.MaxIndex);
            throw new System.Exception();
        }
        /// <summary>
        /// Finish runs on each update once more than one second has passed, and SetNeedDestroy on
        /// each update after two. With updates of 0.25, Time is exactly 1.0 after four, so Finish
        /// first runs on the fifth (1.25) and SetNeedDestroy on the ninth (2.25).
        /// </summary>
        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;

            if (Time > 1f)
            {
                Finish();
            }
            if (Time > 2f)
            {
                SetNeedDestroy();
            }
        }

        /// <summary>
        /// FxObject is destroyed only if one was assigned.
        /// </summary>
        public override void OnDestroyProcess()
        {
            if (FxObject != null)
            {
                FxObject.Destroy();
            }
        }
    }

    /// <summary>
    /// Level plus the star counts before and after, for this step's render.
    /// </summary>
    public class ShowLentaFxProcess : FxProcess
    {
        public readonly LevelNumber LevelNumber;
        public readonly int StarOldCount;
        public readonly int StarNewCount;
        public ShowLentaFxProcess(LevelNumber levelNumber, int starOldCount, int starNewCount) : base(FxProcess.GroupType.LevelMenu)
        {
            LevelNumber = levelNumber;
            StarOldCount = starOldCount;
            StarNewCount = starNewCount;
        }
    }

    /// <summary>
    /// Timed render holding up to three effect objects; the sparkle fires once partway through the
    /// timer.
    /// </summary>
    public class ShowLentaFxProcessRender : LevelMenuFxProcessRender
    {
        readonly ShowLentaFxProcess ShowLentaStateFxProcess;
        float Time = 0;
        IFxObject FxObject1;
        IFxObject FxObject2;
        IFxObject FxObject3;

        /// <summary>
        /// Cleared after the first sparkle so it runs only once.
        /// </summary>
        bool NeedShowSparcle = true;
        public ShowLentaFxProcessRender(ILevelMenuFxController levelMenuFxController, ShowLentaFxProcess stateFxProcess) : base(levelMenuFxController, stateFxProcess)
        {
            ShowLentaStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            throw new System.Exception();
        }
        void ShowSparcle()
        {
            throw new System.Exception();
        }
        void ShowSparcle(ref IFxObject fxObject, int star, LevelBoxGui levelBox)
        {
            throw new System.Exception();
        }
        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;

            // With updates of 0.25, Time is 0.5 on the second update and the sparkle runs then; it
            // never runs at or before 0.35.
            if (Time > 0.35f && NeedShowSparcle)
            {
                ShowSparcle();
                NeedShowSparcle = false;
            }

            if (Time > 1f)
            {
                Finish();
            }
            if (Time > 2f)
            {
                SetNeedDestroy();
            }
        }

        /// <summary>
        /// Each of the three objects is checked separately, since any of them may be unset.
        /// </summary>
        public override void OnDestroyProcess()
        {
            if (FxObject1 != null)
            {
                FxObject1.Destroy();
            }
            if (FxObject2 != null)
            {
                FxObject2.Destroy();
            }
            if (FxObject3 != null)
            {
                FxObject3.Destroy();
            }
        }
    }

    /// <summary>
    /// Parameterless step that shows the message for finishing the main levels.
    /// </summary>
    public class ShowMainLevelsCompleteFxProcess : FxProcess
    {
        public ShowMainLevelsCompleteFxProcess() : base(FxProcess.GroupType.LevelMenu)
        {
        }
    }

    public class ShowMainLevelsCompleteFxProcessRender : LevelMenuFxProcessRender
    {
        readonly ShowMainLevelsCompleteFxProcess ShowMainLevelsCompleteFxProcess;
        public ShowMainLevelsCompleteFxProcessRender(ILevelMenuFxController levelMenuFxController, ShowMainLevelsCompleteFxProcess stateFxProcess) : base(levelMenuFxController, stateFxProcess)
        {
            ShowMainLevelsCompleteFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            // Full32 is the panel size passed; the step marks itself for destruction right away
            // instead of waiting for the message to close.
            LevelMenuFxController.ShowMessage(LocalizedTextType.MessageMainLevelsComplete, MessagePanelSize.Full32);
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }
        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Clips for the render to stop.
    /// </summary>
    public class StopSoundFxProcess : FxProcess
    {
        public readonly List<AudioClip> AudioClipList;
        public StopSoundFxProcess(List<AudioClip> audioClipList) : base(GroupType.LevelMenu)
        {
            AudioClipList = audioClipList;
        }
    }

    public class StopSoundFxProcessRender : FxProcessRender
    {
        readonly IDialogFxController FxController;
        readonly StopSoundFxProcess StopSoundFxProcess;
        public StopSoundFxProcessRender(IDialogFxController fxController, StopSoundFxProcess fxProcess) : base(fxProcess)
        {
            FxController = fxController;
            StopSoundFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            // An empty list stops nothing and the step still ends; a null list makes foreach throw
            // NullReferenceException before SetNeedDestroy runs.
            foreach (AudioClip audioClip in StopSoundFxProcess.AudioClipList)
            {
                FxController.StateMachineSm.StopSound(audioClip);
            }
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }

    /// <summary>
    /// Parameterless step whose render only runs a timer.
    /// </summary>
    public class UnlockRightArrowFxProcess : FxProcess
    {
        public UnlockRightArrowFxProcess() : base(FxProcess.GroupType.LevelMenu)
        {
        }
    }

    /// <summary>
    /// Timed render with no start action: it only waits, calling Finish after one second and
    /// SetNeedDestroy after two.
    /// </summary>
    public class UnlockRightArrowFxProcessRender : LevelMenuFxProcessRender
    {
        public readonly UnlockRightArrowFxProcess UnlockRightArrowStateFxProcess;
        float Time = 0;
        IFxObject FxObject;
        public UnlockRightArrowFxProcessRender(ILevelMenuFxController levelMenuFxController, UnlockRightArrowFxProcess stateFxProcess) : base(levelMenuFxController, stateFxProcess)
        {
            UnlockRightArrowStateFxProcess = stateFxProcess;
        }

        /// <summary>
        /// Nothing to start; all behaviour is in the timer.
        /// </summary>
        public override void OnStartProcess()
        {
        }
        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;

            if (Time > 1f)
            {
                Finish();
            }
            if (Time > 2f)
            {
                SetNeedDestroy();
            }
        }

        /// <summary>
        /// Destroys FxObject only if one was assigned.
        /// </summary>
        public override void OnDestroyProcess()
        {
            if (FxObject != null)
            {
                FxObject.Destroy();
            }
        }
    }
}
