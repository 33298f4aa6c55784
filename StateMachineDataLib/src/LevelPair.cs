/*
 * Mutable holder for a level's number, file name and data; LevelDataBase changes its fields in
 * Rename and Swap.
 */
using DataBaseLib;

namespace StateMachineDataLib
{
	public class LevelPair
	{
		public LevelNumber LevelNumber;
		public string LevelName;
		public LevelData LevelData;

		public LevelPair(LevelNumber levelNumber, string levelName, LevelData levelData)
		{
			LevelNumber = levelNumber;
			LevelName = levelName;
			LevelData = levelData;
		}
	}}
