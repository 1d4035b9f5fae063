/// <summary>
/// Describes one level: its absolute index, world, number within the world and gold bullet count,
/// with AllBullets adding GameData's fixed normal bullet count.
/// </summary>
public class LevelData
{
    public int absoluteLevelId, worldId, levelId, goldBulletCount;

    public int AllBullets
    {
        get { return goldBulletCount + GameData.NORMAL_BULLETS; }
    }

    public bool IsFirstLevel
    {
        get { return levelId == 1; }
    }

    public LevelData(int absoluteLevelId, int worldId, int levelId, int goldBulletCount)
    {
        this.absoluteLevelId = absoluteLevelId;
        this.worldId = worldId;
        this.levelId = levelId;
        this.goldBulletCount = goldBulletCount;
    }

    public LevelData()
    {

    }
}
