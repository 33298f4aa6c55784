/*
 * Carries no data; only its type tells this request apart from the other StateRequest kinds.
 */
namespace StateMachineDataLib
{
    public class AuthStateRequest : StateRequest
    {        
    }
}
