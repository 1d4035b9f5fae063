/*
 * Builds a scrolling list of a game mode's levels, with a header for each world, and starts the
 * level the player picks. InitializeLevelPicker must run once after the picker is created: it
 * stores the mode, which every later press and the scene choice read, and gives each button a
 * listener holding that level's progress as it was at that moment. A press either loads the room
 * scene at once or first shows a world popup and loads the scene three seconds later. The
 * levelStarting flag then blocks further presses and closing. The picker registers with
 * BackManager in Awake and unregisters in OnDestroy, so the back action closes it the same way the
 * close button does.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists a mode's levels by world with their stars and locks; an unlocked level starts as Play
/// does.
/// </summary>
public class UI_LevelPicker : MonoBehaviour, IBackAction
{
    [SerializeField] private Transform levelsContent;
    [SerializeField] private ScrollRect scrollRect;

    [Header("Prefabs")]
    [SerializeField] private Text worldHeaderPrefab;
    [SerializeField] private Button levelButtonPrefab;
    [SerializeField] private UI_WorldBegin worldBeginPrefab;

    private GameModeData gameModeData;
    /// <summary>
    /// Set by the first accepted level press and never cleared, so a second tap, or a close during
    /// the three-second wait or the scene load, does nothing.
    /// </summary>
    private bool levelStarting;

    private void Awake()
    {
        Singleton<BackManager>.instance.RegisterObject(this);
    }

    public void InitializeLevelPicker(GameModeData modeData)
    {
        gameModeData = modeData;
        GameModeProgress progress = Singleton<GameProgress>.instance.GetProgress(modeData.GameMode);

        foreach (WorldData world in modeData.GetWorlds())
        {
            Text header = Instantiate(worldHeaderPrefab, levelsContent);
            header.text = world.worldName;

            foreach (LevelData level in modeData.GetWorldLevels(world.worldId))
            {
                // Read once here and captured by the listener below, so progress that changes
                // while the picker is open does not change this button's lock or stars.
                LevelProgress levelProgress = progress.GetLevelStatus(level.absoluteLevelId);

                Button levelButton = Instantiate(levelButtonPrefab, levelsContent);
                levelButton.name = "Level_" + level.absoluteLevelId;
                // The label shows levelId, while the object name uses absoluteLevelId, which is
                // also the key progress is read with.
                levelButton.transform.FindDeepChild("LevelNumber").GetComponent<Text>().text = level.levelId.ToString();
                // The score is shown over a fixed 3, so a levelScore of 2 reads as 2/3.
                levelButton.transform.FindDeepChild("Stars").GetComponent<Text>().text = levelProgress.levelScore + "/3";
                levelButton.transform.FindDeepChild("Lock").gameObject.SetActive(levelProgress.isLocked);
                // level and levelProgress are declared inside the loops, so each listener keeps
                // its own button's values rather than the last ones.
                levelButton.onClick.AddListener(() => OnLevelButtonPressed(level, levelProgress));
            }
        }

        // Scrolled to the end after the last level of the mode, then the request is used up.
        if (MainMenuController.scrollToBottomOpenedPicker)
        {
            // For a vertical ScrollRect, 0 is the bottom of the normalized range and 1 is the top.
            scrollRect.verticalNormalizedPosition = 0f;
            MainMenuController.scrollToBottomOpenedPicker = false;
        }
    }

    private void OnLevelButtonPressed(LevelData level, LevelProgress levelProgress)
    {
        // Locked buttons still receive clicks; this check filters them out, together with any
        // press that comes after a level has started.
        if (levelProgress.isLocked || levelStarting)
        {
            return;
        }

        levelStarting = true;
        Singleton<AudioController>.instance.Play("snd_button");
        // Game data is set before the path splits, so it is ready both for the popup and for the
        // room scene.
        GameplayeHelper.InitializeGameData(gameModeData.GameMode, level);

        if (GameplayeHelper.NeedShowPapers(level))
        {
            UI_WorldBegin worldPopup = Instantiate(worldBeginPrefab);
            worldPopup.InitializePanel(level.worldId);
            // The coroutine runs on this picker, so destroying the picker would stop the load;
            // OnCloseButtonPressed refuses to do that while levelStarting is set.
            StartCoroutine(GoToGameRoomDelayed());
            return;
        }

        LoadingCanvasController.LoadScene(GetRoomScene());
    }

    private IEnumerator GoToGameRoomDelayed()
    {
        yield return new WaitForSeconds(3f);

        LoadingCanvasController.LoadScene(GetRoomScene());
    }

    private string GetRoomScene()
    {
        // Only KillingSpree has its own room; every other mode loads GameRoom.
        return gameModeData.GameMode == GameMode.KillingSpree ? "KillingSpreeGameModeRoom" : "GameRoom";
    }

    public void OnCloseButtonPressed()
    {
        if (levelStarting)
        {
            return;
        }

        Singleton<AudioController>.instance.Play("snd_button");
        Destroy(gameObject);
    }

    public void OnBackAction()
    {
        OnCloseButtonPressed();
    }

    private void OnDestroy()
    {
        Singleton<BackManager>.instance.UnregisterObject(this);
    }
}
