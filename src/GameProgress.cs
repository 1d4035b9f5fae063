/*
 * A singleton that builds one GameModeProgress per mode in Awake, each loading or creating its
 * save file. It routes progress queries and level completions to the matching mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameProgress : Singleton<GameProgress>
{

    Dictionary<GameMode, GameModeProgress> gameModesProgress = new Dictionary<GameMode, GameModeProgress>();

    void Awake()
    {
        gameModesProgress.Add(GameMode.Standard, GameModeProgress.Build(GameMode.Standard));
        gameModesProgress.Add(GameMode.Hostage, GameModeProgress.Build(GameMode.Hostage));
        gameModesProgress.Add(GameMode.Grenade, GameModeProgress.Build(GameMode.Grenade));
        gameModesProgress.Add(GameMode.KillingSpree, GameModeProgress.Build(GameMode.KillingSpree));
    }

    public GameModeProgress GetProgress (GameMode mode)
    {
        // An unregistered mode is logged, but the indexer below still throws KeyNotFoundException.
        if (!gameModesProgress.ContainsKey(mode))
            Debug.LogError("GAME MODE PROGRESS NO INITIALIZED: " + mode);

        return gameModesProgress[mode];
    }

    public void SetProgress(GameMode mode, int level, int score)
    {
        GetProgress(mode).CompleteLvl(level, score);
    }
}
