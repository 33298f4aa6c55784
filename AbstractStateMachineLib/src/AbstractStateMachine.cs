/*
 * Runs a game's top-level state machine, which keeps one active state and switches states through
 * a fade to black and a scene load. Subclasses supply the first request, build a state from each
 * request, name the scenes for a request, and receive hooks for logging, per-frame data updates
 * and exceptions. Init must run once before OnUpdate, because UpdatePhase throws while the phase
 * is still NotInited. SetStateRequest exits the current state, waits for its fade panel to report
 * shown, loads the scene plus an optional additive one, waits until the active scene name matches,
 * and then builds and enters the next state.
 */
using System;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UtilsLib;

namespace AbstractStateMachineLib
{
    /// <summary>
    /// The machine passes itself to CreateState as the ISetStateRequest, so states can request
    /// switches through it; TStateRequest is a class so that a consumed request can be cleared to
    /// null.
    /// </summary>
    public abstract class AbstractStateMachine<TStateMachineData, TState, TStateRequest> : ISetStateRequest<TStateRequest>
        where TStateMachineData : new()
        where TState : IAbstractState
        where TStateRequest : class
    {
        [NonSerialized] public string ErrorLog;

        /// <summary>
        /// Created once in the constructor and passed to every new state and to each per-frame
        /// subclass hook.
        /// </summary>
        [NonSerialized] public TStateMachineData StateMachineData;

        /// <summary>
        /// Both names are resolved from the request in SetStateRequest; a null SceneToMerge means
        /// only the single scene is loaded.
        /// </summary>
        private string SceneToLoad;
        private string SceneToMerge;

        /// <summary>
        /// UpdatePhase switches on this field directly, and the Phase property reads and writes the
        /// same value.
        /// </summary>
        public StateMachinePhase PhaseProp;

        protected TState State;
        /// <summary>
        /// Set by Init or SetStateRequest and consumed by ConstructAndEnterState.
        /// </summary>
        private TStateRequest NextStateRequest;

        private bool ExecuteUpdate = true;

        /// <summary>
        /// If creating the data throws, the exception goes to WriteException and is then rethrown.
        /// </summary>
        public AbstractStateMachine()
        {
            try
            {
                StateMachineData = new TStateMachineData();
            }
            catch (Exception e)
            {
                WriteException(e);
                throw e;
            }
        }

        public StateMachinePhase Phase
        {
            get => PhaseProp;
            set => PhaseProp = value;
        }

        public bool Inited => Phase != StateMachinePhase.NotInited;

        /// <summary>
        /// Queues only the first request; the first state is built on the next OnUpdate, and no
        /// scene is loaded for it. A second call throws.
        /// </summary>
        public void Init()
        {
            if (Phase != StateMachinePhase.NotInited)
                throw new Exception("StateMachine already inited");
            Phase = StateMachinePhase.NeedConstructAndEnterState;
            NextStateRequest = GetInitStateRequest();
        }

        /// <summary>
        /// A state must already exist, because State is used without a null check. Once the phase
        /// is WaitingForBlackFade, the old state no longer gets OnUpdate; only its fade panel keeps
        /// updating.
        /// </summary>
        public void SetStateRequest(TStateRequest stateRequest)
        {
            Log(LogMessageType.Channel, "SetState with sceneToLoad");
            NextStateRequest = stateRequest;

            SceneToLoad = GetSceneToLoad(stateRequest);
            SceneToMerge = GetSceneToMerge(stateRequest);

            Phase = StateMachinePhase.WaitingForBlackFade;
            var blackFadePanel = State.GetBlackFadePanelGui();
            blackFadePanel?.Show();
            State.OnExit();
        }

        /// <summary>
        /// Each frame runs the frame-start hook, the data update, UpdateVirt, one phase step, and
        /// then the frame-end hook; any exception goes to WriteException and is rethrown.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            try
            {
                OnFrameStart(StateMachineData);
                OnUpdate(StateMachineData, elapse);
                UpdateVirt(elapse);
                UpdatePhase(elapse);
                OnFrameEnd(StateMachineData);
                if (State != null)
                    LogFrame(LogMessageType.Channel, "Unlocked nextStateConstructor", State.Name);
            }
            catch (Exception e)
            {
                WriteException(e);
                throw e;
            }
        }

        /// <summary>
        /// A handler returns true when it has moved to a phase that should run in the same frame.
        /// Trace: the fade panel reports shown, so the phase becomes NeedLoadScene and the loop
        /// continues; LoadScene runs and returns false, so the frame ends; a later frame finds the
        /// scene active and continues straight into ConstructAndEnterState, which returns false.
        /// </summary>
        private void UpdatePhase(float elapse)
        {
            bool exitFromLoop = false;
            do
            {
                switch (PhaseProp)
                {
                    case StateMachinePhase.NeedConstructAndEnterState:
                        exitFromLoop = ConstructAndEnterState();
                        break;
                    case StateMachinePhase.ProcessState:
                        exitFromLoop = ProcessState(elapse);
                        break;
                    case StateMachinePhase.WaitingForBlackFade:
                        exitFromLoop = WaitingForBlackFade(elapse);
                        break;
                    case StateMachinePhase.NeedLoadScene:
                        exitFromLoop = LoadScene();
                        break;
                    case StateMachinePhase.WaitingForLoadScene:
                        exitFromLoop = WaitingForLoadScene();
                        break;
                    default:
                        throw new ImpossibleHappenException();
                }
            } while (exitFromLoop);
        }

        protected abstract TStateRequest GetInitStateRequest();

        private bool ConstructAndEnterState()
        {
            Log(LogMessageType.Channel, "Construct nextStateConstructor");
            var nextStateRequest = NextStateRequest;
            NextStateRequest = null;
            // The request was cleared first, so it is not reused, and a request made while the
            // state is being built is kept.
            var state = CreateState(nextStateRequest, StateMachineData, this);
            State = state;
            LogFrame(LogMessageType.Channel, "Enter nextStateConstructor", State.Name);
            // The phase is set before OnEnter, so a SetStateRequest from OnEnter or from the zero
            // update below replaces ProcessState with WaitingForBlackFade.
            Phase = StateMachinePhase.ProcessState;
            State.RefreshLocalization();
            State.OnEnter();
            OnEnterVirt();
            // A zero-elapse update runs in the frame the state is entered, so the state and its
            // fade panel are updated before the next frame's normal update.
            State.OnUpdate(0f);
            var blackFadePanel = State.GetBlackFadePanelGui();
            blackFadePanel?.OnUpdate(0f);
            return false;
        }

        private static AnimationTriggerType GetButtonAnimation(bool oldVisible, bool newVisible)
        {
            if (newVisible)
            {
                if (oldVisible)
                    return AnimationTriggerType.Highlighted;
                else
                    return AnimationTriggerType.Normal;
            }
            else
            {
                return AnimationTriggerType.Disabled;
            }
        }

        private bool ProcessState(float elapse)
        {
            if (State == null)
                throw new Exception("State == null");
            if (ExecuteUpdate)
            {
                State.OnUpdate(elapse);
                var blackFadePanel = State.GetBlackFadePanelGui();
                blackFadePanel?.OnUpdate(elapse);
            }

            return false;
        }

        /// <summary>
        /// The scene name is matched as a suffix, so a path works: "Scenes/Menu.unity" matches an
        /// active scene named "Menu" through the ".unity" form. Until it matches, this returns
        /// false and the check repeats next frame.
        /// </summary>
        private bool WaitingForLoadScene()
        {
            if (SceneToLoad.EndsWith(SceneManager.GetActiveScene().name) ||
                SceneToLoad.EndsWith(SceneManager.GetActiveScene().name +
                                     ".unity"))
            {
                Phase = StateMachinePhase.NeedConstructAndEnterState;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A state without a fade panel goes straight on to loading.
        /// </summary>
        private bool WaitingForBlackFade(float elapse)
        {
            var blackFadePanel = State.GetBlackFadePanelGui();
            blackFadePanel?.OnUpdate(elapse);
            if ((blackFadePanel == null) || (blackFadePanel.Showed()))
            {
                Phase = StateMachinePhase.NeedLoadScene;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Single mode replaces the loaded scenes, and then the merge scene is added on top.
        /// Returning false leaves the active-scene check for the next frame.
        /// </summary>
        private bool LoadScene()
        {
            SceneManager.LoadScene(SceneToLoad, LoadSceneMode.Single);
            if (SceneToMerge != null)
            {
                SceneManager.LoadScene(SceneToMerge, LoadSceneMode.Additive);
            }

            Phase = StateMachinePhase.WaitingForLoadScene;

            return false;
        }

        /// <summary>
        /// GUI is drawn only in ProcessState, so nothing is drawn while a transition is running.
        /// </summary>
        public void OnGui()
        {
            if (Phase == StateMachinePhase.ProcessState)
            {
                State.OnGui();
                OnGuiVirt();
            }
        }

        public void OnDestroy()
        {
        }

        public void OnApplicationQuit()
        {
            if (State != null)
            {
                State.OnApplicationQuit();
            }

            OnApplicationQuit(StateMachineData);
        }

        public void ExitGame()
        {
            Application.Quit();
        }

        protected abstract void Log(LogMessageType logMessageType, string text);
        protected abstract void LogFrame(LogMessageType logMessageType, string text, string text2);

        /// <summary>
        /// Requires an existing state, which refreshes its texts right after the data switches
        /// language.
        /// </summary>
        public void SwitchLanguage(string languageId)
        {
            SwitchLanguage(StateMachineData, languageId);
            State.RefreshLocalization();
        }

        protected abstract void OnGuiVirt();

        protected abstract void OnEnterVirt();

        protected abstract TState CreateState(TStateRequest stateRequest, TStateMachineData stateMachineData,
            ISetStateRequest<TStateRequest> stateSwitcher);

        protected abstract string GetSceneToLoad(TStateRequest stateRequest);

        protected abstract string GetSceneToMerge(TStateRequest stateRequest);

        protected abstract void UpdateVirt(float elapse);

        protected abstract void OnFrameStart(TStateMachineData stateMachineData);
        protected abstract void OnFrameEnd(TStateMachineData stateMachineData);
        protected abstract void OnUpdate(TStateMachineData stateMachineData, float elapse);
        protected abstract void OnApplicationQuit(TStateMachineData stateMachineData);
        protected abstract void SwitchLanguage(TStateMachineData stateMachineData, string languageId);

        protected abstract void WriteException(Exception e);

        protected delegate TState StateConstructor();

        /// <summary>
        /// NotInited is 0, the default of PhaseProp, so a new machine starts uninitialised.
        /// </summary>
        public enum StateMachinePhase
        {
            NotInited = 0,
            NeedConstructAndEnterState = 1,
            ProcessState = 2,
            WaitingForBlackFade = 3,
            NeedLoadScene = 4,
            WaitingForLoadScene = 5,
        }
    }
}
