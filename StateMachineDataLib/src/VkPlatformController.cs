/*
 * Authenticates with the VK SDK and checks whether the user has paid for the game, reporting the
 * outcome through the AuthState queries. With a stored access token it asks for the paid status
 * directly (phase 1) and falls back to full authentication if that fails. Without one, it
 * authenticates (phase 2) and then asks for the paid status (phase 3). It does no stats work: it
 * is always idle and its Execute ignores requests, so queued requests are simply dropped.
 */
using System;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using VK.SDK;

namespace StateMachineDataLib {
    public class VkPlatformController : PlatformController {
        /// <summary>
        /// While this is false, ModifPaid leaves Paid unchanged; if set to true, every paid check
        /// ends as not paid.
        /// </summary>
        private const bool ModifPaidToFalse = false;
        private readonly ApplicationConfig ApplicationConfig;
        private readonly VK.SDK.VKSDK VKSDK;
        private readonly LogMessager LogMessager;

        /// <summary>
        /// Starts at WaitAuth, the enum's zero value, and moves to AuthOk, AuthNotPaid or AuthError
        /// when a phase ends.
        /// </summary>
        private AuthStateType AuthState;
        private BaseErrorModel Error;
        private bool Paid;

        public VkPlatformController(LogMessager logMessager, ApplicationConfig applicationConfig) {
            ApplicationConfig = applicationConfig;
            LogMessager = logMessager;
            GameObject go1 = RenderHelper.CreateGameObject("VK/VKSDK");
            VKSDK = RenderHelper.GetComponentRelyable<VK.SDK.VKSDK>(go1);
            // Logger routes the SDK's own messages into LogMessager under VkSdk.
            VKSDK.Init(Logger, ApplicationConfig.VkAppId);
            UnityEngine.Object.DontDestroyOnLoad(go1);
            if (VKSDK.authentication.access_token != string.Empty) {
                StartPahse1();
            } else {
                StartPahse2();
            }
        }

        public int UserId {
            get { return VKSDK.authentication.user_id; }
        }

        private void StartPahse1() {
            AuthState = AuthStateType.WaitAuth;
            var form = new WWWForm();
            form.AddField("user_id", VKSDK.authentication.user_id);
            VKSDK.Call("downloadedGames.getPaidStatus", form, OnPhase1Complete, OnPhase1Error);
        }

        /// <summary>
        /// A failed phase 1 sets neither Error nor AuthError; it restarts with full authentication.
        /// </summary>
        private void OnPhase1Error(BaseErrorModel error) {
            LogMessager.Log(LogMessageType.VkSdk, "VK PHASE1 ERROR: ", error.error_code, error.error_msg);
            StartPahse2();
        }

        /// <summary>
        /// The response is expected in the form {"response":{"is_paid":...}}, matching
        /// IsPaidResponse.
        /// </summary>
        private void OnPhase1Complete(string jsonResponse) {
            var isPaid = JsonUtility.FromJson<IsPaidResponse>(jsonResponse);
            Paid = isPaid.response.is_paid;
            LogMessager.Log(LogMessageType.VkSdk, "VK PHASE1 RESULT: ", jsonResponse);
            ModifPaid();
            if (Paid) {
                AuthState = AuthStateType.AuthOk;
            } else {
                AuthState = AuthStateType.AuthNotPaid;
            }
        }

        private void StartPahse2() {
            AuthState = AuthStateType.WaitAuth;
            VKSDK.Auth(OnPhase2Complete, OnPhase2Error);
        }

        private void OnPhase2Error(BaseErrorModel error) {
            AuthState = AuthStateType.AuthError;
            Error = error;
            LogMessager.Log(LogMessageType.VkSdk, "VK PHASE2 ERROR: ", error.error_code, error.error_msg);
        }

        /// <summary>
        /// The returned token and user id are not kept here; phase 3 reads the user id from
        /// VKSDK.authentication.
        /// </summary>
        private void OnPhase2Complete(string accessToken, int userId) {
            LogMessager.Log(LogMessageType.VkSdk, "VK PHASE2 OK: ", userId);
            StartPhase3();
        }

        private void StartPhase3() {
            var form = new WWWForm();
            form.AddField("user_id", VKSDK.authentication.user_id);
            VKSDK.Call("downloadedGames.getPaidStatus", form, OnPhase3Complete, OnPhase3Error);
        }

        private void OnPhase3Error(BaseErrorModel error) {
            AuthState = AuthStateType.AuthError;
            LogMessager.Log(LogMessageType.VkSdk, "VK PHASE3 ERROR: ", error.error_code, error.error_msg);
            Error = error;
        }

        private void OnPhase3Complete(string jsonResponse) {
            var isPaid = JsonUtility.FromJson<IsPaidResponse>(jsonResponse);
            Paid = isPaid.response.is_paid;
            LogMessager.Log(LogMessageType.VkSdk, "VK PAHSE3 RESULT: ", jsonResponse);
            ModifPaid();
            if (Paid) {
                AuthState = AuthStateType.AuthOk;
            } else {
                AuthState = AuthStateType.AuthNotPaid;
            }
        }

        private void ModifPaid() {
            if (ModifPaidToFalse) {
                Paid = false;
            }
        }

        public override bool IsIdle() {
            return true;
        }

        protected override void Execute(Request request) {}

        public override string GetDefaultLanguageId() {
            return null;
        }

        /// <summary>
        /// Callers poll these four checks, and exactly one of them is true at any time.
        /// </summary>
        public bool WaitForAuth() {
            return AuthState == AuthStateType.WaitAuth;
        }

        public bool IsAuthOk() {
            return AuthState == AuthStateType.AuthOk;
        }

        public bool IsAuthNotPaid() {
            return AuthState == AuthStateType.AuthNotPaid;
        }

        public bool IsAuthError() {
            return AuthState == AuthStateType.AuthError;
        }

        /// <summary>
        /// Only phase 2 and phase 3 failures set Error, so call this only after IsAuthError()
        /// returns true.
        /// </summary>
        public int GetAuthErrorCode() {
            return Error.error_code;
        }

        /// <summary>
        /// Serializable with public fields so that JsonUtility can fill them; the field names must
        /// match the JSON keys.
        /// </summary>
        [Serializable]
        public class IsPaidResponse {
            public IsPaid response;
        }

        [Serializable]
        public class IsPaid {
            public bool is_paid;
        }

        private void Logger(string text) {
            LogMessager.Log(LogMessageType.VkSdk, text);
        }

        private enum AuthStateType {
            WaitAuth,
            AuthError,
            AuthOk,
            AuthNotPaid,
        }
    }
}
