/*
 * Tracks stars and lock state per level for one game mode and keeps them as JSON through
 * EncryptedFile. Build loads the saved list if the mode's file exists; otherwise it creates a list
 * in which only level 1 is unlocked and saves it at once. CompleteLvl raises the stored score,
 * unlocks the next absolute level and writes the whole list back. GetLevelStatus creates entries
 * on demand, so the list holds only levels that were queried or completed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameModeProgress
{
    const string RAW_PROGRESS_FILE = "pgrs_";
    const string PROGRESS_FILE_EXTENSION = ".bin";

    GameMode gameMode;
    public GameMode GameMode
    {
        get { return gameMode; }
        set { gameMode = value; }
    }

    string PROGRESS_FILE
    {
        // The file name comes from the mode's integer value, e.g. a mode with value 2 saves to
        // "pgrs_2.bin".
        get { return RAW_PROGRESS_FILE + ((int)gameMode) + PROGRESS_FILE_EXTENSION; }
    }

    List<LevelProgress> levelsCompleted = new List<LevelProgress>();

    private GameModeProgress(GameMode mode)
    {
        gameMode = mode;
        InitializeGameModeProgress();
    }


    void InitializeGameModeProgress()
    {
        if (IsProgressSerialized)
            LoadProgress();
        else
            CreateDefaultProgress();
    }

    public void CompleteLvl(int absoluteLevelId, int stars)
    {
        SetLevelScore(absoluteLevelId, stars);
        UnlockLevel(absoluteLevelId + 1);

        SaveProgress();
    }

    void SetLevelScore(int levelId, int score)
    {
        LevelProgress levelProgress = GetLevelStatus(levelId);
        // Only a higher score replaces the stored one, so replaying a level for fewer stars keeps
        // the best result.
        if (levelProgress.levelScore < score)
            levelProgress.levelScore = score;
    }

    void UnlockLevel(int levelId)
    {
        LevelProgress levelProgress = GetLevelStatus(levelId);

        #region Analytics

        // The event fires only when the next level was still locked, reporting the level just
        // finished (next id minus one); replays of an already beaten level send nothing.
        if (levelProgress.isLocked)
        {
            CustomAnalytics.AnalyticsController.OnLevelFinished(this.GameMode, levelProgress.absoluteLevelId - 1);
        }

        #endregion

        levelProgress.isLocked = false;
    }

    public LevelProgress GetLevelStatus(int levelId)
    {
        // A missing id is added as a locked entry with score 0, so every query grows the list and
        // that entry is written by the next SaveProgress.
        LevelProgress levelProgress = levelsCompleted.Find(x => x.absoluteLevelId == levelId);
        if (levelProgress == null)
        {
            levelProgress = new LevelProgress(levelId, true);
            levelsCompleted.Add(levelProgress);
        }
        return levelProgress;
    }

    public LevelProgress LastUnlockedLevel()
    {
        LevelProgress lastUnlocked = null;

        foreach (var levelStatus in levelsCompleted)
        {
            // The first entry is taken whatever its lock state; after that only unlocked entries
            // with a higher id replace it. An empty list gives null.
            if (lastUnlocked == null)
                lastUnlocked = levelStatus;
            else if (!levelStatus.isLocked && levelStatus.absoluteLevelId > lastUnlocked.absoluteLevelId)
                lastUnlocked = levelStatus;
        }

        return lastUnlocked;
    }

    void SaveProgress()
    {
        LvlStatusListSerializable serializableList = new LvlStatusListSerializable(levelsCompleted);
        string saveString = JsonUtility.ToJson(serializableList);
        EncryptedFile.WriteFile(PROGRESS_FILE, saveString);
    }

    void LoadProgress()
    {
        if (!IsProgressSerialized)
            return;

        LvlStatusListSerializable serializableList = JsonUtility.FromJson<LvlStatusListSerializable>(EncryptedFile.ReadFile(PROGRESS_FILE));
        if (serializableList.LevelsCompleted != null)
        {
            levelsCompleted = serializableList.LevelsCompleted;
            serializableList.LevelsCompleted = null;
        }
    }

    void CreateDefaultProgress()
    {
        levelsCompleted.Clear();
        GetLevelStatus(1).isLocked = false;
        SaveProgress();
    }

    public int GetStarsInMode()
    {
        int starsCount = 0;

        foreach (var levelStatus in levelsCompleted)
        {
            // Sums the best stars of each stored level.
            starsCount += levelStatus.levelScore;
        }
        return starsCount;
    }


    bool IsProgressSerialized
    {
        get { return EncryptedFile.FileExists(PROGRESS_FILE); }
    }

    public static GameModeProgress Build(GameMode mode)
    {
        return new GameModeProgress(mode);
    }


}
