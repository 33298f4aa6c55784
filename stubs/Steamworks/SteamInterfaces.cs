// Stand-in for the Steamworks.NET user, stats and apps interfaces: the Steam client is not on this machine, so there is no user, no stats and no Steam language.
namespace Steamworks {
    public static class SteamUser {
        /// <summary>
        /// No user is signed in to Steam, so this is the nil id.
        /// </summary>
        public static CSteamID GetSteamID() {
            return default(CSteamID);
        }
    }

    public static class SteamUserStats {
        /// <summary>
        /// The request is not sent (false), so UserStatsReceived_t never arrives.
        /// </summary>
        public static bool RequestCurrentStats() {
            return false;
        }

        /// <summary>
        /// Nothing is stored (false), so UserStatsStored_t never arrives.
        /// </summary>
        public static bool StoreStats() {
            return false;
        }

        public static bool ResetAllStats(bool bAchievementsToo) {
            return false;
        }
    }

    public static class SteamApps {
        /// <summary>
        /// Steam reports no language, so the caller finds no match and the game picks its own.
        /// </summary>
        public static string GetCurrentGameLanguage() {
            return string.Empty;
        }
    }
}
