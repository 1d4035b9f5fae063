/*
 * Runs one level of the killing spree mode. It loads level data, builds the room and HUD, then
 * spawns enemy and hostage targets at random spawn points following the level's spawn sequence,
 * reacting to global game actions. Kills, timer end, running out of bullets, losing all hearts and
 * hostage deaths each lead to a win or lose panel. The isGameExiting and specialPanelVisible flags
 * gate most handlers, so events are ignored once a panel is up or a scene change starts. Handlers
 * are registered in Awake and removed in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using CustomAnalytics;

public class KillingSpreeGameController : MonoBehaviour
{
    private const float targetStayTime = 3f;
    private const float targetSpawnDelay = 0.5f;
    private const float vanishingCorpsTime = 0.7f;

    [SerializeField] private KillingSpreeGameRoomUIController gameRoomUI = null;
    [SerializeField] private EndPanelsFactory endPanelsFactory = null;
    [SerializeField] private EnemiesSkinsSetter skinsSetter = null;
    [SerializeField] private TargetSpawnsManager targetSpawnsManager = null;

    [Header("Prefabs")]
    [SerializeField] private UI_WorldBegin worldBeginPrefab = null;

    private SinglePlayerGameData gameData;
    private LevelDataKillingSpreeMode levelData;
    private int sequenceIndex;
    private int enemiesKilled;
    private int enemiesDisappearedCount;
    /// <summary>
    /// Value of enemiesDisappearedCount at which a kill or disappearance queues no new spawn; -1
    /// means none pending.
    /// </summary>
    private int dontSpawnNextTargetOnKill = -1;
    /// <summary>
    /// Holds only the latest spawn wait; OnReviveUsed stops it before deciding whether to start
    /// another.
    /// </summary>
    private Coroutine waitingToSpawnNextTargetCoroutine;
    private bool isGameExiting;
    private bool specialPanelVisible;
    /// <summary>
    /// False once a scene change starts or a win, lose or hostage panel is shown.
    /// </summary>
    private bool ActionsAllowed { get { return !this.isGameExiting && !this.specialPanelVisible; } }
    public KillingSpreeGameRoomUIController GameRoomUI { get => gameRoomUI; private set => gameRoomUI = value; }

    private void Awake()
    {
        RegisterActions();
        InitializeGameData();
        InitializeGameRoom();
        SpawnLevel();
        targetSpawnsManager.FindTargetSpawns();
        ControlBackgroundMusic();
    }

    private void InitializeGameData()
    {
        // With no mode selected yet, the shared data is first initialized for killing spree with
        // argument 1.
        if (Singleton<Globals>.instance.gameData.Mode.Equals(GameMode.Non))
        {
            GameplayeHelper.InitializeGameData(GameMode.KillingSpree, 1);
        }
        gameData = Singleton<Globals>.instance.gameData;
        // The as-cast yields null if the stored level data is of another type.
        levelData = gameData.LevelData as LevelDataKillingSpreeMode;
    }

    private void InitializeGameRoom()
    {
        GameRoomUI.Lifes.SetHeartsCount(GameData.PLAYER_LIFES);
        GameRoomUI.Bullets.SetBulletsCount(levelData.bulletsOnStart, 0);
        GameRoomUI.EnemiesKilled.SetTarget(levelData.enemiesToKill);
        GameRoomUI.EnemiesKilled.SetCurrentCount(0);
        GameRoomUI.Timer.SetTimer(levelData.levelTime);
    }

    private void SpawnLevel()
    {
        LevelsFactory.LevelsBuilder.SpawnLevel(this.gameData.Mode, this.gameData.LevelData.absoluteLevelId);
        skinsSetter.SetEnemiesSkins(gameData.LevelData.worldId);
    }

    private void RegisterActions()
    {
        GameActions.OnPlayerShoot.Register(OnPlayerShoot);
        GameActions.OnPlayerLostLife.Register(OnPlayerLostLife);
        GameActions.OnTargetDisappear.Register(OnTargetDisappear);
        GameActions.OnSpecificEnemyDie.Register(OnEnemyDie);
        GameActions.OnHostageDie.Register(OnHostageDie);
        GameActions.OnReviveUsed.Register(OnReviveUsed);
        GameActions.OnRestartLevel.Register(OnRestartLevel);
        GameActions.OnBulletDestroyed.Register(OnBulletDestroyed);
        GameActions.OnTimeEnd.Register(OnTimeEnd);
        GameActions.OnPlayNext.Register(OnNextLevel);
        GameActions.OnBackToMenu.Register(OnBackToMenu);
        GameActions.OnSkipLevel.Register(OnSkipLevel);
    }

    private void UnregisterActions()
    {
        GameActions.OnPlayerShoot.Unregister(OnPlayerShoot);
        GameActions.OnPlayerLostLife.Unregister(OnPlayerLostLife);
        GameActions.OnTargetDisappear.Unregister(OnTargetDisappear);
        GameActions.OnSpecificEnemyDie.Unregister(OnEnemyDie);
        GameActions.OnHostageDie.Unregister(OnHostageDie);
        GameActions.OnReviveUsed.Unregister(OnReviveUsed);
        GameActions.OnRestartLevel.Unregister(OnRestartLevel);
        GameActions.OnBulletDestroyed.Unregister(OnBulletDestroyed);
        GameActions.OnTimeEnd.Unregister(OnTimeEnd);
        GameActions.OnPlayNext.Unregister(OnNextLevel);
        GameActions.OnBackToMenu.Unregister(OnBackToMenu);
        GameActions.OnSkipLevel.Unregister(OnSkipLevel);
    }

    public IEnumerator Start()
    {
        // Input stays off for the first half second; the timer and the first target start only
        // after it.
        GameActions.OnInputEnableChanged.Rise(false);
        yield return new WaitForSeconds(0.5f);
        GameRoomUI.Timer.StartTimer();
        GameActions.OnInputEnableChanged.Rise(true);
        SpawnNextTarget();
    }

    private void OnPlayerShoot()
    {
        GameRoomUI.Bullets.UseBullet();
        Singleton<AudioController>.instance.Play("snd_shot");
        // Firing the last bullet disables input; the level-end check runs later, from
        // OnBulletDestroyed.
        if (GameRoomUI.Bullets.BulletsLeft <= 0)
        {
            GameActions.OnInputEnableChanged.Rise(false);
        }
    }

    private void SpawnNextTarget()
    {
        if (ActionsAllowed == false)
        {
            return;
        }

        // The sequence repeats: with 4 entries, the fifth spawn uses entry 0 again.
        var nextTargetToSpawn = levelData.spawnSequence[sequenceIndex % levelData.spawnSequence.Count];
        sequenceIndex++;

        if (nextTargetToSpawn == KillingSpreeSpawnTargetType.Enemy)
        {
            targetSpawnsManager.GetRandomEnemySpawn().SpawnEnemy(targetStayTime);
        }
        else if (nextTargetToSpawn == KillingSpreeSpawnTargetType.Hostage)
        {
            targetSpawnsManager.GetRandomHostageSpawn().SpawnHostage(targetStayTime);
            // A hostage is placed together with the next entry, which is taken at once.
            SpawnNextTarget();
        }
        else if (nextTargetToSpawn == KillingSpreeSpawnTargetType.DoubleEnemy)
        {
            // Makes the first of the pair to leave skip spawning: with the count at 4 the marker
            // is 5, the first leaving makes 5 and is skipped, the second makes 6 and spawns the
            // next target.
            this.dontSpawnNextTargetOnKill = enemiesDisappearedCount + 1;
            targetSpawnsManager.GetRandomEnemySpawn().SpawnEnemy(targetStayTime);
            targetSpawnsManager.GetRandomEnemySpawn().SpawnEnemy(targetStayTime);
        }
    }
    
    public void OnNextLevel()
    {
        // Set first so no spawns or end panels start while the next scene loads.
        this.isGameExiting = true;
        var nextLevel = GameplayeHelper.GetNextLevel(this.gameData);
        if (nextLevel != null)
        {
            GameplayeHelper.InitializeGameData(this.gameData.Mode, nextLevel);
            if (GameplayeHelper.NeedShowPapers(nextLevel))
            {
                UI_WorldBegin uiWorldPapers = Instantiate(worldBeginPrefab);
                uiWorldPapers.InitializePanel(nextLevel.worldId);
                // The papers panel stays for three realtime seconds before the room loads.
                StartCoroutine(GoToGameRoomDelayed());
            }
            else
            {
                LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
            }
        }
        else
        {
            // With no next level, play returns to the main menu.
            MainMenuController.scrollToBottomOpenedPicker = true;
            OnBackToMenu();
        }
    }

    public void OnBackToMenu()
    {
        this.isGameExiting = true;
        // Time scale 0 freezes scaled timers while the menu scene loads.
        TimeManager.SetTimeScale(0);
        GameActions.OnInputEnableChanged.Rise(false);
        Singleton<AudioController>.instance.Play("snd_button");
        LoadingCanvasController.LoadScene("MainMenu");
    }

    private IEnumerator GoToGameRoomDelayed()
    {
        yield return new WaitForSecondsRealtime(3f);
        LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
    }

    private void OnTimeEnd()
    {
        CheckFinishGameConditions();
    }

    private void OnEnemyDie(GameObject enemy)
    {
        enemiesKilled++;
        GameRoomUI.EnemiesKilled.IncrementCurrentCount();
        // Reaching the kill target wins at once; the corpse stays and no further target is queued.
        if (enemiesKilled == levelData.enemiesToKill)
        {
            FinishGame();
            return;
        }
        // Kills and timeouts share this counter, so the double-enemy marker applies to whichever
        // comes first.
        enemiesDisappearedCount++;
        
        // Frees the spawn point and removes the corpse after 0.7 s; the next target waits the same
        // 0.7 s.
        enemy.GetComponentInParent<TargetSpawnElement>().itsTargetSpawn.ClearSpawn();
        enemy.GetComponentInParent<TargetSpawnElement>().DisappearCorpseInTime(vanishingCorpsTime);
        if (enemiesDisappearedCount != dontSpawnNextTargetOnKill)
        {
            this.waitingToSpawnNextTargetCoroutine = StartCoroutine(WaitToSpawnNextTarget(vanishingCorpsTime));
        }
    }

    private void OnTargetDisappear()
    {
        enemiesDisappearedCount++;
        if (enemiesDisappearedCount != dontSpawnNextTargetOnKill)
        {
            // A target left without being shot; the next one follows 0.5 s later.
            this.waitingToSpawnNextTargetCoroutine = StartCoroutine(WaitToSpawnNextTarget(targetSpawnDelay));
        }
    }

    private IEnumerator WaitToSpawnNextTarget(float time)
    {
        // A realtime wait still ends when time scale is 0; SpawnNextTarget checks ActionsAllowed
        // itself.
        yield return new WaitForSecondsRealtime(time);
        SpawnNextTarget();
    }

    private void OnPlayerLostLife()
    {
        if (ActionsAllowed == false)
        {
            return;
        }

        GameRoomUI.Lifes.UseHeart();

        // Dropping to one heart and to none play different sounds.
        if (GameRoomUI.Lifes.LifesLeft == 1)
        {
            Singleton<AudioController>.instance.Play("snd_lose_heart_1");
        }
        if (GameRoomUI.Lifes.LifesLeft == 0)
        {
            Singleton<AudioController>.instance.Play("snd_lose_heart_2");
        }

        if (GameRoomUI.Lifes.LifesLeft <= 0)
        {
            OnLoseNoLifes();
            return;
        }
    }

    private void OnLoseNoLifes()
    {
        if (ActionsAllowed == false)
        {
            return;
        }

        DestroyAllBullets();
        // Blocks later timer, bullet and hostage events while the lose panel is open; OnReviveUsed
        // clears it.
        specialPanelVisible = true;
        GameRoomUI.Timer.StopTimer();
        bool canBeSkipped = GameplayeHelper.CanLevelBeSkipped(this.gameData.Mode, this.gameData.LevelData);
        endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.NoLifes, true, canBeSkipped);
        PlayDeadSound();
        Singleton<AudioController>.instance.Play("snd_lose");
        GameActions.OnInputEnableChanged.Rise(false);
    }

    private void PlayDeadSound()
    {
        string DEAD_SOUND_PRE = "snd_death_good_guy_";
        int soundType = Random.Range(1, Singleton<AudioController>.instance.CalculateSoundCount(DEAD_SOUND_PRE));
        Singleton<AudioController>.instance.Play(DEAD_SOUND_PRE + soundType);
    }

    private void OnBulletDestroyed()
    {
        // Grenades raise this event too; once no bullets are left, each one rechecks the end
        // conditions.
        if (GameRoomUI.Bullets.BulletsLeft <= 0)
        {
            CheckFinishGameConditions();
        }
    }

    private void CheckFinishGameConditions()
    {
        if (ActionsAllowed == false)
        {
            return;
        }

        // Any star counts as a win; zero stars shows the not-enough-kills panel with kills so far,
        // the minimum needed and the full target.
        int starsGained = StarsCalculator.CalculateKillingSpreeStars(levelData, enemiesKilled);

        if (starsGained > 0)
        {
            FinishGame();
        }
        else
        {
            this.specialPanelVisible = true;
            GameActions.OnInputEnableChanged.Rise(false);
            DestroyAllBullets();
            bool canBeSkipped = GameplayeHelper.CanLevelBeSkipped(this.gameData.Mode, this.gameData.LevelData);
            var losePanel = endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.NotEnoughKills, true, canBeSkipped);
            losePanel.GetComponent<UI_LosePanel_NotEnoughKills>().SetTexts(enemiesKilled, StarsCalculator.GetMinKillsForKillingSpreeWin(this.levelData), this.levelData.enemiesToKill);
            Singleton<AudioController>.instance.Play("snd_lose");
        }
    }

    private void OnHostageDie()
    {
        if (ActionsAllowed == false)
        {
            return;
        }

        // Timer and input stop at once; the lose panel follows 1.5 scaled seconds later in
        // WaitForActionOnHostageDie.
        this.specialPanelVisible = true;
        GameActions.OnInputEnableChanged.Rise(false);
        GameRoomUI.Timer.StopTimer();
        Singleton<AudioController>.instance.Play("snd_death_hostage");
        StartCoroutine(WaitForActionOnHostageDie());
    }

    private void OnReviveUsed()
    {
        // Restores full hearts, starting bullets and the full level time, while kills and the
        // sequence position are kept.
        GameActions.OnInputEnableChanged.Rise(true);
        specialPanelVisible = false;
        GameRoomUI.Lifes.SetHeartsCount(GameData.PLAYER_LIFES);
        GameRoomUI.Bullets.SetBulletsCount(levelData.bulletsOnStart, 0);
        GameRoomUI.Timer.SetTimer(levelData.levelTime);
        GameRoomUI.Timer.StartTimer();

        if (waitingToSpawnNextTargetCoroutine != null)
        {
            StopCoroutine(waitingToSpawnNextTargetCoroutine);
        }

        // A new target is queued only if no spawn element is left in the scene, which keeps a
        // revive from adding a second live target.
        if (IsAnyTargetSpawnElementActive() == false)
        {
            waitingToSpawnNextTargetCoroutine = StartCoroutine(WaitToSpawnNextTarget(targetSpawnDelay));
        }

        // If kills already reached the target, the flags are cleared so FinishGame passes its
        // guard and shows the win panel.
        if (this.enemiesKilled >= levelData.enemiesToKill)
        {
            this.isGameExiting = false;
            this.specialPanelVisible = false;
            this.FinishGame();
        }
    }

    private IEnumerator WaitForActionOnHostageDie()
    {
        yield return new WaitForSeconds(1.5f);
        DestroyAllBullets();
        bool canBeSkipped = GameplayeHelper.CanLevelBeSkipped(this.gameData.Mode, this.gameData.LevelData);
        endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.HostageDead, true, canBeSkipped);
        Singleton<AudioController>.instance.Play("snd_lose");
    }

    private void FinishGame()
    {
        if (ActionsAllowed == false)
        {
            return;
        }

        DestroyAllBullets();
        GameRoomUI.Timer.StopTimer();
        specialPanelVisible = true;
        GameActions.OnInputEnableChanged.Rise(false);
        StartCoroutine(ShowWinPanel());
    }

    private IEnumerator ShowWinPanel()
    {
        var gameModeData = Singleton<GameModeDataManager>.instance.GetGameModeData(this.gameData.Mode);
        var prevPlayerLevelProgress = Singleton<GameProgress>.instance.GetProgress(this.gameData.Mode).GetLevelStatus(this.gameData.LevelData.absoluteLevelId);
        bool lastWorldLevel = gameModeData.IsLastWorldLevel(this.gameData.LevelData.absoluteLevelId);
        // Rewards are judged against progress saved before this run; firstComplete means the level
        // was still locked, and world-end gems are paid only then, on the world's last level.
        bool firstComplete = prevPlayerLevelProgress.isLocked;
        int starsGain = StarsCalculator.CalculateKillingSpreeStars(levelData, enemiesKilled);
        int moneyGain = GameplayeHelper.GetWonMoney(prevPlayerLevelProgress.levelScore, starsGain);
        int gemsGain = 0;
        PlayerCurrency.AddMoney(moneyGain);
        if (lastWorldLevel && firstComplete)
        {
            gemsGain = GameData.GEMS_FOR_WORLD_END;
            PlayerCurrency.AddGems(GameData.GEMS_FOR_WORLD_END);
        }

        // Progress and counters are saved before the two-second wait, so leaving during it keeps
        // the reward.
        Singleton<GameProgress>.instance.SetProgress(this.gameData.Mode, gameData.LevelData.absoluteLevelId, starsGain);
        Singleton<UserPreferences>.instance.playerData.levelsCompleted++;
        Singleton<UserPreferences>.instance.Save();

        yield return new WaitForSeconds(2f);
        UI_WinPanel winPanel = endPanelsFactory.CreateWinPanel();
        Singleton<AudioController>.instance.Play("snd_win");
        winPanel.Initialize(starsGain, moneyGain, gemsGain);
    }

    private void OnRestartLevel()
    {
        this.isGameExiting = true;
        GameActions.OnInputEnableChanged.Rise(false);
        // With an ads discount panel open, the reload waits until it closes, checking every half
        // realtime second.
        if (FindObjectOfType<UI_AdsDiscountPanel>() != null)
        {
            StartCoroutine(this.DelayReloadSceneOnDiscountPanel());
        }
        else
        {
            LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
        }
    }

    private void OnDestroy()
    {
        UnregisterActions();
    }

    private void DestroyAllBullets()
    {
        BulletBehaviour[] bullets = FindObjectsOfType<BulletBehaviour>();
        foreach (var bullet in bullets)
        {
            Destroy(bullet.gameObject);
        }
    }

    private void ControlBackgroundMusic()
    {
        // Music is turned down and muffled only if it is already playing.
        if (Singleton<AudioController>.instance.IsBackgroundPlaying())
        {
            float NEW_VOLUME = .37f;
            float NEW_FILTER = 1610f;
            Singleton<AudioController>.instance.SetBackgroundVolume(NEW_VOLUME);
            Singleton<AudioController>.instance.SetBackgroundLowPassFilter(NEW_FILTER);
        }
    }

    private bool IsAnyTargetSpawnElementActive()
    {
        if (FindObjectsOfType<TargetSpawnElement>().Length != 0)
        {
            return true;
        }
        return false;
    }

    private IEnumerator DelayReloadSceneOnDiscountPanel()
    {
        WaitForSecondsRealtime waitAction = new WaitForSecondsRealtime(0.5f);

        while (FindObjectOfType<UI_AdsDiscountPanel>() != null)
        {
            yield return waitAction;
        }

        LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
    }

    private void OnSkipLevel()
    {
        // Too few gems opens the purchase panel; otherwise gems are spent, the level is saved with
        // zero stars and counted as completed, and play moves on as after a win.
        if(PlayerCurrency.Gems < GameData.SKIP_LEVEL_PRICE)
        {
            UI_IAPPanel.CrateIAPPanel();
            AnalyticsController.OnSkipLevelDenied();
            return;
        }

        PlayerCurrency.ConsumeGems(GameData.SKIP_LEVEL_PRICE);
        Singleton<GameProgress>.instance.SetProgress(this.gameData.Mode, this.gameData.LevelData.absoluteLevelId, 0);
        Singleton<UserPreferences>.instance.playerData.levelsCompleted++;
        Singleton<UserPreferences>.instance.Save();
        OnNextLevel();
        AnalyticsController.OnSkipLevelGranted();
    }
}
