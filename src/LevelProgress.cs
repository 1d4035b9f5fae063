/*
 * A serializable save record for one level: absolute id, best star score and lock flag. The int
 * constructor makes an unlocked entry; the bool constructor makes one with zero score.
 */
using System;

[Serializable]
public class LevelProgress
{
    public int absoluteLevelId;
    public int levelScore;
    public bool isLocked;

    public LevelProgress(int absoluteLevelId, int levelScore)
    {
        this.absoluteLevelId = absoluteLevelId;
        this.levelScore = levelScore;
        isLocked = false;
    }

    public LevelProgress(int absoluteLevelId, bool isLocked)
    {
        this.absoluteLevelId = absoluteLevelId;
        this.levelScore = 0;
        this.isLocked = isLocked;
    }

    public void setUnlocked()
    {
        isLocked = false;
    }
}
