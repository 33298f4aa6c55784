/*
 * Empty abstract base; the request classes derive from it and differ only in their type and their
 * own fields.
 */
namespace StateMachineDataLib
{
    public abstract class StateRequest
    {        
    }
}
