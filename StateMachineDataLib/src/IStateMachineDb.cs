/*
 * Read-only lookups by episode index (caption, start and end dialog tables) and by level number
 * (mosaic name, level data pair).
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib
{
	public interface IStateMachineDb
	{
		string GetEpisodeCaption(Index1<EpisodeSet> episodeIndex);
		string GetMosaicName(LevelNumber levelNumber);

		DialogTable GetDialogStart(Index1<EpisodeSet> episodeIndex);

		DialogTable GetDialogEnd(Index1<EpisodeSet> episodeIndex);

		LevelPair GetLevelDataPair(LevelNumber levelNumber);
	}
}
