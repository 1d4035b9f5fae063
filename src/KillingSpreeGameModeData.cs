/*
 * Fills the base level list with killing-spree entries upcast to LevelData, and the world list
 * with the shared world parser.
 */
using System.Linq;

public class KillingSpreeGameModeData : GameModeData
{
	public KillingSpreeGameModeData (GameMode mode, string levelsDataFile, string worldsDataFile)
    {
        GameMode = mode;
        levelsData = LevelDataParserKillingSpreeMode.ParseLevelData (levelsDataFile).Cast<LevelData>().ToList ();
        worldsData = WorldDataParser.ParseWorldData (worldsDataFile);
    }
}
