/*
 * Checks game rules that need no scene: star and money calculation, saved level progress, the
 * shipped data parsers, the observer Subject and currency events. Each test builds its objects
 * directly and asserts on returned values, the save file or the engine output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : World
{
    [Fact]
    public void StarsCountBulletsBeyondGoldAndLives()
    {
        var level = new LevelData(1, 1, 1, 2);
        // With the second count at 2, stars follow the first count from 0 to 3; dropping the
        // second to 1 costs a star, so 3 and 1 give 2.
        Assert.Equal(3, StarsCalculator.CalculateStars(level, 3, 2));
        Assert.Equal(2, StarsCalculator.CalculateStars(level, 2, 2));
        Assert.Equal(1, StarsCalculator.CalculateStars(level, 1, 2));
        Assert.Equal(0, StarsCalculator.CalculateStars(level, 0, 2));
        Assert.Equal(2, StarsCalculator.CalculateStars(level, 3, 1));
    }

    [Fact]
    public void KillingSpreeStarsFollowTheShareOfKills()
    {
        var level = new LevelDataKillingSpreeMode(1, 1, 1, 30, 10, 10, new List<KillingSpreeSpawnTargetType>());
        // Only the full ten kills earn three stars, and below the win minimum of 3 there are none.
        Assert.Equal(new[] { 3, 2, 2, 1, 1, 0 }, new[] { 10, 9, 6, 5, 3, 2 }.Select(k => StarsCalculator.CalculateKillingSpreeStars(level, k)));
        Assert.Equal(3, StarsCalculator.GetMinKillsForKillingSpreeWin(level));
    }

    [Fact]
    public void MoneyIsPaidOnlyOverTheBestResult()
    {
        Assert.Equal(0, GameplayeHelper.GetWonMoney(0, 0));
        Assert.Equal(200, GameplayeHelper.GetWonMoney(1, 3));
        // A second result lower than the first pays nothing rather than a negative amount.
        Assert.Equal(0, GameplayeHelper.GetWonMoney(3, 2));
    }

    [Fact]
    public void CompletedLevelUnlocksTheNextAndIsReadBackFromItsEncryptedFile()
    {
        var progress = GameModeProgress.Build(GameMode.Standard);
        Assert.True(progress.GetLevelStatus(2).isLocked);

        progress.CompleteLvl(1, 2);
        // The worse second result must not replace the stored 2.
        progress.CompleteLvl(1, 1);

        var file = Path.Combine(saveFolder, "pgrs_1.bin");
        // The save file must not show the field name in plain text, yet a rebuild still reads the
        // score back from it.
        Assert.DoesNotContain("levelScore", File.ReadAllText(file));
        var reloaded = GameModeProgress.Build(GameMode.Standard);
        Assert.Equal(2, reloaded.GetLevelStatus(1).levelScore);
        Assert.False(reloaded.GetLevelStatus(2).isLocked);
        Assert.Equal(2, reloaded.GetStarsInMode());
    }

    [Fact]
    public void ParsersReadTheShippedData()
    {
        var levels = LevelDataParser.ParseLevelData("Data/StandardLevels");
        Assert.Equal(6, levels.Count);
        // The fourth entry is the first level of world 2, so the data holds three levels per
        // world.
        Assert.Equal((4, 2, 1, 4), (levels[3].absoluteLevelId, levels[3].worldId, levels[3].levelId, levels[3].AllBullets));

        var worlds = WorldDataParser.ParseWorldData("Data/Worlds");
        Assert.Equal(new[] { "Harbour", "Desert" }, worlds.Select(w => w.worldName));
        // Both sides are cast to Color, so the comparison is made on float components.
        Assert.Equal((Color)new Color32(0x3A, 0x7B, 0xD5, 255), (Color)worlds[0].worldColor);

        var spree = LevelDataParserKillingSpreeMode.ParseLevelData("Data/KillingSpreeLevels")[0];
        Assert.Equal(new[] { KillingSpreeSpawnTargetType.Enemy, KillingSpreeSpawnTargetType.Enemy, KillingSpreeSpawnTargetType.Hostage, KillingSpreeSpawnTargetType.DoubleEnemy }, spree.spawnSequence);
        Assert.Equal((30f, 10, 5), (spree.levelTime, spree.bulletsOnStart, spree.enemiesToKill));
    }

    [Fact]
    public void CorruptedSectionStopsTheLevelList()
    {
        // Parsing stops at the first section with bad keys, so only Level_1 is kept and the stop
        // is logged.
        Assert.Single(LevelDataParser.ParseLevelData("TestData/CorruptedLevels"));
        Assert.Contains("Section: Level_2 has corrupted keys, STOPPING", Engine.Output);
    }

    [Fact]
    public void SubjectCallsLastToFirstAndLetsAnObserverLeaveWhileRising()
    {
        var subject = new Observable.Subject();
        var calls = new List<string>();
        System.Action second = null;
        second = () => { calls.Add("second"); subject.Unregister(second); };
        subject.Register(() => calls.Add("first"));
        subject.Register(second);
        subject.Register(() => calls.Add("third"));

        subject.Rise();
        subject.Rise();

        // Rise calls observers newest first. second removes itself during the first Rise without
        // stopping first from being called, and the second Rise skips it.
        Assert.Equal(new[] { "third", "second", "first", "third", "first" }, calls);
    }

    [Fact]
    public void CurrencyChangesRiseTheirEvents()
    {
        int moneyEvents = 0, gemsEvents = 0;
        System.Action onMoney = () => moneyEvents++, onGems = () => gemsEvents++;
        PlayerCurrency.OnMoneyValueChanged.Register(onMoney);
        PlayerCurrency.OnGemsValueChanged.Register(onGems);
        try
        {
            PlayerCurrency.AddMoney(700);
            PlayerCurrency.ConsumeMoney(600);
            PlayerCurrency.AddGems(10);
            // 700 added and 600 spent leave 100 and raise two money events; the single gem change
            // raises one gems event.
            Assert.Equal((100, 10, 2, 1), (PlayerCurrency.Money, PlayerCurrency.Gems, moneyEvents, gemsEvents));
        }
        finally
        {
            PlayerCurrency.OnMoneyValueChanged.Unregister(onMoney);
            PlayerCurrency.OnGemsValueChanged.Unregister(onGems);
        }
    }
}
