/*
 * Extends IStateMachinePmComplete with progress reads: sublevel state and gems by level number,
 * gems by episode, and the gameplay mode. It also reads each episode's start and end
 * DialogStateType and has setters that mark those dialogs as shown.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib
{
	public interface IStateMachinePm : IStateMachinePmComplete
	{
		SublevelStateType GetSublevelStateTypeLogic(LevelNumber levelNumber);
		int GetEpisodeGem(Index1<EpisodeSet> levelIndex);
		int GetSublevelGem(LevelNumber levelNumber);
		GameplayMode GetGameplayMode();

		DialogStateType GetDialogStartState(Index1<EpisodeSet> levelIndex);

		DialogStateType GetDialogEndState(Index1<EpisodeSet> levelIndex);

		void SetDialogStartShowed(Index1<EpisodeSet> levelIndex);

		void SetDialogEndShowed(Index1<EpisodeSet> levelIndex);
	}
}
