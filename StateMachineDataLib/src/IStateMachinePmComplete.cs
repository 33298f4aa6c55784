/*
 * Records sublevel completion with a gem count, reads an episode's state, and flags an episode's
 * end dialog for showing.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib
{
	public interface IStateMachinePmComplete
	{
		void CompleteSublevel(LevelNumber levelNumber, int gem);
		EpisodeStateType GetEpisodeStateLogic(Index1<EpisodeSet> levelIndex);
		void SetDialogEndNeedShow(Index1<EpisodeSet> episodeIndex);
	}
}
