namespace InterfacesLib
{
    /// <summary>
    /// What the state machine calls on the current state.
    /// </summary>
    public interface IAbstractState
    {
        string Name { get; }
        void OnUpdate(float elapse);
        void OnGui();
        void OnEnter();
        void OnExit();
        void OnApplicationQuit();
        void RefreshLocalization();
        IBlackFadePanelGui GetBlackFadePanelGui();
    }
}
