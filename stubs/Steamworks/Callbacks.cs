// Stand-in for the Steamworks.NET callbacks: the Steam client is not on this machine, so a registered callback is kept but never raised.
namespace Steamworks {
    public sealed class Callback<T> {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func) {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func) {
            return new Callback<T>(func);
        }
    }

    public struct UserStatsReceived_t {}

    public struct UserStatsStored_t {}
}
