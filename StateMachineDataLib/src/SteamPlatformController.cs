/*
 * Runs stats requests against Steam one at a time. The constructor registers the stats callbacks,
 * lets Steam relaunch the game if required, and creates a persistent WinSteamMono object that
 * starts the API and pumps callbacks every frame. Each Execute step issues a Steam call and moves
 * State to a wait value. The matching callback then returns State to Idle, which lets the base
 * queue release the next request.
 */
using System;
using DataBaseLib;
using Steamworks;
using UnityEngine;

namespace StateMachineDataLib {
    public class SteamPlatformController : PlatformController {
        private readonly ApplicationConfig ApplicationConfig;
        private readonly WinSteamMono WinSteamMono;
        private readonly CSteamID PlayerId;

        /// <summary>
        /// Kept in fields so the callback registrations stay referenced for as long as the
        /// controller exists.
        /// </summary>
        private Callback<UserStatsReceived_t> UserStatsReceivedCallback;
        private Callback<UserStatsStored_t> UserStatsStoredCallback;

        public SteamPlatformController(ApplicationConfig applicationConfig) {
            ApplicationConfig = applicationConfig;
            UserStatsReceivedCallback = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            UserStatsStoredCallback = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            State = SteamStateType.Idle;

            try {
                // When Steam reports that the game must be restarted through the client, this
                // process quits and skips the rest of setup.
                if (SteamAPI.RestartAppIfNecessary(new AppId_t(ApplicationConfig.SteamAppId))) {
                    Application.Quit();
                    return;
                }
            } catch (DllNotFoundException e) // We catch this exception here, as it will be the first occurence of it.
            {
                Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the" +
                               " correct location. Refer to the README for more details.\n" + e + this);
                Application.Quit();
                return;
            }
            var go = new GameObject("WinSteamMono");
            go.AddComponent<WinSteamMono>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            WinSteamMono = go.GetComponent<WinSteamMono>();
            WinSteamMono.Init();
            // If initialisation fails, State stays Idle and PlayerId keeps its default, but the
            // constructor still returns normally.
            if (!WinSteamMono.Initialized) {
                Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the" +
                               " comment above this line for more information." + this);
                return;
            }
            PlayerId = SteamUser.GetSteamID();
        }

        public SteamStateType State { get; private set; }

        /// <summary>
        /// Throws when a request or callback arrives in an unexpected state, for example a
        /// stats-stored callback while Idle.
        /// </summary>
        private void CheckState(SteamStateType stateType) {
            if (State != stateType) {
                throw new Exception("state != " + stateType);
            }
        }

        private void ExecuteRequestCurrentStats() {
            CheckState(SteamStateType.Idle);
            SteamUserStats.RequestCurrentStats();
            State = SteamStateType.WaitRequestCurrentStats;
        }

        private void OnUserStatsReceived(UserStatsReceived_t result) {
            CheckState(SteamStateType.WaitRequestCurrentStats);
            State = SteamStateType.Idle;
        }

        /// <summary>
        /// If Steam refuses the store call, the exception is thrown while State is still Idle.
        /// </summary>
        private void ExecuteStoreStats() {
            CheckState(SteamStateType.Idle);
            bool result = SteamUserStats.StoreStats();
            if (!result) {
                throw new Exception("result == false");
            }
            State = SteamStateType.WaitStoreStats;
        }

        private void OnUserStatsStored(UserStatsStored_t result) {
            CheckState(SteamStateType.WaitStoreStats);
            State = SteamStateType.Idle;
        }

        /// <summary>
        /// Sets State to WaitStoreStats, so the next stats-stored callback returns the controller
        /// to Idle.
        /// </summary>
        private void ExecuteResetAllStats() {
            CheckState(SteamStateType.Idle);
            SteamUserStats.ResetAllStats(true);
            State = SteamStateType.WaitStoreStats;
        }

        /// <summary>
        /// Maps the Steam game language name to a short id, so "brazilian" gives "ptBr"; names
        /// without a case give null.
        /// </summary>
        public override string GetDefaultLanguageId() {
            string language = SteamApps.GetCurrentGameLanguage();
            switch (language) {
                case "english":
                    return "en";
                case "russian":
                    return "ru";
                case "german":
                    return "de";
                case "spanish":
                    return "es";
                case "french":
                    return "fr";
                case "italian":
                    return "it";
                case "dutch":
                    return "nl";
                case "brazilian":
                    return "ptBr";
                case "japanese":
                    return "jp";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Debug GUI that shows State. The buttons only enqueue requests, which OnUpdate runs once
        /// the controller is idle.
        /// </summary>
        public override void OnGui() {
            GUILayout.Label(State.ToString());
            if (GUILayout.Button("Store")) {
                StoreStats();
            }
            if (GUILayout.Button("Reset")) {
                ResetAllStats();
            }
        }

        public override bool IsIdle() {
            return State == SteamStateType.Idle;
        }

        /// <summary>
        /// Chooses the action by the request's runtime type; a type without a branch throws, with
        /// the type name as the message.
        /// </summary>
        protected override void Execute(Request request) {
            if (request is StoreStatsRequest) {
                ExecuteStoreStats();
            } else if (request is RequestCurrentStatsRequest) {
                ExecuteRequestCurrentStats();
            } else if (request is ResetAllStatsRequest) {
                ExecuteResetAllStats();
            } else {
                throw new Exception(request.GetType() + "");
            }
        }
    }

    /// <summary>
    /// Unity component kept across scene loads that owns the Steam API lifetime for the controller.
    /// </summary>
    public class WinSteamMono : MonoBehaviour {
        public bool Initialized;

        public bool Init() {
            Initialized = SteamAPI.Init();
            return Initialized;
        }

        /// <summary>
        /// Callbacks such as OnUserStatsReceived are delivered from here, so they run on Unity's
        /// main thread once per frame.
        /// </summary>
        public void Update() {
            if (!Initialized) {
                return;
            }
            // Run Steam client callbacks
            SteamAPI.RunCallbacks();
        }

        /// <summary>
        /// Shuts the API down only if Init succeeded.
        /// </summary>
        private void OnDestroy() {
            if (!Initialized) {
                return;
            }
            SteamAPI.Shutdown();
        }
    }
}
