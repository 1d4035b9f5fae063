using UnityEngine;
using System.Collections.Generic;

public class LevelDataParser
{

    /// <summary>
    /// Sets default section names to read level data.
    /// Parse multiple sections in row.
    /// </summary>
    const string DEFAULT_SECION_KEY = "Level_";

    /// <summary>
    /// These const names IDENTICAL with keys inside each section
    /// </summary>
    const string WORLD_ID_KEY = "worldId";
    const string LEVEL_ID_KEY = "levelId";
    const string GOLD_BULLETS_KEY = "goldBullets";

    /// <summary>
    /// Auto increment section key while parsing sections.
    /// 
    /// Break if section is corrupted or not exists. 
    /// 
    /// All sections must be in correct order: Level_1, Level_2 ...
    /// </summary>
    public static List<LevelData> ParseLevelData(string levelDataFilePath)
    {
        INIParser ini = new INIParser();
        // Loaded from Resources, so the path has no extension and is relative to a Resources
        // folder.
        TextAsset textAsset = Resources.Load<TextAsset>(levelDataFilePath);

        ini.Open(textAsset);

        List<LevelData> resultParseData = new List<LevelData>();
        // Starts at 1 so absolute ids line up with progress, whose first unlocked level is 1.
        int sectionKey = 1;
        while (true)
        {
            string currentSectionKey = DEFAULT_SECION_KEY + sectionKey.ToString();

            //Stop if section not exists
            if (!ini.IsSectionExists(currentSectionKey))
                break;

            //Stop if section is corrupted
            if (!IsSectionCorrect(ini, currentSectionKey))
            {
                Debug.Log("Section: " + currentSectionKey + " has corrupted keys, STOPPING");
                break;
            }

            LevelData parsedLevelData = ParseLevelSection(ini, currentSectionKey, sectionKey);
            resultParseData.Add(parsedLevelData);

            sectionKey++;
        }

        ini.Close();

        return resultParseData;
    }


    static LevelData ParseLevelSection(INIParser parser, string section, int absoluteId)
    {
        int worldId = parser.ReadValue(section, WORLD_ID_KEY, -1);
        int levelId = parser.ReadValue(section, LEVEL_ID_KEY, -1);
        // Missing ids read as -1 and gold bullets as 0, though IsSectionCorrect already requires
        // all three keys.
        int goldBullets = parser.ReadValue(section, GOLD_BULLETS_KEY, 0);

        return new LevelData(absoluteId, worldId, levelId, goldBullets);
    }

    /// <summary>
    /// Simple check for really important keys only.
    /// </summary>
    static bool IsSectionCorrect(INIParser parser, string section)
    {
        return
            parser.IsKeyExists(section, WORLD_ID_KEY) &&
            parser.IsKeyExists(section, LEVEL_ID_KEY) &&
            parser.IsKeyExists(section, GOLD_BULLETS_KEY);
    }
}
