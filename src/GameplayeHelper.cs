/*
 * Static helpers for level flow. They look up the next level by absolute id and replace the global
 * SinglePlayerGameData, which scenes read when they load. They also turn stars into money and
 * decide whether the world intro is shown and whether the current level may be skipped. Level
 * status comes from GameProgress, and its lookups use absoluteLevelId + 1 for the next level.
 */
using UnityEngine;

public class GameplayeHelper
{
	public static LevelData GetNextLevel(SinglePlayerGameData currentData)
	{
		// The next level is looked up in the same mode as the current one; GameController treats a
		// null result as the end of the mode.
		return  Singleton<GameModeDataManager>.instance.GetGameModeData(currentData.Mode).GetLevel(currentData.LevelData.absoluteLevelId+1);
	}

	public static void InitializeGameData(GameMode mode, LevelData levelData)
	{
		Singleton<Globals>.instance.gameData = new SinglePlayerGameData(mode, levelData);
	}

	public static LevelData InitializeGameData(GameMode mode, int absoluteLevelID)
	{
		LevelData levelData = Singleton<GameModeDataManager>.instance.GetGameModeData(mode).GetLevel(absoluteLevelID);
		InitializeGameData(mode, levelData);
		return levelData;
	}

	public static int GetMoneyForStars(int stars)
	{
		switch (stars)
		{
			case 1:
				return GameData.ONE_STAR_MONEY;
			case 2:
				return GameData.TWO_STARS_MONEY;
			case 3:
				return GameData.THREE_STARS_MONEY;
			default:
				return GameData.ZERO_STARS_MONEY;
		}
	}

	public static int GetWonMoney(int oldStars, int currentStars)
	{
		// Money is paid only for stars above the stored best, for example old 2 and new 3 give 300
		// - 200 = 100, and old 3 and new 2 give 0.
		if (oldStars == 0 && currentStars == 0)
		{
			return GetMoneyForStars(0);
		}

		if (oldStars >= currentStars)
			return 0;

		int reducer = GetMoneyForStars(oldStars);

		return GetMoneyForStars(currentStars) - reducer;
	}

	public static bool NeedShowPapers(LevelData data)
	{
		// The world intro shows only on a world's first level that has not yet been passed.
		return data.IsFirstLevel && IsFirstEnter(data);
	}

	public static bool IsFirstEnter(LevelData unlockedLevel)
	{
		// Progress is always read from Standard mode, whatever mode the level belongs to.
		var progress = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard);
		var currentLevelProgress = progress.GetLevelStatus(unlockedLevel.absoluteLevelId);
		var nextLevelProgress = progress.GetLevelStatus(unlockedLevel.absoluteLevelId + 1);

		// Counts as a first entry if either status is null, the level has no score, or the next
		// level is still locked.
		return currentLevelProgress == null || currentLevelProgress.levelScore == 0 || nextLevelProgress == null || nextLevelProgress.isLocked;
	}

	public static bool CanLevelBeSkipped(GameMode mode, LevelData levelData)
	{
		var progress = Singleton<GameProgress>.instance.GetProgress(mode);
		// A level can be skipped only while the level after it is still locked.
		return progress.GetLevelStatus(levelData.absoluteLevelId + 1).isLocked;
	}
}
