/*
 * Creates the data for the four game modes once in Awake, from each mode's own levels file and the
 * shared worlds file. KillingSpree uses its own data subclass. GetGameModeData looks a mode up in
 * the dictionary, which throws if the mode was never added or if it is called before Awake has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the level and world data of every mode once, from the files in Resources/Data.
/// </summary>
public class GameModeDataManager : MonoBehaviour
{
    private const string WORLDS_FILE = "Data/Worlds";

    private Dictionary<GameMode, GameModeData> gameModesData = new Dictionary<GameMode, GameModeData>();

    private void Awake()
    {
        gameModesData.Add(GameMode.Standard, new GameModeData(GameMode.Standard, "Data/StandardLevels", WORLDS_FILE));
        gameModesData.Add(GameMode.Hostage, new GameModeData(GameMode.Hostage, "Data/HostageLevels", WORLDS_FILE));
        gameModesData.Add(GameMode.Grenade, new GameModeData(GameMode.Grenade, "Data/GrenadeLevels", WORLDS_FILE));
        gameModesData.Add(GameMode.KillingSpree, new KillingSpreeGameModeData(GameMode.KillingSpree, "Data/KillingSpreeLevels", WORLDS_FILE));
    }

    public GameModeData GetGameModeData(GameMode mode)
    {
        return gameModesData[mode];
    }
}
