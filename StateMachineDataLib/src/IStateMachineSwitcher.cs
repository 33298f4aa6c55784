/*
 * Commands that switch the state machine to each screen state; the mosaic, level-menu, puzzle and
 * second editor states take the level or episode they open.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib
{
	public interface IStateMachineSwitcher
	{
		void SetAuthState();
		void SetSplashScreenState();
		void SetEditorState();
		void SetEditorState2(LevelPair levelPair);
		void SetAssetBundleLoadingState();
		void SetMainMenuState();
		void SetMosaicState(LevelPair levelPair, bool autoComplete, bool fromEditor);
		void SetEpisodeMenuState();
		void SetLevelMenuState(Index1<EpisodeSet> episodeIndex, LevelMenuOption option);
		void SetPuzzleState(Index1<EpisodeSet> episodeIndex);
	}
}
