using UnityEngine;

/// <summary>
/// Spawns a level's prefab, found in Resources as Levels/{mode}/Level_{absolute id}.
/// </summary>
public class LevelsFactory
{
    private const string LEVELS_PATH = "Levels/";

    public static LevelsFactory LevelsBuilder = new LevelsFactory();

    public GameObject SpawnLevel(GameMode mode, int absoluteLevelId)
    {
        return Object.Instantiate(Resources.Load<GameObject>(LEVELS_PATH + mode + "/Level_" + absoluteLevelId));
    }
}
