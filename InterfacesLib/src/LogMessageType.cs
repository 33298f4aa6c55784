namespace InterfacesLib
{
    /// <summary>
    /// Channels a log line is filed under.
    /// </summary>
    public enum LogMessageType
    {
        Channel,
        Gameplay,
        General,
        Info,
        LogicActor,
        StateMachine,
        System,
        VkSdk,
    }
}
