/*
 * Drives the main menu scene. On Awake it finds child UI pieces, picks a canvas scaling mode from
 * the aspect ratio, shows world artwork and the skin preview, fills in the standard-mode star
 * text, handles background music, and registers with BackManager. Button handlers open panels or
 * per-mode level pickers, or start the standard game at the last unlocked level. Static fields let
 * other code ask the menu, on its next Start, to open the picker for a given mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class MainMenuController : MonoBehaviour, IBackAction
{
    /// <summary>
    /// The world number is appended, so world 3 loads
    /// 'Prefabs/MainMenuWorldsArtworks/Artwork_World_3'.
    /// </summary>
    private const string worldArtworkPath = "Prefabs/MainMenuWorldsArtworks/Artwork_World_";

    private Transform worldArtworkOrigin;
    private Text progressText;
    private MoneyPanelController moneyPanelController;

    [Header("Components")]
    public Image skinPreviewImage;

    [Header("Prefabs")]
    [SerializeField]
    private UI_LevelPicker levelPickerPrefab;
    [SerializeField]
    private UI_WorldBegin worldBeginPrefab;

    /// <summary>
    /// These fields are static, so their values persist across scene loads; Start reads
    /// hasToOpenPicker and modeFinished.
    /// </summary>
    public static bool hasToOpenPicker = false;
    public static bool scrollToBottomOpenedPicker = false;
    public static GameMode modeFinished;

    private void Awake()
    {
        // DefineConnections must run first, because LoadWorldArtwork needs worldArtworkOrigin and
        // SetNormalModeLevelsProgress needs progressText.
        DefineConnections();
        SetScreenMatchMode();
        LoadWorldArtwork();
        SetSkinPreview();
        SetNormalModeLevelsProgress();
        PlayBackgroundMusic();

        // This registration is paired with UnregisterObject in OnDisable.
        Singleton<BackManager>.instance.RegisterObject(this);

        RODO.TryOpenRODOPanel();
    }

    private void Start()
    {
        // Start runs after every Awake in the scene, so the menu is fully set up before the picker
        // is created.
        if (hasToOpenPicker)
        {
            UI_LevelPicker picker = Instantiate(levelPickerPrefab);
            picker.InitializeLevelPicker(Singleton<GameModeDataManager>.instance.GetGameModeData(modeFinished));
        }
    }

    private void DefineConnections()
    {
        // Children are located by name, so these names must match the prefab hierarchy.
        worldArtworkOrigin = transform.FindDeepChild("MainPanelMask");
        progressText = transform.FindDeepChild("MainLevelProgress").GetComponent<Text>();
        moneyPanelController = FindObjectOfType<MoneyPanelController>();
    }

    public void SetNormalModeLevelsProgress()
    {
        // Three stars per level: 30 levels give a maximum of 90, shown as '…/90'.
        int maxModeStars = Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Standard).OverallLevels * 3;

        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard).GetStarsInMode();

        progressText.text = starsEarned.ToString() + "/" + maxModeStars;
    }

    private void SetScreenMatchMode()
    {
        // The cast to float comes first; integer division would give 0 for any portrait screen.
        float screenAspectRatio = (float)Screen.width / Screen.height;
        float bottomAspectRatio = 9f / 16f;

        // 1080x1920 gives exactly 0.5625, equal to 9/16, so the scaler matches height (1).
        // Narrower screens such as 1080x2340 (about 0.46) match width (0).
        if (screenAspectRatio >= bottomAspectRatio)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
    }

    public void OnOptionsButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        Instantiate(Resources.Load("Prefabs/UI/OptionsPanel"));
    }

    public void OnPlayButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        // The last unlocked standard level is looked up by absolute id; if no LevelData comes
        // back, the player is sent to the level picker instead.
        LevelProgress userLastUnlockedLevel = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard).LastUnlockedLevel();

        LevelData lastUnlockedLevel = Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Standard).GetLevel(userLastUnlockedLevel.absoluteLevelId);

        if (lastUnlockedLevel != null)
        {
            // Game data is set before either path below loads GameRoom.
            GameplayeHelper.InitializeGameData(GameMode.Standard, lastUnlockedLevel);

            // When the level needs the world-intro papers, the intro popup is shown and the scene
            // load waits three seconds in GoToGameRoomDelayed; otherwise GameRoom loads at once.
            if (GameplayeHelper.NeedShowPapers(lastUnlockedLevel))
            {
                // Show world begin
                UI_WorldBegin worldPopup = Instantiate(worldBeginPrefab);
                worldPopup.InitializePanel(lastUnlockedLevel.worldId);

                StartCoroutine(GoToGameRoomDelayed());

                return;
            }

            LoadingCanvasController.LoadScene("GameRoom");

        }
        else
        {
            OnLevelsButtonPressed();
        }
    }

    private IEnumerator GoToGameRoomDelayed()
    {
        yield return new WaitForSeconds(3f);

        LoadingCanvasController.LoadScene("GameRoom");
    }

    public void OnLevelsButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        UI_LevelPicker picker = Instantiate(levelPickerPrefab);
        picker.InitializeLevelPicker(Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Standard));
    }

    public void OnSkinsButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        if (NotchFinder.IsNotch())
        {
            Instantiate(Resources.Load("Prefabs/UI/SkinsPanel/SkinsPanelNotchAdjusted"));

        } else {
            Instantiate(Resources.Load("Prefabs/UI/SkinsPanel/SkinsPanel"));

        }
    }

    public void OnHostageButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        UI_LevelPicker picker = Instantiate(levelPickerPrefab);
        picker.InitializeLevelPicker(Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Hostage));
    }

    public void OnKillingSpreeButtonPressed()
    {
        // The 'new' tag is cleared the first time: the flag is saved as false so the tag stays
        // hidden in later sessions, and the visible tag is animated out.
        if (Singleton<UserPreferences>.instance.playerData.showNewTagOnKillingSpreeGameMode)
        {
            Singleton<UserPreferences>.instance.playerData.showNewTagOnKillingSpreeGameMode = false;
            Singleton<UserPreferences>.instance.Save();

            FindObjectOfType<KillingSpreeButtonMainMenu>().DisappearNewTag();
        }

        Singleton<AudioController>.instance.Play("snd_button");

        UI_LevelPicker picker = Instantiate(levelPickerPrefab);
        picker.InitializeLevelPicker(Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.KillingSpree));
    }

    public void OnGrenadesButtonPressed()
    {
        // Same one-time clearing as the killing-spree button, using the grenade button's flag and
        // tag.
        if (Singleton<UserPreferences>.instance.playerData.showNewTagOnBombsGameMode)
        {
            Singleton<UserPreferences>.instance.playerData.showNewTagOnBombsGameMode = false;
            Singleton<UserPreferences>.instance.Save();

            FindObjectOfType<GrenadesButtonMainMenu>().DisappearNewTag();
        }

        Singleton<AudioController>.instance.Play("snd_button");

        UI_LevelPicker picker = Instantiate(levelPickerPrefab);
        picker.InitializeLevelPicker(Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Grenade));
    }

    private void LoadWorldArtwork()
    {
        int worldId = GetLastUnlockedWorld();

        // The artwork prefab is loaded from Resources and parented under the main panel mask.
        Instantiate(Resources.Load(worldArtworkPath + worldId.ToString()), worldArtworkOrigin);
    }

    public void SetSkinPreview()
    {
        // The sprite name is built from the current skin id, so an id X loads the resource
        // 'X_skin_main_panel'.
        string skinName = Singleton<SkinsManager>.instance.GetCurrentSkinData().skinId + "_skin_main_panel";
        skinPreviewImage.sprite = Resources.Load<Sprite>(skinName);
    }

    private int GetLastUnlockedWorld()
    {
        LevelProgress userLastUnlockedLevel = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard).LastUnlockedLevel();

        GameModeData normalGameMode = Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Standard);

        LevelData lastUnlockedLevel = normalGameMode.GetLevel(userLastUnlockedLevel.absoluteLevelId);

        // When no level matches the last unlocked id, the last world of the standard mode is used.
        if (lastUnlockedLevel == null)
        {
            return normalGameMode.GetLastWorld().worldId;
        }

        return lastUnlockedLevel.worldId;
    }

    private void PlayBackgroundMusic()
    {
        // Music already playing from an earlier scene keeps going. Its low-pass filter is reset,
        // and its volume is set back to 1 only if music is enabled in the saved data.
        if (!Singleton<AudioController>.instance.IsBackgroundPlaying())
        {
            Singleton<AudioController>.instance.PlayBackgroundMusicInLoop();
        }
        else
        {
            Singleton<AudioController>.instance.ResetBackgroundLowPassFilter();

            if (Singleton<UserPreferences>.instance.playerData.music)
            {
                Singleton<AudioController>.instance.SetBackgroundVolume(1f, 0f);
            }
        }
    }

    public void OnDisable()
    {
        Singleton<BackManager>.instance.UnregisterObject(this);
    }

    public void OnBackAction()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}
