/*
 * Request holding an episode index and a level menu option. Both are readonly fields, so only the
 * constructor sets them.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib
{
    public class LevelMenuStateRequest : StateRequest
    {
        public readonly Index1<EpisodeSet> EpisodeIndex;
        public readonly LevelMenuOption LevelMenuOption;

        public LevelMenuStateRequest(Index1<EpisodeSet> episodeIndex, LevelMenuOption levelMenuOption)
        {
            EpisodeIndex = episodeIndex;
            LevelMenuOption = levelMenuOption;
        }
    }
}
