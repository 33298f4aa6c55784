namespace InterfacesLib
{
    /// <summary>
    /// The black fade panel a state shows while the state machine switches scenes.
    /// </summary>
    public interface IBlackFadePanelGui
    {
        void Show();
        bool Showed();
        void OnUpdate(float elapse);
    }
}
