/*
 * Reads killing-spree level definitions from an INI text asset in Resources, walking sections
 * Level_1, Level_2 and so on. Parsing stops at the first missing section or at a section lacking a
 * required key, and returns what was read before that. A gap in the numbering therefore drops
 * every later level. Each section's number becomes the level's absolute id, and its spawnSequence
 * text becomes a list of spawn target types.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDataParserKillingSpreeMode
{

    /// <summary>
    /// Sets default section names to read level data.
    /// Parse multiple sections in row.
    /// </summary>
    const string DEFAULT_SECTION_KEY = "Level_";

    /// <summary>
    /// These const names IDENTICAL with keys inside each section
    /// </summary>
    const string WORLD_ID_KEY = "worldId";
    const string LEVEL_ID_KEY = "levelId";
    const string LEVEL_TIME_KEY = "levelTime";
    const string BULLETS_KEY = "bullets";
    /// <summary>
    /// IsSectionCorrect does not require this key, so a section without it still parses and gets -1
    /// as its kill target.
    /// </summary>
    const string ENEMIES_TO_KILL_KEY = "enemiesToKill";
    const string SPAWN_SEQUENCE_KEY = "spawnSequence";

    /// <summary>
    /// Auto increment section key while parsing sections.
    /// 
    /// Break if section is corrupted or not exists. 
    /// 
    /// All sections must be in correct order: Level_1, Level_2 ...
    /// </summary>
    public static List<LevelDataKillingSpreeMode> ParseLevelData(string levelDataFilePath)
    {
        INIParser ini = new INIParser();
        TextAsset textAsset = Resources.Load<TextAsset>(levelDataFilePath);

        ini.Open(textAsset);

        List<LevelDataKillingSpreeMode> resultParseData = new List<LevelDataKillingSpreeMode>();
        int sectionKey = 1;
        while (true)
        {
            string currentSectionKey = DEFAULT_SECTION_KEY + sectionKey.ToString();

            //Stop if section not exists
            if (!ini.IsSectionExists(currentSectionKey))
                break;

            //Stop if section is corrupted
            if (!IsSectionCorrect(ini, currentSectionKey))
            {
                Debug.Log("Section: " + currentSectionKey + " has corrupted keys, STOPPING");
                break;
            }

            LevelDataKillingSpreeMode parsedLevelData = ParseLevelSection(ini, currentSectionKey, sectionKey);
            resultParseData.Add(parsedLevelData);

            sectionKey++;
        }

        ini.Close();

        return resultParseData;
    }


    static LevelDataKillingSpreeMode ParseLevelSection(INIParser parser, string section, int absoluteId)
    {
        int worldId = parser.ReadValue(section, WORLD_ID_KEY, -1);
        int levelId = parser.ReadValue(section, LEVEL_ID_KEY, -1);
        // The value is read as a double with a 0.0 default and narrowed to float.
        float levelTime = (float)parser.ReadValue(section, LEVEL_TIME_KEY, 0.0);
        int bullets = parser.ReadValue(section, BULLETS_KEY, -1);
        int enemiesToKill = parser.ReadValue(section, ENEMIES_TO_KILL_KEY, -1);
        // An absent key yields an empty string, which splits into one empty token and so into an
        // empty list.
        List<KillingSpreeSpawnTargetType> spawnSequence = ParseSpawnSequence(parser.ReadValue(section, SPAWN_SEQUENCE_KEY, ""));

        return new LevelDataKillingSpreeMode(absoluteId, worldId, levelId, levelTime, bullets, enemiesToKill, spawnSequence);
    }

    static List<KillingSpreeSpawnTargetType> ParseSpawnSequence (string spawnSequenceString)
    {
        // Tokens are split on '|' and matched exactly and case-sensitively. For example, "E|EE|H"
        // gives Enemy, DoubleEnemy and Hostage. Unknown tokens, and tokens with surrounding
        // spaces, are skipped without any message.
        List<string> stringSpawnTypeList = new List<string>(spawnSequenceString.Split('|'));
        List<KillingSpreeSpawnTargetType> spawnTypeList = new List<KillingSpreeSpawnTargetType>();
        foreach(string stringSpawnType in stringSpawnTypeList)
        {
            if (stringSpawnType == "E")
                spawnTypeList.Add(KillingSpreeSpawnTargetType.Enemy);
            else if (stringSpawnType == "H")
                spawnTypeList.Add(KillingSpreeSpawnTargetType.Hostage);
            else if (stringSpawnType == "EE")
                spawnTypeList.Add(KillingSpreeSpawnTargetType.DoubleEnemy);
        }

        return spawnTypeList;
    }

    /// <summary>
    /// Simple check for really important keys only.
    /// </summary>
    static bool IsSectionCorrect(INIParser parser, string section)
    {
        return
            parser.IsKeyExists(section, WORLD_ID_KEY) &&
            parser.IsKeyExists(section, LEVEL_ID_KEY) &&
            parser.IsKeyExists(section, LEVEL_TIME_KEY) &&
            parser.IsKeyExists(section, BULLETS_KEY) &&
            parser.IsKeyExists(section, SPAWN_SEQUENCE_KEY);
    }
}
