/*
 * Holds one game mode's level and world tables and answers lookups over them. The main constructor
 * fills both tables with the level and world parsers, using the given resource paths. Levels are
 * matched by absolute id or by world id, and worlds by world id. Find returns null when nothing
 * matches. The parameterless constructor leaves both lists empty so that a subclass can fill them
 * with its own parser.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class GameModeData
{
    protected GameMode gameMode;
    public GameMode GameMode
    {
        get { return gameMode; }
        protected set { gameMode = value; }
    }

    protected List<LevelData> levelsData = new List<LevelData>();
    protected List<WorldData> worldsData = new List<WorldData>();

    public GameModeData(GameMode mode, string levelsDataFile, string worldsDataFile)
    {
        GameMode = mode;
        levelsData = LevelDataParser.ParseLevelData(levelsDataFile);
        worldsData = WorldDataParser.ParseWorldData(worldsDataFile);
    }

    public GameModeData()
    {

    }

    public List<LevelData> GetWorldLevels(int worldId)
    {
        return levelsData.FindAll(x => x.worldId == worldId);
    }

    public WorldData GetWorld(int worldId)
    {
        return worldsData.Find(x => x.worldId == worldId);
    }

    public List<WorldData> GetWorlds()
    {
        return worldsData;
    }

    public WorldData GetLastWorld()
    {
        // Max throws InvalidOperationException on an empty world list; otherwise this returns the
        // world with the highest id, which need not be the last one in list order.
        return GetWorldData(worldsData.Max(x => x.worldId));
    }

    WorldData GetWorldData(int worldId)
    {
        return worldsData.Find(x => x.worldId == worldId);
    }


    public LevelData GetLevel(int lvlId)
    {
        return levelsData.Find(item => item.absoluteLevelId == lvlId);
    }

    public bool IsLastWorldLevel(int absoluteLevelId)
    {
        LevelData currentLevelData = GetLevel(absoluteLevelId);
        LevelData nextLevelData = GetLevel(absoluteLevelId + 1);

        // A level is the last of its world when the next absolute id has no level or belongs to
        // another world, e.g. id 5 in world 1 followed by id 6 in world 2 gives true. An unknown
        // id whose successor exists throws, since currentLevelData is then null.
        return nextLevelData == null || !(currentLevelData.worldId == nextLevelData.worldId);
    }

    public string GetLevelsDetailsString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (LevelData levelData in levelsData)
        {
            // The three ids are joined with dashes, so absolute 12, world 3, level 4 prints as
            // "Lvl:12-3-4".
            sb.Append("Lvl:" + levelData.absoluteLevelId + "-" + levelData.worldId + "-" + levelData.levelId + " Bullets:" + levelData.AllBullets + "(" + levelData.goldBulletCount + ")\n");
        }
        return sb.ToString();
    }

    public int OverallLevels
    {
        get { return levelsData.Count; }
    }
}
