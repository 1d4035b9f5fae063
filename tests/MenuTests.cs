/*
 * Boots the game to the main menu and checks what it shows and how its panels, consent dialog,
 * options and shop react to presses, back and time. Save state is arranged through the progress
 * singleton, PlayerCurrency and SavedPlayer. Outcomes are read back from UI objects, saved flags
 * and the engine's output lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIExtensions;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void BootCountsTheRunThenDissolvesIntoTheMainMenu()
    {
        Host.Start();
        // The menu scene loads between 0.9 and 1.7 s after start, and the run is already counted
        // before it does.
        Assert.DoesNotContain("scene MainMenu", Do("wait 0.9"));
        Assert.Equal(1, SavedPlayer.gameRuns);
        Assert.Contains("scene MainMenu", Do("wait 0.8"));
        Do("wait 0.7");
        Assert.False(Find<Canvas>("LoadingCanvas(Clone)").enabled);
        Assert.Equal(1f, Find<UIDissolve>("Dissolve").location);
    }

    [Fact]
    public void MenuShowsProgressLocksTagsSkinsAndMoney()
    {
        Host.Start();
        // Stars 3, 3 and 2 make the 8 of 8/18, three stars for each of six levels. The Killing
        // Spree button shows the same 8 against 9, the total at which StandardTests sees that mode
        // unlock.
        foreach (var (level, stars) in new[] { (1, 3), (2, 3), (3, 2) }) Singleton<GameProgress>.instance.SetProgress(GameMode.Standard, level, stars);
        PlayerCurrency.AddMoney(12345);
        Do("wait 1.7");

        Assert.Equal("8/18", Find<Text>("MainLevelProgress").text);
        Assert.False(Find("Hostages").transform.Find("Locked").gameObject.activeSelf);
        Assert.Equal("0/12", Find("Hostages").transform.Find("ModeProgress").GetComponent<Text>().text);
        Assert.Equal("8/9", Find("KillingSpree").GetComponentInChildren<Text>().text);
        // Money uses a space as thousands separator.
        Assert.Equal(("12 345", "1/3", "1_skin_main_panel"), (Find<Text>("Money").text, Find<Text>("SkinsCount").text, Find<Image>("SkinPreview").sprite.name));
        Assert.NotNull(Find("Artwork_World_2(Clone)"));

        // Pressing Grenades clears its new-tag flag, while pressing KillingSpree leaves its own
        // flag set; reloading the menu shows the tags follow those flags.
        Do("press Grenades", "press KillingSpree");
        Assert.False(SavedPlayer.showNewTagOnBombsGameMode);
        Assert.True(SavedPlayer.showNewTagOnKillingSpreeGameMode);
        Engine.LoadSceneNow("MainMenu");
        Assert.False(Find("Grenades").transform.Find("NewTag").gameObject.activeSelf);
        Assert.True(Find("KillingSpree").transform.Find("NewTag").gameObject.activeSelf);
    }

    [Fact]
    public void PrivacyConsentIsAskedSavedAndWithdrawn()
    {
        Boot(consent: false);
        Assert.Empty(Find<Animator>("RODO_Info(Clone)").triggers);
        Do("wait 1");
        Assert.Equal("Appear", Find<Animator>("RODO_Info(Clone)").triggers.Last());
        // While consent is pending, back does nothing and analytics calls write no output.
        Assert.Empty(Do("back"));
        CustomAnalytics.AnalyticsController.OnRevivePressed();
        Assert.Empty(Engine.Output);

        Do("press Agree");
        // The first Agree only moves to the second of two pages.
        Assert.Equal("2 / 2", Find<Text>("Counter").text);
        Do("press Agree", "wait 0.6");
        Assert.True(SavedPlayer.RODOAccepted);
        Assert.Null(Find("RODO_Info(Clone)"));
        CustomAnalytics.AnalyticsController.OnRevivePressed();
        Assert.Contains("analytics Revive Pressed RevivePressed=1", Engine.Output);

        Do("press Options", "press Privacy");
        Assert.Contains("url https://example.com/privacy-policy", Do("press PrivacyPolicy"));
        // Withdrawing consent closes the privacy menu, the info dialog returns half a second
        // later, and Disagree there quits.
        Do("press CancelConsent", "wait 0.6");
        Assert.False(SavedPlayer.RODOAccepted);
        Assert.Null(Find("RODO_Privacy_Menu(Clone)"));
        Do("wait 0.5");
        Assert.NotNull(Find("RODO_Info(Clone)"));
        Assert.Contains("quit", Do("press Disagree"));
    }

    [Fact]
    public void OptionsSwitchSoundAndMusicAndClose()
    {
        Boot();
        Do("press Options", "wait 0.4");
        Assert.Equal(0.8f, Find<Image>("Darken").color.a, 3);
        Assert.Equal(1f, Find("OptionsMain").transform.localScale.x, 3);

        Do("press SoundBtn", "press MusicBtn");
        Assert.Equal(("btn_sound_off", "btn_music_off"), (Find<Image>("SoundBtn").sprite.name, Find<Image>("MusicBtn").sprite.name));
        Assert.False(SavedPlayer.sound || SavedPlayer.music);
        var music = Find<AudioSource>("BackgroundMusic");
        Assert.Equal(0f, music.volume);
        Do("press MusicBtn");
        Assert.Equal(1f, music.volume);
        Assert.Contains("url https://example.com/store/rate", Do("press RateApp"));

        Do("press Close", "wait 0.3");
        Assert.Null(Find("OptionsPanel(Clone)"));
        // back closes the options panel just as Close does.
        Do("press Options", "wait 0.4", "back", "wait 0.3");
        Assert.Null(Find("OptionsPanel(Clone)"));
    }

    [Fact]
    public void BackGoesToTheNewestPanelThenQuitsTheBareMenu()
    {
        Boot();
        Do("press Options", "wait 0.4");
        // back closes only the newest panel; on the bare menu it quits.
        Assert.DoesNotContain("quit", Do("back", "wait 0.3"));
        Assert.Contains("quit", Do("back"));
    }

    [Fact]
    public void MoneyPanelFollowsCurrencyAndOpensTheShop()
    {
        Boot();
        PlayerCurrency.AddMoney(1500);
        PlayerCurrency.AddGems(25);
        // Money and gem labels follow the currency at once, with no wait.
        Assert.Equal(("1 500", "25"), (Find<Text>("Money").text, Find<Text>("Gems").text));

        Do("press MoneyButton");
        Assert.NotNull(Find("IAPPanel(Clone)"));
        Do("press Close");
        Assert.Null(Find("IAPPanel(Clone)"));
        // back closes the shop panel and leaves the menu in place.
        Do("press MoneyButton", "back");
        Assert.Null(Find("IAPPanel(Clone)"));
        Assert.NotNull(Find("MainMenuCanvas"));
    }

    [Fact]
    public void NotchedScreenMovesTheMenuPartsDown()
    {
        Boot(screen: "screen 1080 2340 2200");
        // A notched screen moves the logo, level picker, papers and skins close button by these
        // fixed offsets, and it turns on NotchFill.
        Assert.Equal(-342f, ((RectTransform)Find("Logo").transform).anchoredPosition.y);

        Do("press Levels");
        Assert.Equal(-90f, ((RectTransform)Find("LevelPicker(Clone)").transform).anchoredPosition.y);
        Assert.True(Find("NotchFill").activeSelf);

        Do("press Play");
        Assert.Equal(-90f, ((RectTransform)Find("Papers").transform).anchoredPosition.y);

        Do("press Skins");
        Assert.Equal(-100f, ((RectTransform)Find("SkinsPanelNotchAdjusted(Clone)").transform.Find("Close")).anchoredPosition.x);
    }

    [Fact]
    public void SkinsButtonOpensTheSkinsPanel()
    {
        Boot();
        Do("press Skins");
        Assert.NotNull(Find("SkinsPanel(Clone)"));
    }
}
