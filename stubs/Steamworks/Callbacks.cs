// Stand-in for the Steamworks.NET callbacks: the Steam client is not on this machine, so a registered callback is never raised.
namespace Steamworks {
    public sealed class Callback<T> {
        public delegate void DispatchDelegate(T param);

        private Callback() {}

        public static Callback<T> Create(DispatchDelegate func) {
            return new Callback<T>();
        }
    }

    public struct UserStatsReceived_t {}

    public struct UserStatsStored_t {}
}
