/*
 * Request holding a level pair and two flags, auto-complete and from-editor. All three are
 * readonly fields, so only the constructor sets them.
 */
namespace StateMachineDataLib
{
    public class MosaicStateRequest : StateRequest
    {        
        public readonly LevelPair LevelPair;
        public readonly bool AutoComplete;
        public readonly bool FromEditor;

        public MosaicStateRequest(LevelPair levelPair, bool autoComplete, bool fromEditor)
        {
            LevelPair = levelPair;
            AutoComplete = autoComplete;
            FromEditor = fromEditor;
        }
    }
}
