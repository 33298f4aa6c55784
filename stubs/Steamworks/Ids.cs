// Stand-in for the Steamworks.NET id types: the Steam client is not on this machine, so nothing reads them.
namespace Steamworks {
    public struct AppId_t {
        public AppId_t(uint value) {}
    }

    /// <summary>
    /// The default value is Steam's nil id: no user is signed in.
    /// </summary>
    public struct CSteamID {}
}
