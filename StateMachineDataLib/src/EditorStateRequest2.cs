/*
 * Request holding one LevelPair, which the constructor sets and nothing can change afterwards.
 */
namespace StateMachineDataLib
{
    public class EditorStateRequest2 : StateRequest
    {
        public readonly LevelPair LevelPair;

        public EditorStateRequest2(LevelPair levelPair)
        {            
            LevelPair = levelPair;            
        }
    }
}
