/*
 * Boot-scene start-up: creates the core singletons in a fixed order, counts this launch in saved
 * player data, waits one second, and then hands off to the main menu through the loading
 * transition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneController : MonoBehaviour
{
    IEnumerator Start()
    {

        InitSingletons();

        IncrementGamesRuns();

        yield return new WaitForSeconds(1f);

        LoadingCanvasController.LoadScene("MainMenu");
    }

    private void InitSingletons()
    {
        _ = Singleton<UserPreferences>.instance;
        _ = Singleton<Globals>.instance;
        _ = Singleton<LanguageController>.instance;
        _ = Singleton<SkinsManager>.instance;
        _ = Singleton<AudioController>.instance;
        _ = Singleton<GameModeDataManager>.instance;
        _ = Singleton<GameProgress>.instance;
    }

    protected void IncrementGamesRuns()
    {
        // The incremented run count is written to storage straight away with Save.
        Singleton<UserPreferences>.instance.playerData.gameRuns++;
        Singleton<UserPreferences>.instance.Save();
    }
}
