/*
 * Turns effect processes into renders that act through this controller, and is also the target
 * those renders call back into. Dialog renders hide the level boxes at start, drive the dialog
 * canvas step by step, and can show the boxes again at the end. Load renders switch the game state
 * through the switcher. Sounds and localized text go through one shared state machine instance.
 * Processes cannot be executed here directly; they only run through the renders built by
 * GetFxProcessRender.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UtilsLib;

namespace LevelMenuStateLib
{
    /// <summary>
    /// Effect controller for the level menu. It maps each effect process to its render and lets the
    /// dialog renders drive the dialog canvas, the level boxes and state switches.
    /// </summary>
    public class LevelMenuFxController: FxController, ILevelMenuFxController, IDialogFxController
    {
        #region propertyInterface
        /// <summary>
        /// StartDialog and EndDialog read this property each time they are called. If it is
        /// reassigned after construction, later hide and show calls act on the new container, not
        /// the one the constructor received.
        /// </summary>
        public LevelBoxContainerGui LevelBoxContainerGui
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor sets this and it stays publicly settable. None of the methods below read
        /// it.
        /// </summary>
        public LevelMenuSceneHierarchy LevelMenuSceneHierarchy
        {
            get;
            set;
        }

        /// <summary>
        /// Dialog effects reach the sound and localization state machine through this explicit
        /// member.
        /// </summary>
        IStateMachineSm IDialogFxController.StateMachineSm
        {
            // This returns the same instance that ShowMessage uses for text lookups and ShowBaloon
            // uses for sound. The constructor's stpSmLoc argument therefore serves all three
            // roles.
            get { return StateMachineStpSmLocProp; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Each dialog method below passes its call to this canvas. The ones that return
        /// IProcessStatus hand back the canvas's status unchanged, so a render's progress follows
        /// the canvas's own progress.
        /// </summary>
        private DialogSceneCanvas DialogSceneCanvas;

        /// <summary>
        /// This one reference handles localized text lookups, sound playback and the explicit
        /// IStateMachineSm member.
        /// </summary>
        private readonly IStateMachineStpSmLoc StateMachineStpSmLocProp;
        private readonly IStateMachineSdp StateMachineSdp;
        private readonly IStateMachineDb StateMachineDb;
        private readonly IStateMachineSwitcher StateMachineSwitcher;
        #endregion

        #region CreateDelete
        /// <summary>
        /// The constructor only stores references and checks none of them for null. A null argument
        /// shows up only when a method that uses it is called.
        /// </summary>
        public LevelMenuFxController(IStateMachineDb stateMachineDb, 
            IStateMachineStpSmLoc stateMachineStpSmLoc, 
            IStateMachineSdp stateMachineSdp, 
            IStateMachineSwitcher stateMachineSwitcher, 
            LevelBoxContainerGui levelBoxContainerGui,
            DialogSceneCanvas dialogueController,
            LevelMenuSceneHierarchy levelMenuSceneHierarchy)
        {
            StateMachineDb = stateMachineDb;
            StateMachineStpSmLocProp = stateMachineStpSmLoc;
            StateMachineSdp = stateMachineSdp;
            StateMachineSwitcher = stateMachineSwitcher;
            LevelBoxContainerGui = levelBoxContainerGui;
            LevelMenuSceneHierarchy = levelMenuSceneHierarchy;
            DialogSceneCanvas = dialogueController;
             
        }
        #endregion

        #region Interface
        /// <summary>
        /// Every process type needs its own branch; any type without one throws, and the exception
        /// message is the type name. Each check is an exact cast, so a derived type goes to the
        /// first base type that matches in this order.
        /// </summary>
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is ShowMainLevelsCompleteFxProcess)
            {
                return new ShowMainLevelsCompleteFxProcessRender(this, (ShowMainLevelsCompleteFxProcess)fxProcess);
            }
            if (fxProcess is ShowLentaFxProcess)
            {
                return new ShowLentaFxProcessRender(this, (ShowLentaFxProcess)fxProcess);
            }
            if (fxProcess is SetSublevelStateFxProcess)
            {
                return new SetSublevelStateFxProcessRender(this, (SetSublevelStateFxProcess)fxProcess);
            }
            if (fxProcess is UnlockRightArrowFxProcess)
            {
                return new UnlockRightArrowFxProcessRender(this, (UnlockRightArrowFxProcess)fxProcess);
            }
            if (fxProcess is DialogStartFxProcess)
            {
                return new DialogStartFxProcessRender(this, (DialogStartFxProcess)fxProcess);
            }
            if (fxProcess is DialogShowPersFxProcess)
            {
                return new DialogShowPersFxProcessRender(this, (DialogShowPersFxProcess)fxProcess);
            }
            if (fxProcess is DialogShowCloudFxProcess)
            {
                return new DialogShowCloudFxProcessRender(this, (DialogShowCloudFxProcess)fxProcess);
            }
            if (fxProcess is DialogShowTextFxProcess)
            {
                return new DialogShowTextFxProcessRender(this, (DialogShowTextFxProcess)fxProcess);
            }
            if (fxProcess is DialogHideTextFxProcess)
            {
                return new DialogHideTextFxProcessRender(this, (DialogHideTextFxProcess)fxProcess);
            }
            if (fxProcess is DialogHidePersAndBaloonFxProcess)
            {
                return new DialogHidePersAndBaloonFxProcessRender(this, (DialogHidePersAndBaloonFxProcess)fxProcess);
            }
            if (fxProcess is DialogHideScrollFxProcess)
            {
                return new DialogHideScrollFxProcessRender(this, (DialogHideScrollFxProcess)fxProcess);
            }
            if (fxProcess is DialogHidePersCenterAndBaloonFxProcess)
            {
                return new DialogHidePersCenterAndBaloonFxProcessRender(this, (DialogHidePersCenterAndBaloonFxProcess)fxProcess);
            }
            if (fxProcess is DialogShowScrollFxProcess)
            {
                return new DialogShowScrollFxProcessRender(this, (DialogShowScrollFxProcess)fxProcess);
            }
            if (fxProcess is DialogShowPersCenterFxProcess)
            {
                return new DialogShowPersCenterFxProcessRender(this, (DialogShowPersCenterFxProcess)fxProcess);
            }
            if (fxProcess is DialogEndFxProcess)
            {
                return new DialogEndFxProcessRender(this, (DialogEndFxProcess)fxProcess);
            }
            if (fxProcess is LoadEpisodeFxProcess)
            {
                return new LoadEpisodeFxProcessRender(this, (LoadEpisodeFxProcess)fxProcess);
            }
            if (fxProcess is LoadMosaicFxProcess)
            {
                return new LoadMosaicFxProcessRender(this, (LoadMosaicFxProcess)fxProcess);
            }
            if (fxProcess is LoadMainMenuFxProcess)
            {
                return new LoadMainMenuFxProcessRender(this, (LoadMainMenuFxProcess)fxProcess);
            }
            if (fxProcess is TimeoutFxProcess)
            {
                // This is the only render built without the controller.
                return new TimeoutFxProcessRender((TimeoutFxProcess)fxProcess);
            }
            if (fxProcess is DialogPlayMusicFxProcess)
            {
                return new DialogPlayMusicFxProcessRender(this, (DialogPlayMusicFxProcess)fxProcess);
            }
            if (fxProcess is DialogPlayMusicClipFxProcess)
            {
                return new DialogPlayMusicClipFxProcessRender(this, (DialogPlayMusicClipFxProcess)fxProcess);
            }
            if (fxProcess is SetActiveFxProcess)
            {
                return new SetActiveFxProcessRender(this, (SetActiveFxProcess)fxProcess);
            }
            if (fxProcess is StartAnimationFxProcess)
            {
                return new StartAnimationFxProcessRender(this, (StartAnimationFxProcess)fxProcess);
            }
            if (fxProcess is PlaySoundFxProcess)
            {
                return new PlaySoundFxProcessRender(this, (PlaySoundFxProcess)fxProcess);
            }
            if (fxProcess is SetMusicVolumeFxProcess)
            {
                return new SetMusicVolumeFxProcessRender(this, (SetMusicVolumeFxProcess)fxProcess);
            }
            if (fxProcess is StopSoundFxProcess)
            {
                return new StopSoundFxProcessRender(this, (StopSoundFxProcess)fxProcess);
            }
            throw new System.Exception(fxProcess.GetType().Name);
        }

        /// <summary>
        /// Processes here are only ever run through renders; running them directly is not
        /// supported.
        /// </summary>
        public override void Execute(FxProcess fxProcess)
        {
            throw new System.NotSupportedException();
        }


        /// <summary>
        /// The text type is resolved to a localized string first, then passed with the size to the
        /// message panel.
        /// </summary>
        public void ShowMessage(LocalizedTextType text, MessagePanelSize size)
        {
            StateMachineSdp.ShowMessagePanel(StateMachineStpSmLocProp.GetLocalizedText(text), size);
        }

        /// <summary>
        /// The level boxes are hidden while a dialog runs; EndDialog shows them again only when
        /// showMenu is true.
        /// </summary>
        public void StartDialog()
        {
            LevelBoxContainerGui.SetVisible(false);
        }

        /// <summary>
        /// The balloon sound is triggered when the call is made, before the canvas status returned
        /// below has finished. Each call plays the sound once.
        /// </summary>
        public IProcessStatus ShowBaloon(DialogDirectionType dialogDirectionType, string text)
        {
            StateMachineStpSmLocProp.PlaySound(SoundType.DialogBaloonShow);
            
            return DialogSceneCanvas.ShowBaloon(dialogDirectionType, text);
        }

        /// <summary>
        /// This returns the canvas status as is. Hiding text is a separate HideText call, not part
        /// of ShowText.
        /// </summary>
        public IProcessStatus ShowText(string text)
        {
            return DialogSceneCanvas.ShowText(text);
        }

        public IProcessStatus HideText()
        {
            return DialogSceneCanvas.HideText();
        }

        public IProcessStatus ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType)
        {
            return DialogSceneCanvas.ShowPers(dialogPersType, dialogDirectionType);
        }

        public IProcessStatus ShowScroll(string text)
        {
            return DialogSceneCanvas.ShowScroll(text);
        }

        public IProcessStatus HideScroll()
        {
            return DialogSceneCanvas.HideScroll();
        }

        /// <summary>
        /// Hide and show calls are not counted. A single EndDialog(true) makes the boxes visible
        /// after any number of StartDialog calls. EndDialog(false) leaves them hidden.
        /// </summary>
        public void EndDialog(bool showMenu)
        {
            if (showMenu)
            {
                LevelBoxContainerGui.SetVisible(true);
            }
        }

        /// <summary>
        /// Unlike most canvas calls here, the bottom text methods return no status, so a render has
        /// nothing from them to wait on.
        /// </summary>
        public void ShowBottomText()
        {
            DialogSceneCanvas.ShowBottomText();
        }

        public void HideBottomText()
        {
            DialogSceneCanvas.HideBottomText();
        }

        /// <summary>
        /// The option is passed through unchanged. For example, PlayDialogEnd makes the new level
        /// menu controller's Sync start that episode's end dialog.
        /// </summary>
        public void LoadEpisode(Index1<EpisodeSet> episodeIndex, LevelMenuOption levelMenuOption)
        {
            StateMachineSwitcher.SetLevelMenuState(episodeIndex, levelMenuOption);
        }

        /// <summary>
        /// The centre character takes no direction, unlike ShowPers. It has its own hide call,
        /// HidePersCenter.
        /// </summary>
        public IProcessStatus ShowPersCenter(DialogPersType dialogPersType)
        {
            return DialogSceneCanvas.ShowPersCenter(dialogPersType);
        }

        public IProcessStatus HidePersCenter()
        {
            return DialogSceneCanvas.HidePersCenter();
        }

        public IProcessStatus HideBaloon()
        {
            return DialogSceneCanvas.HideBaloon();
        }

        public IProcessStatus HidePers()
        {
            return DialogSceneCanvas.HidePers();
        }

        /// <summary>
        /// This follows the same path as a level box click on a sublevel other than the last: it
        /// looks up the level pair and switches to the mosaic state with both flags false.
        /// </summary>
        public void LoadMosaic(LevelNumber levelNumber)
        {
            LevelPair levelDataPair = StateMachineDb.GetLevelDataPair(levelNumber);
            StateMachineSwitcher.SetMosaicState(levelDataPair, false, false);
        }

        /// <summary>
        /// The switch to the main menu happens during the call. Nothing here waits on a status
        /// first.
        /// </summary>
        public void LoadMainMenu()
        {
            StateMachineSwitcher.SetMainMenuState();
        }
        #endregion
    }
}
