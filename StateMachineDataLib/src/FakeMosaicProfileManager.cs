/*
 * Stub profile manager for the state machine: it reports every episode as unlocked and ignores
 * sublevel completion and dialog-flag calls.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib {
    public class FakeMosaicProfileManager : IStateMachinePmComplete {
        public void CompleteSublevel(LevelNumber levelNumber, int star) {}
        public EpisodeStateType GetEpisodeStateLogic(Index1<EpisodeSet> levelIndex) {
            return EpisodeStateType.EpisodeUnlocked;
        }
        public void SetDialogEndNeedShow(Index1<EpisodeSet> episodeIndex) {}
    }
}
