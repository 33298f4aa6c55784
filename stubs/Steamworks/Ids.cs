// Stand-in for the Steamworks.NET id types: the Steam client is not on this machine, so they only carry their value.
namespace Steamworks {
    public struct AppId_t {
        private readonly uint m_AppId;

        public AppId_t(uint value) {
            m_AppId = value;
        }
    }

    /// <summary>
    /// The default value is Steam's nil id: no user is signed in.
    /// </summary>
    public struct CSteamID {}
}
