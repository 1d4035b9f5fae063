/*
 * Reads world names and colours from an INI text asset in Resources. Sections are read in order,
 * World_1, World_2 and so on, until one is missing or lacks either key. Worlds after a gap or a
 * bad section are therefore not loaded. World ids follow the section numbers, starting at 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldDataParser
{
    private const string DEFAULT_SECTION = "World_";
    private const string WORLD_NAME_KEY = "worldName";
    private const string COLOR_KEY = "worldColor";

    public static List<WorldData> ParseWorldData(string worldsDataFile)
    {
        INIParser parser = new INIParser();
        TextAsset asset = Resources.Load<TextAsset>(worldsDataFile);
        List<WorldData> worldsDataList = new List<WorldData>();

        parser.Open(asset);

        int worldId = 1;

        // Reading stops at the first missing section: with World_1, World_2 and World_4 present,
        // only two worlds are returned.
        while (true)
        {
            string currentSection = DEFAULT_SECTION + worldId.ToString();

            if (!parser.IsSectionExists(currentSection))
            {
                break;
            }

            if (!IsWorldSectionCorrect(parser, currentSection))
            {
                // A section missing a key ends parsing there; the worlds read so far are still
                // returned.
                Debug.Log("Section: " + currentSection + "has corrupted keys, STOPPING");
                break;
            }

            var worldData = ParseWorldData(parser, currentSection, worldId);
            worldsDataList.Add(worldData);

            worldId++;
        }

        parser.Close();

        return worldsDataList;
    }

    static private WorldData ParseWorldData(INIParser parser, string section, int worldId)
    {
        // The empty defaults only matter if a key is absent, and the caller checks both keys
        // before this is reached.
        string worldName = parser.ReadValue(section, WORLD_NAME_KEY, "");
        string worldColor = parser.ReadValue(section, COLOR_KEY, "");

        return new WorldData(worldId, worldName, worldColor);
    }

    static private bool IsWorldSectionCorrect(INIParser parser, string section)
    {
        bool nameKeyExists = parser.IsKeyExists(section, WORLD_NAME_KEY);
        bool colorKeyExists = parser.IsKeyExists(section, COLOR_KEY);

        return nameKeyExists && colorKeyExists;
    }
}
