/*
 * Plays Standard and Hostage levels, either from the menu or straight in a room, shooting at fixed
 * points and checking what the game shows, saves and pays. Tests drive time with Do and fire with
 * Shoot, Miss and ShootSelf. Results are read from UI text, scene names, PlayerCurrency,
 * Time.timeScale and progress rebuilt from disk, so each test covers a whole path from input to
 * saved state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StandardTests : RoomTest
{
    [Fact]
    public void PlayStartsTheLastUnlockedLevelAfterTheWorldPapers()
    {
        Boot();
        Do("press Play");
        Assert.Equal("Harbour", Find<Text>("WorldName").text);
        // The world papers stay up at least 2.9 s before the room loads.
        Assert.DoesNotContain("scene GameRoom", Do("wait 2.9"));
        Assert.Contains("scene GameRoom", Do("wait 0.8"));
        // On a fresh save level 1 is the last unlocked level, so Play starts it.
        Assert.Equal(1, Singleton<Globals>.instance.gameData.LevelData.absoluteLevelId);
        Assert.NotNull(Find("Level_1(Clone)"));
    }

    [Fact]
    public void LevelPickerListsLevelsStartsUnlockedOnesAndReopensAfterTheLastLevel()
    {
        Boot();
        // Two stars on levels 1 to 5 unlock level 6, the last level.
        for (int level = 1; level <= 5; level++) Singleton<GameProgress>.instance.SetProgress(GameMode.Standard, level, 2);
        Do("press Levels");
        Assert.Equal(new[] { "Harbour", "Desert" }, Object.FindObjectsOfType<Text>().Where(t => t.name == "WorldHeader(Clone)").Select(t => t.text));
        Assert.Equal("2/3", Find("Level_1").transform.Find("Stars").GetComponent<Text>().text);
        Assert.False(Find("Level_6").transform.Find("Lock").gameObject.activeSelf);
        Do("press Close");
        Assert.Null(Find("LevelPicker(Clone)"));
        Do("press Levels", "back");
        Assert.Null(Find("LevelPicker(Clone)"));

        Do("press Levels", "press Level_6", "wait 0.7", "wait 0.6");
        Assert.Equal(6, Singleton<Globals>.instance.gameData.LevelData.absoluteLevelId);
        Shoot(0, -3.5f);
        // Next after the last level returns to the menu with the picker open and scrolled to its
        // bottom, where verticalNormalizedPosition is 0.
        Do("wait 2.5", "press Next", "wait 1.4");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(0f, Find<ScrollRect>("Scroll").verticalNormalizedPosition);
    }

    [Fact]
    public void CloseAndBackLeaveAStartingLevelAlone()
    {
        Boot();
        // Back and Close are ignored once a level is starting: the picker stays and the room still
        // loads.
        Do("press Levels", "press Level_1", "wait 1", "back", "press Close");
        Assert.NotNull(Find("LevelPicker(Clone)"));
        Assert.Contains("scene GameRoom", Do("wait 2.7"));
    }

    [Fact]
    public void LockedLevelDoesNothing()
    {
        Boot();
        Do("press Levels");
        Assert.True(Find("Level_2").transform.Find("Lock").gameObject.activeSelf);
        // A locked level loads nothing, even after four seconds.
        Assert.DoesNotContain("scene GameRoom", Do("press Level_2", "wait 4"));
    }

    [Fact]
    public void TutorialFirstThenTheBulletRicochetsIntoTheEnemy()
    {
        Room(GameMode.Standard, 1);
        Assert.Equal(("1_skin_body", "1_skin_arm_gun"), (Find("Character").transform.Find("Body").GetComponent<SpriteRenderer>().sprite.name, Find<SpriteRenderer>("Arm").sprite.name));
        Assert.NotNull(Find("NormalTutorial(Clone)"));
        // The first shot only dismisses the tutorial; no bullet is fired.
        Assert.DoesNotContain("sound snd_shot", Shoot(0, -3.5f));
        Assert.Null(Find("NormalTutorial(Clone)"));
        Do("wait 0.2");

        var output = Shoot(0, -3.5f);
        // A real shot writes exactly the aiming and shot sounds.
        Assert.Equal(new[] { "sound snd_start_aiming", "sound snd_shot" }, output);
        Assert.Equal(3, Icons());
        output = Do("wait 0.1");
        Assert.NotNull(Find("BulletHit(Clone)"));
        Assert.Contains(output, l => l.StartsWith("sound snd_death_bad_guy_"));
        // The hit enemy's body turns Dynamic, so physics moves it, and the alive count drops to 0.
        Assert.Equal(RigidbodyType2D.Dynamic, Find<Rigidbody2D>("Enemy").bodyType);
        Assert.True(Find("Wound").activeSelf);
        Assert.NotNull(Find("Blood(Clone)"));
        Assert.Equal(0, EnemyController.ENEMIES_ALIVE);
    }

    [Fact]
    public void WinPaysStarsMoneyAndGemsSavesProgressAndAnnouncesTheUnlockedMode()
    {
        Room(GameMode.Standard, 3);
        // Three stars on levels 1 and 2, plus three on this level, make the 9 that unlocks Killing
        // Spree; that notice comes before the win panel.
        Singleton<GameProgress>.instance.SetProgress(GameMode.Standard, 1, 3);
        Singleton<GameProgress>.instance.SetProgress(GameMode.Standard, 2, 3);
        Shoot(0, -3.5f);
        Do("wait 0.5");
        Assert.Equal("Killing Spree mode unlocked!", Find<Text>("ModeText").text);
        Assert.Null(Find("WinPanel(Clone)"));

        var output = Do("press Close", "wait 1");
        // Filtered to win and star sounds, in order: one win sound, then one sound per star.
        Assert.Equal(new[] { "sound snd_win", "sound snd_star_1", "sound snd_star_2", "sound snd_star_3" }, output.Where(l => l.Contains("win") || l.Contains("star")));
        Assert.Equal(("300", "10", "Perfect!"), (Find<Text>("Money").text, Find<Text>("Gems").text, Find<Text>("DescriptionText").text));
        // 300 money and 10 gems are paid for three stars on a level with no earlier result.
        Assert.Equal((300, 10), (PlayerCurrency.Money, PlayerCurrency.Gems));
        var saved = GameModeProgress.Build(GameMode.Standard);
        Assert.Equal(3, saved.GetLevelStatus(3).levelScore);
        Assert.False(saved.GetLevelStatus(4).isLocked);

        Do("press Next");
        // Next from level 3 opens the Desert papers, since level 4 is the first level of world 2.
        Assert.Equal("Desert", Find<Text>("WorldName").text);
        Assert.Contains("scene GameRoom", Do("wait 3.7"));
        Assert.Equal(4, Singleton<Globals>.instance.gameData.LevelData.absoluteLevelId);
    }

    [Fact]
    public void WinPanelMenuAndRestart()
    {
        Room(GameMode.Standard, 2);
        Shoot(0, -3.5f);
        Do("wait 0.5", "press Close", "wait 0.5", "press Restart", "wait 0.7");
        // Restart must leave the time scale at 1 so the restarted level runs.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("sound snd_shot", Do("wait 0.6").Concat(Shoot(0, -3.5f)));
        Do("wait 0.5", "press Menu", "wait 0.7");
        Assert.NotNull(Find("LevelPicker(Clone)"));
    }

    [Fact]
    public void BackInARoomGoesToTheMenu()
    {
        Room(GameMode.Standard, 2);
        Assert.Contains("scene MainMenu", Do("back", "wait 0.7"));
        Assert.NotNull(Find("LevelPicker(Clone)"));
    }

    [Fact]
    public void NoAmmoStopsTimeAndRevivesForMoneyOrSkipsForGems()
    {
        Room(GameMode.Standard, 2);
        // Four misses 0.1 s apart use up this level's bullets.
        for (int i = 0; i < 4; i++) Do("wait 0.1").AddRange(Miss());
        Do("wait 1");
        Assert.NotNull(Find("NoAmmoPanel(Clone)"));
        // The no-ammo panel pauses the game by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);

        Do("wait 0.3", "press Revive");
        // Without money, Revive opens the shop instead.
        Assert.NotNull(Find("IAPPanel(Clone)"));
        Do("press Close");
        PlayerCurrency.AddMoney(600);
        Do("press Revive", "wait 0.4");
        // Revive takes all 600, restores two lives and four bullets, and resumes time.
        Assert.Equal((0, 2, 4, 1f), (PlayerCurrency.Money, Find("Lifes").transform.childCount, Icons(), Time.timeScale));
        Assert.Null(Find("NoAmmoPanel(Clone)"));

        for (int i = 0; i < 4; i++) Do("wait 0.1").AddRange(Miss());
        Do("wait 1.3", "press Skip");
        Assert.NotNull(Find("IAPPanel(Clone)"));
        Do("press Close");
        PlayerCurrency.AddGems(10);
        // Skip spends the 10 gems, loads level 3 and unlocks it in the save.
        Assert.Contains("scene GameRoom", Do("press Skip", "wait 0.7"));
        Assert.Equal((0, 3), (PlayerCurrency.Gems, Singleton<Globals>.instance.gameData.LevelData.absoluteLevelId));
        Assert.False(GameModeProgress.Build(GameMode.Standard).GetLevelStatus(3).isLocked);
    }

    [Fact]
    public void TwoOwnHitsASecondApartCostBothLivesThenRestartAndMenu()
    {
        Room(GameMode.Standard, 2);
        ShootSelf();
        // The first own hit costs one heart; the second, over a second later, ends the level.
        Assert.Contains("sound snd_lose_heart_1", Do("wait 1.1"));
        ShootSelf();
        var output = Do("wait 0.6");
        Assert.Contains("sound snd_lose", output);
        Assert.NotNull(Find("NoLifesPanel(Clone)"));

        Assert.Contains("scene GameRoom", Do("press Restart", "wait 0.7"));
        Do("wait 0.6");
        // Restart brings back both hearts.
        Assert.Equal(2, Find("Lifes").transform.childCount);
        Assert.Contains("sound snd_shot", ShootSelf());
        Do("wait 1.1");
        ShootSelf();
        Assert.Contains("scene MainMenu", Do("wait 0.6", "press Menu", "wait 0.7"));
    }

    [Fact]
    public void RateAppPanelComesAtTheConfiguredGameEnds()
    {
        Room(GameMode.Standard, 2);
        // With levelsCompleted set to 4, the next game end shows the rate panel.
        Player.levelsCompleted = 4;
        for (int i = 0; i < 4; i++) Do("wait 0.1").AddRange(Miss());
        Do("wait 1.2");
        Assert.NotNull(Find("RateAppPanel(Clone)"));
        Do("press Cancel", "wait 0.3");
        Assert.Null(Find("RateAppPanel(Clone)"));

        Do("press Restart", "wait 1.3");
        for (int i = 0; i < 4; i++) Do("wait 0.1").AddRange(Miss());
        Do("wait 1.2");
        Assert.Contains("url https://example.com/store/android/rate", Do("press Rate"));
        // Rate opens the store page and marks the game rated, so the third game end shows only the
        // no-ammo panel.
        Assert.True(SavedPlayer.gameRated);

        Do("wait 0.3", "press Restart", "wait 1.3");
        for (int i = 0; i < 4; i++) Do("wait 0.1").AddRange(Miss());
        Do("wait 1.2");
        Assert.NotNull(Find("NoAmmoPanel(Clone)"));
        Assert.Null(Find("RateAppPanel(Clone)"));
    }

    [Fact]
    public void NotchMovesHeartsAndBulletsDown()
    {
        Boot(screen: "screen 1080 2340 2200");
        // The room loads directly, without menu or papers, so the notch offsets are read right
        // after load.
        GameplayeHelper.InitializeGameData(GameMode.Standard, 2);
        Engine.LoadSceneNow("GameRoom");
        Assert.Equal((-150f, -240f), (((RectTransform)Find("Lifes").transform).anchoredPosition.y, ((RectTransform)Find("BulletsList(Clone)").transform).anchoredPosition.y));
    }
}

public class HostageTests : RoomTest
{
    [Fact]
    public void HitHostageLosesWithoutReviveAfterADelay()
    {
        Room(GameMode.Hostage, 1);
        Assert.Contains("sound snd_death_hostage", Shoot(2.4f, -2.9f).Concat(Do("wait 0.2")));
        Do("wait 1.2");
        // The lose panel waits between 1.4 and 1.8 s after the hit and offers no revive.
        Assert.Null(Find("HostageDeadPanel(Clone)"));
        Do("wait 0.4");
        Assert.NotNull(Find("HostageDeadPanel(Clone)"));
        Assert.False(Find("HostageDeadPanel(Clone)").transform.Find("Revive").gameObject.activeSelf);
    }
}
