// Stand-in for the Steamworks.NET SteamAPI: the Steam client is not on this machine, so Init answers false and no callback ever runs.
namespace Steamworks {
    public static class SteamAPI {
        /// <summary>
        /// No Steam client is here to relaunch the game through, so this copy goes on running.
        /// </summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) {
            return false;
        }

        /// <summary>
        /// Steam cannot start without its client, so the caller takes its "Steam failed to start" path.
        /// </summary>
        public static bool Init() {
            return false;
        }

        /// <summary>
        /// Nothing is pending: Steam never raises a callback here.
        /// </summary>
        public static void RunCallbacks() {}

        public static void Shutdown() {}
    }
}
