/*
 * Runs one single-player level: it spawns the level and sets up the hearts and bullets UI from the
 * current game data, then reacts to shared gameplay events until the level is won or lost or the
 * player leaves. Shots, deaths and bullet removals arrive through GameActions, and they are
 * checked against static counters of live enemies and projectiles in flight. Two flags,
 * isGameExiting and specialPanelVisible, gate the end-of-level handlers so that only one end panel
 * is created. Input is switched on and off through OnInputEnableChanged, and scene changes go
 * through LoadingCanvasController.
 */
using System.Collections;
using UnityEngine;


public class GameController : MonoBehaviour, IBackAction
{
	[SerializeField] private GameRoomUIController _gameRoomUI;
	[SerializeField] private EndPanelsFactory endPanelsFactory;
	[SerializeField] private EnemiesSkinsSetter skinsSetter;
	[SerializeField] private TutorialController normalModeTutorialPanel;
	[SerializeField] private TutorialController bombsModeTutorialPanel;

	[Header("Prefabs")]
	[SerializeField] private UI_WorldBegin worldBeginPrefab;
	[Header("Factory")]
	[SerializeField] private ModeUnlockedFactory ModeUnlockedFactory;

	/// <summary>
	/// Replaced in Awake by the gender of the equipped skin.
	/// </summary>
	private Gender characterGender = Gender.Male;

	/// <summary>
	/// Kept from Awake so that a revive can refill the bullet UI to the level's starting counts.
	/// </summary>
	private int initialBullets;
	private int initialGoldBullets;

	private SinglePlayerGameData gameData;

	/// <summary>
	/// Set once the scene is being left through restart, menu or next level; it is not cleared
	/// again here.
	/// </summary>
	private bool isGameExiting;
	/// <summary>
	/// Set when a win or lose panel is being shown and cleared only by OnReviveUsed.
	/// </summary>
	private bool specialPanelVisible;

	/// <summary>
	/// Every end handler that checks this returns early while a panel is up or the scene is
	/// exiting, so a second win or loss signal cannot stack another panel.
	/// </summary>
	private bool ActionsAllowed => !isGameExiting && !specialPanelVisible;

	public GameRoomUIController GameRoomUI { get => _gameRoomUI; private set => _gameRoomUI = value; }


	/// <summary>
	/// Order matters: handlers are registered before anything can raise events, game data must
	/// exist before bullet counts, the room UI and the level are built from it, and the UI is
	/// filled before the level spawns.
	/// </summary>
	public void Awake()
	{
		Singleton<BackManager>.instance.RegisterObject(this);
		RegisterActions();
		InitialzieGameData();
		InitializeBulletsCount();
		InitializeGameRoom();
		SpawnLevel();
		ControlBackgroundMusic();

		// These static flags may still be true from the previous level, so they are reset so
		// projectiles in the new level are not destroyed.
		BulletBehaviour.DESTROY_BULLETS = false;
		RocketBehaviour.DESTROY_ROCKETS = false;

		SkinData equippedSkin = Singleton<SkinsManager>.instance.GetSkinData(Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin);
		characterGender = equippedSkin.gender;
	}

	private void SpawnLevel()
	{
		LevelsFactory.LevelsBuilder.SpawnLevel(gameData.Mode, gameData.LevelData.absoluteLevelId);
		skinsSetter.SetEnemiesSkins(gameData.LevelData.worldId);
	}

	private void InitialzieGameData()
	{
		// When no mode was chosen, for example when the scene is opened directly, it falls back to
		// the Standard mode's level 1.
		if (Singleton<Globals>.instance.gameData.Mode.Equals(GameMode.Non))
		{
			GameplayeHelper.InitializeGameData(GameMode.Standard, 1);
		}

		gameData = Singleton<Globals>.instance.gameData;
	}

	private void InitializeBulletsCount()
	{
		initialBullets = gameData.LevelData.AllBullets;
		initialGoldBullets = gameData.LevelData.goldBulletCount;
	}

	/// <summary>
	/// Unity runs this Start as a coroutine: input stays off for half a second, then the tutorial
	/// check turns it back on.
	/// </summary>
	public IEnumerator Start()
	{
		GameActions.OnInputEnableChanged.Rise(false);

		yield return new WaitForSeconds(0.5f);

		StartCoroutine(TryToShowTutorial());
	}

	/// <summary>
	/// Only the first level of world 1 in Standard or Grenade mode shows a tutorial; input is
	/// re-enabled once no TutorialController remains in the scene.
	/// </summary>
	private IEnumerator TryToShowTutorial()
	{
		if (gameData.Mode == GameMode.Standard && gameData.LevelData.worldId == 1 && gameData.LevelData.levelId == 1)
		{
			Object.Instantiate(normalModeTutorialPanel);
			WaitForSeconds tutorialWait = new WaitForSeconds(0.1f);
			// Polls every 0.1 s until the tutorial object destroys itself.
			while (FindObjectOfType<TutorialController>() != null)
			{
				yield return tutorialWait;
			}
		}

		if (gameData.Mode == GameMode.Grenade && gameData.LevelData.worldId == 1 && gameData.LevelData.levelId == 1)
		{
			Object.Instantiate(bombsModeTutorialPanel);
			WaitForSeconds tutorialWait = new WaitForSeconds(0.1f);
			while (FindObjectOfType<TutorialController>() != null)
			{
				yield return tutorialWait;
			}
		}

		GameActions.OnInputEnableChanged.Rise(true);
	}

	private void RegisterActions()
	{
		GameActions.OnPlayerLostLife.Register(OnPlayerLostLife);
		GameActions.OnPlayerShoot.Register(OnPlayerShoot);
		GameActions.OnEnemyDie.Register(OnEnemyDie);
		GameActions.OnHostageDie.Register(OnHostageDie);
		GameActions.OnBulletDestroyed.Register(OnBulletDestroyed);

		GameActions.OnReviveUsed.Register(OnReviveUsed);
		GameActions.OnRestartLevel.Register(OnRestartLevel);
		GameActions.OnBackToMenu.Register(OnBackToMenu);
		GameActions.OnPlayNext.Register(OnNextLevel);
		GameActions.OnSkipLevel.Register(OnSkipLevel);
	}

	private void UnregisterActions()
	{
		GameActions.OnPlayerLostLife.Unregister(OnPlayerLostLife);
		GameActions.OnPlayerShoot.Unregister(OnPlayerShoot);
		GameActions.OnEnemyDie.Unregister(OnEnemyDie);
		GameActions.OnHostageDie.Unregister(OnHostageDie);
		GameActions.OnBulletDestroyed.Unregister(OnBulletDestroyed);

		GameActions.OnReviveUsed.Unregister(OnReviveUsed);
		GameActions.OnRestartLevel.Unregister(OnRestartLevel);
		GameActions.OnBackToMenu.Unregister(OnBackToMenu);
		GameActions.OnPlayNext.Unregister(OnNextLevel);
		GameActions.OnSkipLevel.Unregister(OnSkipLevel);
	}

	private void InitializeGameRoom()
	{
		GameRoomUI.Lifes.SetHeartsCount(GameData.PLAYER_LIFES);
		GameRoomUI.Bullets.SetBulletsCount(initialBullets, initialGoldBullets);
	}

	[ContextMenu("On Lost Life")]
	private void OnPlayerLostLife()
	{
		// Lives are ignored once a panel is up or the scene is exiting, so late hits do not cost
		// hearts.
		if (!ActionsAllowed)
		{
			return;
		}

		GameRoomUI.Lifes.UseHeart();
		if (GameRoomUI.Lifes.LifesLeft == 1)
		{
			Singleton<AudioController>.instance.Play("snd_lose_heart_1");
		}
		if (GameRoomUI.Lifes.LifesLeft == 0)
		{
			Singleton<AudioController>.instance.Play("snd_lose_heart_2");
		}
		// At zero hearts the no-lives lose panel is shown; the 1 and 0 checks above only choose
		// the warning sound.
		if (GameRoomUI.Lifes.LifesLeft <= 0)
		{
			OnLoseNoLifes();
		}
	}

	private void OnLoseNoLifes()
	{
		if (!ActionsAllowed)
		{
			return;
		}

		DestroyAllBullets();

		// Raised before the panel is created so the guard in other handlers already blocks a
		// second end panel.
		specialPanelVisible = true;
		var canBeSkipped = GameplayeHelper.CanLevelBeSkipped(gameData.Mode, gameData.LevelData);
		endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.NoLifes, true, canBeSkipped);
		PlayDeadSound();
		Singleton<AudioController>.instance.Play("snd_lose");
		GameActions.OnInputEnableChanged.Rise(false);
	}

	private void PlayDeadSound()
	{
		string deathSoundBase = "snd_death_good_guy_";
		int randomDeathSoundID = Random.Range(1, Singleton<AudioController>.instance.CalculateSoundCount(deathSoundBase));
		Singleton<AudioController>.instance.Play(deathSoundBase + randomDeathSoundID);
	}

	[ContextMenu("On Shoot")]
	private void OnPlayerShoot()
	{
		GameRoomUI.Bullets.UseBullet();
		// Grenade mode plays no shot sound here.
		if (gameData.Mode != GameMode.Grenade)
		{
			Singleton<AudioController>.instance.Play("snd_shot");
		}
		// Running out of ammo only blocks further shots; the loss is decided in OnBulletDestroyed
		// once the last projectile is gone, so a final shot can still win.
		if (GameRoomUI.Bullets.BulletsLeft <= 0)
		{
			GameActions.OnInputEnableChanged.Rise(false);
		}
	}

	private void OnEnemyDie()
	{
		// ENEMIES_ALIVE is a static counter; nothing happens until it reaches zero.
		if (EnemyController.ENEMIES_ALIVE > 0)
		{
			return;
		}

		// Tells projectiles still in flight to remove themselves; each removal raises
		// OnBulletDestroyed, which finishes the game when the count hits zero.
		BulletBehaviour.DESTROY_BULLETS = true;
		RocketBehaviour.DESTROY_ROCKETS = true;

		// With nothing in flight the win is immediate; otherwise OnBulletDestroyed completes it.
		if (GetGameModeBulletsExisting() == 0)
		{
			FinishGame();
		}
	}

	private void OnBulletDestroyed()
	{
		// While any bullet, or any grenade in Grenade mode, still exists, the outcome is not
		// decided yet.
		if (GetGameModeBulletsExisting() > 0)
		{
			return;
		}

		// A win here sets specialPanelVisible, so the lose check below returns through its
		// ActionsAllowed guard.
		if (EnemyController.ENEMIES_ALIVE == 0)
		{
			FinishGame();
		}

		// Bullets are still in the magazine, so the player can keep shooting and no loss follows.
		if (GameRoomUI.Bullets.BulletsLeft > 0)
		{
			return;
		}

		OnLoseNoBullets();
	}

	private void OnLoseNoBullets()
	{
		if (!ActionsAllowed)
		{
			return;
		}

		DestroyAllBullets();

		GameActions.OnInputEnableChanged.Rise(false);
		// The hostage loss blocks other handlers at once but shows its panel only after 1.5 s.
		specialPanelVisible = true;

		var canBeSkipped = GameplayeHelper.CanLevelBeSkipped(gameData.Mode, gameData.LevelData);
		endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.NoAmmo, true, canBeSkipped);
		Singleton<AudioController>.instance.Play("snd_lose");

		CustomAnalytics.AnalyticsController.OnAmmunitionDepleted(gameData.LevelData.absoluteLevelId);
	}

	private void OnHostageDie()
	{
		if (!ActionsAllowed)
		{
			return;
		}

		specialPanelVisible = true;

		GameActions.OnInputEnableChanged.Rise(false);
		Singleton<AudioController>.instance.Play("snd_death_hostage");

		StartCoroutine(WaitForActionOnHostageDie());
	}

	IEnumerator WaitForActionOnHostageDie()
	{
		// The delay leaves time before the hostage lose panel appears; the panel is created with
		// false as its second argument, unlike the other lose panels.
		yield return new WaitForSeconds(1.5f);

		DestroyAllBullets();

		var canBeSkipped = GameplayeHelper.CanLevelBeSkipped(gameData.Mode, gameData.LevelData);
		endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.HostageDead, false, canBeSkipped);
		Singleton<AudioController>.instance.Play("snd_lose");
	}

	private void FinishGame()
	{
		if (!ActionsAllowed)
		{
			return;
		}

		// Remaining bullets are removed and input is disabled before the win panel coroutine
		// starts.
		DestroyAllBullets();

		specialPanelVisible = true;
		GameActions.OnInputEnableChanged.Rise(false);
		StartCoroutine(ShowWinPanel());
	}

	IEnumerator ShowWinPanel()
	{
		// Stars are counted before and after saving progress so that crossing an unlock threshold
		// in this win can be detected.
		int starsBeforeWin = 0;
		int starsAfterWin = 0;
		bool modeUnlockedSpawned = false;
		GameMode modeUnlocked = GameMode.Standard;

		GameModeData gameModeData = Singleton<GameModeDataManager>.instance.GetGameModeData(gameData.Mode);
		var progress = Singleton<GameProgress>.instance.GetProgress(gameData.Mode);
		if (gameData.Mode == GameMode.Standard)
		{
			starsBeforeWin = progress.GetStarsInMode();
		}

		var currentLevelProgress = progress.GetLevelStatus(gameData.LevelData.absoluteLevelId);
		var nextLevelProgress = progress.GetLevelStatus(gameData.LevelData.absoluteLevelId + 1);

		bool isLastWorldLevel = gameModeData.IsLastWorldLevel(gameData.LevelData.absoluteLevelId);
		// Gems are granted only the first time the world's last level is cleared, judged by the
		// next level still being locked before progress is saved.
		bool shouldGetGems = nextLevelProgress.isLocked;
		// Stars depend on bullets and hearts left at the moment of the win.
		int starsGain = StarsCalculator.CalculateStars(gameData.LevelData, GameRoomUI.Bullets.BulletsLeft, GameRoomUI.Lifes.LifesLeft);
		// Money is only the difference from the level's stored score, for example a stored 1 and a
		// new 3 give 300 - 100 = 200, while a repeat at equal or lower stars gives 0.
		int moneyGain = GameplayeHelper.GetWonMoney(currentLevelProgress.levelScore, starsGain);
		int gemsGain = 0;

		PlayerCurrency.AddMoney(moneyGain);
		if (isLastWorldLevel && shouldGetGems)
		{
			gemsGain = GameData.GEMS_FOR_WORLD_END;
			PlayerCurrency.AddGems(GameData.GEMS_FOR_WORLD_END);
		}
		// Saved before the second star count so starsAfterWin includes this level's result.
		Singleton<GameProgress>.instance.SetProgress(gameData.Mode, gameData.LevelData.absoluteLevelId, starsGain);
		Singleton<UserPreferences>.instance.playerData.levelsCompleted++;
		Singleton<UserPreferences>.instance.Save();

		if (gameData.Mode == GameMode.Standard)
		{
			starsAfterWin = progress.GetStarsInMode();
			// Only the first threshold crossed, in the order Hostage, Grenade, KillingSpree,
			// triggers an unlock panel, even if one win crosses several.
			if (starsBeforeWin < Singleton<Globals>.instance.starsToUnlockHostages && starsAfterWin >= Singleton<Globals>.instance.starsToUnlockHostages)
			{
				modeUnlockedSpawned = true;
				modeUnlocked = GameMode.Hostage;
			}
			else if (starsBeforeWin < Singleton<Globals>.instance.starsToUnlockGrenades && starsAfterWin >= Singleton<Globals>.instance.starsToUnlockGrenades)
			{
				modeUnlockedSpawned = true;
				modeUnlocked = GameMode.Grenade;
			}
			else if (starsBeforeWin < Singleton<Globals>.instance.starsToUnlockKillingSpree && starsAfterWin >= Singleton<Globals>.instance.starsToUnlockKillingSpree)
			{
				modeUnlockedSpawned = true;
				modeUnlocked = GameMode.KillingSpree;
			}
		}

		// Levels with absoluteLevelId 8 or higher wait 2 s before the panels; earlier ones wait
		// 0.1 s.
		yield return new WaitForSeconds(GetWinPanelWaitTime());

		if (modeUnlockedSpawned)
		{
			SpawnUnlockedModePanel(modeUnlocked);
			// The win panel appears only after the unlock panel has been closed and destroyed.
			while (FindObjectOfType<ModeUnlockedPanelController>())
				yield return new WaitForSeconds(0.2f);

		}

		UI_WinPanel winPanel = endPanelsFactory.CreateWinPanel();
		Singleton<AudioController>.instance.Play("snd_win");
		winPanel.Initialize(starsGain, moneyGain, gemsGain);
	}

	void SpawnUnlockedModePanel(GameMode mode)
	{
		ModeUnlockedPanelController panel = ModeUnlockedFactory.SpawnPanel(mode);
		panel.ModeFinished = mode;
	}

	private float GetWinPanelWaitTime()
	{
		if (gameData.LevelData.absoluteLevelId >= 8)
		{
			return 2f;
		}

		return 0.1f;
	}

	public void OnReviveUsed()
	{
		// If a revive comes after all enemies are dead, the flags are cleared so FinishGame's
		// guard passes and the level is won instead.
		if (EnemyController.ENEMIES_ALIVE <= 0)
		{
			specialPanelVisible = false;
			isGameExiting = false;
			FinishGame();
			return;
		}

		// Otherwise play resumes with full hearts and the level's starting bullet counts.
		BulletBehaviour.DESTROY_BULLETS = false;
		RocketBehaviour.DESTROY_ROCKETS = false;

		InitializeGameRoom();
		GameActions.OnInputEnableChanged.Rise(true);

		specialPanelVisible = false;
	}

	public void OnRestartLevel()
	{
		// Marks the scene as exiting so no end handler reacts while it reloads.
		isGameExiting = true;
		TimeManager.SetTimeScale(0);

		GameActions.OnInputEnableChanged.Rise(false);

		// A discount panel on screen delays the reload until it is closed; the wait uses real time
		// so it is not held up by the game's time scale.
		if (FindObjectOfType<UI_AdsDiscountPanel>() != null)
		{
			StartCoroutine(DelayReloadSceneOnDiscountPanel());
			return;
		}
		LoadingCanvasController.LoadScene("GameRoom");
	}

	public void OnBackToMenu()
	{
		// Static fields read by the main menu after the scene loads, so it can reopen the level
		// picker for this mode.
		MainMenuController.hasToOpenPicker = true;
		MainMenuController.modeFinished = gameData.Mode;

		isGameExiting = true;
		TimeManager.SetTimeScale(0);
		GameActions.OnInputEnableChanged.Rise(false);
		Singleton<AudioController>.instance.Play("snd_button");
		LoadingCanvasController.LoadScene("MainMenu");
	}

	public void OnNextLevel()
	{
		// With a next level, the global game data is replaced before the GameRoom scene reloads
		// and reads it in Awake.
		isGameExiting = true;
		LevelData nextLevel = GameplayeHelper.GetNextLevel(gameData);
		if (nextLevel != null)
		{
			GameplayeHelper.InitializeGameData(gameData.Mode, nextLevel);

			// On the first entry into a new world the world intro is shown and the reload waits 3
			// s of real time.
			if (GameplayeHelper.NeedShowPapers(nextLevel))
			{
				UI_WorldBegin worldPopup = Instantiate(worldBeginPrefab);
				worldPopup.InitializePanel(nextLevel.worldId);
				StartCoroutine(GoToGameRoomDelayed());
				return;
			}
			else
			{
				LoadingCanvasController.LoadScene("GameRoom");
			}
		}
		else
		{
			// No next level means the mode is finished, so the menu opens its picker scrolled to
			// the bottom.
			MainMenuController.scrollToBottomOpenedPicker = true;
			OnBackToMenu();
		}
	}

	IEnumerator GoToGameRoomDelayed()
	{
		yield return new WaitForSecondsRealtime(3f);
		LoadingCanvasController.LoadScene("GameRoom");
	}

	private int GetGameModeBulletsExisting()
	{
		// Grenade mode counts grenades in flight instead of bullets.
		if (gameData.Mode == GameMode.Grenade)
		{
			return GrenadeBehaviour.GRENADES_EXISTS;
		}

		return BulletBehaviour.BULLETS_EXISTS;
	}

	public void OnBackAction()
	{
		OnBackToMenu();
	}

	private void OnDestroy()
	{
		Singleton<BackManager>.instance.UnregisterObject(this);
		UnregisterActions();
	}

	void DestroyAllBullets()
	{
		// Removes only BulletBehaviour objects; rockets and grenades are handled by their own
		// flags and counters.
		foreach (var bullet in FindObjectsOfType<BulletBehaviour>())
		{
			Destroy(bullet.gameObject);
		}
	}

	private void ControlBackgroundMusic()
	{
		if (Singleton<AudioController>.instance.IsBackgroundPlaying())
		{
			// Background music is ducked and muffled in the game room only when it is already
			// playing.
			Singleton<AudioController>.instance.SetBackgroundVolume(0.37f);
			Singleton<AudioController>.instance.SetBackgroundLowPassFilter(1610f);
		}
	}

	IEnumerator DelayReloadSceneOnDiscountPanel()
	{
		WaitForSecondsRealtime waitAction = new WaitForSecondsRealtime(0.5f);

		while (FindObjectOfType<UI_AdsDiscountPanel>() != null)
		{
			yield return waitAction;
		}

		LoadingCanvasController.LoadScene("GameRoom");
	}

	private void OnSkipLevel()
	{
		// Without enough gems the purchase panel opens and the skip is refused.
		if (PlayerCurrency.Gems < GameData.SKIP_LEVEL_PRICE)
		{
			UI_IAPPanel.CrateIAPPanel();
			CustomAnalytics.AnalyticsController.OnSkipLevelDenied();
			return;
		}

		PlayerCurrency.ConsumeGems(GameData.SKIP_LEVEL_PRICE);

		// The level is saved as passed with 0 stars, so the next level can open before moving on.
		Singleton<GameProgress>.instance.SetProgress(gameData.Mode, gameData.LevelData.absoluteLevelId, 0);
		Singleton<UserPreferences>.instance.playerData.levelsCompleted++;
		Singleton<UserPreferences>.instance.Save();
		OnNextLevel();
		CustomAnalytics.AnalyticsController.OnSkipLevelGranted();
	}
}
