namespace InterfacesLib
{
    /// <summary>
    /// Takes a request for the next state.
    /// </summary>
    public interface ISetStateRequest<in T>
    {
        void SetStateRequest(T stateRequest);
    }
}
