// Stand-in for the VK SDK component (sign-in and billing): the VK service is not rebuilt here, so sign-in answers an error and the paid status answers not paid unless a test sets them.
using System;
using UnityEngine;

namespace VK.SDK {
    /// <summary>
    /// Answers synchronously, inside the call. Only a test's own call to <see cref="StandIn"/>
    /// changes what it answers.
    /// </summary>
    public class VKSDK : MonoBehaviour {
        public AuthenticationModel authentication = new AuthenticationModel();

        private Action<string> Logger;

        /// <summary>
        /// No token is saved from an earlier session, unless a test set one.
        /// </summary>
        public void Init(Action<string> logger, int appId) {
            Logger = logger;
            authentication = new AuthenticationModel { access_token = StandIn.SavedToken, user_id = StandIn.SavedUserId };
            Log("VKSDK stand-in: init app " + appId);
        }

        public void Auth(Action<string, int> onComplete, Action<BaseErrorModel> onError) {
            if (StandIn.SignInToken == null) {
                Log("VKSDK stand-in: sign-in is not available");
                onError(new BaseErrorModel { error_code = 5, error_msg = "User authorization failed: the VK service is not available" });
                return;
            }
            authentication = new AuthenticationModel { access_token = StandIn.SignInToken, user_id = StandIn.SignInUserId };
            onComplete(authentication.access_token, authentication.user_id);
        }

        /// <summary>
        /// Knows one API method, "downloadedGames.getPaidStatus"; any other answers VK's
        /// "unknown method" error.
        /// </summary>
        public void Call(string method, WWWForm form, Action<string> onComplete, Action<BaseErrorModel> onError) {
            if (method != "downloadedGames.getPaidStatus") {
                onError(new BaseErrorModel { error_code = 3, error_msg = "Unknown method passed: " + method });
                return;
            }
            onComplete("{\"response\":{\"is_paid\":" + (StandIn.Paid ? "true" : "false") + "}}");
        }

        private void Log(string text) {
            if (Logger != null) {
                Logger(text);
            }
        }

        /// <summary>
        /// The test hook: only tests call it. Every answer starts as "no saved token, sign-in
        /// fails, not paid", and nothing else changes them.
        /// </summary>
        public static class StandIn {
            internal static string SavedToken = string.Empty;
            internal static int SavedUserId;
            internal static string SignInToken;
            internal static int SignInUserId;
            internal static bool Paid;

            /// <summary>
            /// Auth answers success with this token and user id.
            /// </summary>
            public static void SetSignIn(string accessToken, int userId) {
                SignInToken = accessToken;
                SignInUserId = userId;
            }

            /// <summary>
            /// Init finds this token as if saved from an earlier session.
            /// </summary>
            public static void SetSavedSignIn(string accessToken, int userId) {
                SavedToken = accessToken;
                SavedUserId = userId;
            }

            /// <summary>
            /// What "downloadedGames.getPaidStatus" answers.
            /// </summary>
            public static void SetPaid(bool paid) {
                Paid = paid;
            }

            /// <summary>
            /// Back to the start: no saved token, sign-in fails, not paid.
            /// </summary>
            public static void Reset() {
                SavedToken = string.Empty;
                SavedUserId = 0;
                SignInToken = null;
                SignInUserId = 0;
                Paid = false;
            }
        }
    }
}
