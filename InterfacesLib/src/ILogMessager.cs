namespace InterfacesLib
{
    /// <summary>
    /// The game's log, filtered by message type.
    /// </summary>
    public interface ILogMessager
    {
        void OnUpdate();
        void NewFrame();
        void LogFrame(LogMessageType type, params object[] log);
        void Log(LogMessageType logType, params object[] log);
        void Error(params object[] log);
        void OnApplicationQuit();
    }
}
