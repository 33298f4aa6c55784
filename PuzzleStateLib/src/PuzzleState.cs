/*
 * Builds the game state for one puzzle level and routes its lifecycle to a single controller. The
 * constructor reads the episode's start settings from the database and looks up every puzzle panel
 * in the scene by name. It then picks the controller whose settings type matches and passes it
 * those panels. Only after the controller exists does it register it as the listener of five
 * panels, so the order of steps in the constructor matters. OnEnter, OnExit, OnUpdate and
 * OnCheatGui then forward straight to that controller, while the black fade panel and the music
 * type stay with the state.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using PuzzleStateLib;
using StateMachineDataLib;
using UtilsLib;

namespace PuzzleStateLib
{
    /// <summary>
    /// Game state for a puzzle level. It chooses one controller from the episode's puzzle data and
    /// forwards the state's lifecycle calls to it.
    /// </summary>
    public class PuzzleState : State
    {
        /// <summary>
        /// The panels are found once in the constructor and kept for the state's lifetime, and the
        /// same instances are shared with the controller.
        /// </summary>
        private readonly PuzzlePanelGui PuzzlePanelGui;
        private readonly PuzzleTopRightPanelGui PuzzleTopRightPanelGui;
        private readonly PuzzleTopLeftPanelGui PuzzleTopLeftPanelGui;
        /// <summary>
        /// The help and win panels deactivate themselves in their constructors, so they are hidden
        /// as soon as the state is built.
        /// </summary>
        private readonly PuzzleHelpPanelGui PuzzleHelpPanelGui;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly PuzzleWinPanelGui PuzzleWinPanelGui;
        /// <summary>
        /// The plain fade panel, unlike the black one, is passed to every controller.
        /// </summary>
        private readonly FadePanelGui FadePanelGui;
        private readonly BlackFadePanelGui BlackFadePanelGui;
        /// <summary>
        /// Fixed for the state's lifetime. Because it is handed to each panel's SetListener, its
        /// interface type has to convert to every one of those panels' IListener interfaces.
        /// </summary>
        private readonly IPuzzleController PuzzleController;
        /// <summary>
        /// Set once from the episode part of the level number. A puzzle kind that the table lookup
        /// does not know throws before any panel is looked up.
        /// </summary>
        private readonly StartSettings StartSettings;
        private readonly LevelNumber LevelNumber;

        /// <summary>
        /// The panel Find methods take the state machine in two roles, so the same stateMachine
        /// object is given for both the factory parameter and the localization parameter.
        /// </summary>
        public PuzzleState
        (
            LevelNumber levelNumber,
            StateMachineData stateMachineData,
            IStateMachine stateMachine
        )
            : base(stateMachineData, stateMachine)
        {
            // The settings are read from the database once per state construction. Their concrete
            // type decides which controller is built below.
            StartSettings = StateMachineData.DataBase.GetPuzzleStartSetting(levelNumber.Episode);
            // Every panel is looked up in the scene before any controller exists, because each
            // controller receives them in its constructor.
            PuzzlePanelGui = PuzzlePanelGui.Find(stateMachine, stateMachine);
            // Each Find looks up a scene object by a fixed name, such as "PuzzleTopRightPanelGui",
            // and wraps it, so that object must be present when the state is built.
            PuzzleTopRightPanelGui = PuzzleTopRightPanelGui.Find(stateMachine, stateMachine);
            PuzzleTopLeftPanelGui = PuzzleTopLeftPanelGui.Find(stateMachine, stateMachine);
            PuzzleHelpPanelGui = PuzzleHelpPanelGui.Find(stateMachine, stateMachine);
            PuzzleCompletedPanelGui = PuzzleCompletedPanelGui.Find(stateMachine, stateMachine);
            PuzzleWinPanelGui = PuzzleWinPanelGui.Find(stateMachine, stateMachine);
            // The two fade panels' Find methods take the state machine only once.
            FadePanelGui = FadePanelGui.Find(stateMachine);
            BlackFadePanelGui = BlackFadePanelGui.Find(stateMachine);
            

            // Each settings type maps to exactly one controller. All controllers receive the same
            // panels and the state machine three times, in its data and interface roles.
            if (StartSettings is Puzzle1StartSettings)
            {
                // Puzzle1Swap tables land here, and their settings carry the fixed first value 100
                // beside the table's row and column counts.
                PuzzleController = new Puzzle1Controller
                (
                    levelNumber,
                    StartSettings as Puzzle1StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle2StartSettings)
            {
                // Puzzle2Memory tables land here, with the image and match counts taken from the
                // table.
                PuzzleController = new Puzzle2Controller
                (
                    levelNumber,
                    StartSettings as Puzzle2StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle3StartSettings)
            {
                // Puzzle3Rotate tables land here, and their settings hold only the row and column
                // counts and the episode.
                PuzzleController = new Puzzle3Controller
                (
                    levelNumber,
                    StartSettings as Puzzle3StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle4StartSettings)
            {
                // Puzzle4Fiftteen tables land here, with the hole count from the table and the
                // fixed value 100.
                PuzzleController = new Puzzle4Controller
                (
                    levelNumber,
                    StartSettings as Puzzle4StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle5StartSettings)
            {
                // Puzzle5Shift tables land here, with the fixed first value 5.
                PuzzleController = new Puzzle5Controller
                (
                    levelNumber,
                    StartSettings as Puzzle5StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle6StartSettings)
            {
                PuzzleController = new Puzzle6Controller
                (
                    levelNumber,
                    StartSettings as Puzzle6StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle7StartSettings)
            {
                PuzzleController = new Puzzle7Controller
                (
                    levelNumber,
                    StartSettings as Puzzle7StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle8StartSettings)
            {
                // Puzzle8, Puzzle9 and Puzzle10 settings all carry the same fixed first value 100
                // as Puzzle1.
                PuzzleController = new Puzzle8Controller
                (
                    levelNumber,
                    StartSettings as Puzzle8StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle9StartSettings)
            {
                PuzzleController = new Puzzle9Controller
                (
                    levelNumber,
                    StartSettings as Puzzle9StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle10StartSettings)
            {
                PuzzleController = new Puzzle10Controller
                (
                    levelNumber,
                    StartSettings as Puzzle10StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else if (StartSettings is Puzzle11StartSettings)
            {
                // Puzzle11SwapNearUpsideDown tables land here, with the table's Puzzle11Full value
                // as the first argument.
                PuzzleController = new Puzzle11Controller
                (
                    levelNumber,
                    StartSettings as Puzzle11StartSettings,
                    PuzzlePanelGui,
                    PuzzleTopRightPanelGui,
                    PuzzleTopLeftPanelGui,
                    PuzzleHelpPanelGui,
                    PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui,
                    FadePanelGui,
                    stateMachineData,
                    stateMachine,
                    stateMachine
                );
            }
            else
            {
                // Reached only if a settings type is added without a matching controller branch
                // here.
                throw new ImpossibleHappenException();
            }
            // The listeners are attached after the controller exists. Every panel button then
            // calls into that single controller.
            PuzzleTopRightPanelGui.SetListener(PuzzleController);
            // The top-left panel's info button reports to the controller through
            // OnInfoButtonClick.
            PuzzleTopLeftPanelGui.SetListener(PuzzleController);
            // The help panel's OK button reports through OnPuzzleHelpOkButtonClick, and the win
            // panel's OK button below reports through OnPuzzleWinOkButtonClick.
            PuzzleHelpPanelGui.SetListener(PuzzleController);
            PuzzleCompletedPanelGui.SetListener(PuzzleController);
            // PuzzlePanelGui is the one panel given to the controller that receives no listener
            // here.
            PuzzleWinPanelGui.SetListener(PuzzleController);
        }

        /// <summary>
        /// Entering the state is delegated entirely to the controller.
        /// </summary>
        public override void OnEnter()
        {
            PuzzleController.OnEnter();
        }

        /// <summary>
        /// Leaving the state is forwarded as is, and the state itself hides or resets no panel on
        /// exit.
        /// </summary>
        public override void OnExit()
        {
            PuzzleController.OnExit();
        }

        public override void OnUpdate(float elapse)
        {
            // The state updates no panel itself, so the elapsed time reaches the panels only
            // through what the controller does with it.
            PuzzleController.OnUpdate(elapse);
        }

        /// <summary>
        /// Returns the state's own black panel, which the controllers are not given.
        /// </summary>
        public override InterfacesLib.IBlackFadePanelGui GetBlackFadePanelGui()
        {
            return BlackFadePanelGui;
        }

        /// <summary>
        /// Cheat handling is left to the active controller.
        /// </summary>
        public override bool OnCheatGui()
        {
            return PuzzleController.OnCheatGui();
        }

        /// <summary>
        /// Every puzzle kind plays the same music, because the result does not depend on the
        /// controller.
        /// </summary>
        public override InterfacesLib.MusicType GetMusicType()
        {
            return InterfacesLib.MusicType.Puzzle;
        }
    }
}
