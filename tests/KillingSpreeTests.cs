/*
 * Drives Killing Spree levels in a test room: targets spawn from the level's sequence, and the
 * tests shoot them at their positions. Targets lists live enemies or hostages, Kill aims at one,
 * and Kills and Timer read the HUD. Each test advances time with Do and checks kill counts, spawn
 * timing, the round timer or the end panels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KillingSpreeTests : RoomTest
{
    static void Spree() => Room(GameMode.KillingSpree, 1, "KillingSpreeGameModeRoom");

    /// <summary>
    /// Enemies are spawn elements with an EnemyController child and hostages are those without.
    /// Anything whose ragdoll is on is already dead and left out, so a killed target stops counting
    /// before it is destroyed.
    /// </summary>
    static List<TargetSpawnElement> Targets(bool enemies) => Object.FindObjectsOfType<TargetSpawnElement>()
        .Where(t => (t.GetComponentInChildren<EnemyController>() != null) == enemies && !t.GetComponentInChildren<Ragdoll2D>().RagdollEnabled).ToList();

    static List<string> Kill(TargetSpawnElement target)
    {
        // Aims 0.4 above the target, plus 0.3 to the right under SpawnC; the 0.2 s wait lets the
        // shot land before callers read the kill count.
        var aim = target.transform.position + new Vector3(target.transform.parent.name == "SpawnC" ? 0.3f : 0, 0.4f);
        return Shoot(aim.x, aim.y).Concat(Do("wait 0.2")).ToList();
    }

    static string Kills => Find<Text>("KillsText").text;
    static UI_Timer Timer => Object.FindObjectOfType<UI_Timer>();

    [Fact]
    public void LevelStartsWithTimeKillsBulletsAndHeartsThenTheFirstTarget()
    {
        Host.Start();
        // unlockAll lets the mode button start a level, and RODOAccepted keeps the consent dialog
        // from opening over the menu.
        Singleton<Globals>.instance.unlockAll = true;
        Player.RODOAccepted = true;
        Do("wait 1.7", "press KillingSpree", "press Level_1", "wait 3.7");
        Assert.Equal(("0/5", 2, 8, "+2"), (Kills, Find("Lifes").transform.childCount, Icons(), Find<Text>("Count").text));
        // With 12 bullets the list still shows 8 icons and "+4" for the rest, just as the starting
        // count showed 8 and "+2".
        Object.FindObjectOfType<UI_BulletsList>().SetBulletsCount(12, 2);
        Do("wait 0.02");
        Assert.Equal((8, "+4"), (Icons(), Find<Text>("Count").text));
        Assert.Equal((30f, 1f), (Timer.RoundTime, Find<Image>("Fill").fillAmount));
        Assert.Empty(Object.FindObjectsOfType<TargetSpawnElement>());
        Do("wait 0.6");
        Assert.Single(Targets(true));
        Assert.True(Timer.CountingTime && Timer.RoundTime < 30f);
    }

    [Fact]
    public void TargetsFollowTheSpawnSequenceStayThreeSecondsAndKillsCount()
    {
        Spree();
        var first = Targets(true).Single();
        Do("wait 3");
        // Unity's overloaded == reports a destroyed object as null while the C# reference is still
        // set, so Assert.Null would miss that the unshot target left.
        Assert.True(first == null);
        Assert.Empty(Object.FindObjectsOfType<TargetSpawnElement>());
        Do("wait 0.5");
        var second = Targets(true).Single();

        Kill(second);
        Assert.Equal("1/5", Kills);
        Assert.True(second.itsTargetSpawn.IsFree);
        Assert.NotNull(Find(second.name));
        Do("wait 1");
        Assert.True(second == null);
        Assert.Equal((1, 2), (Targets(false).Count, Targets(true).Count));

        // A fixed point aimed at one of the two enemies; one is still standing a second later, and
        // the hostage is gone by the end.
        Shoot(1.5f, 2.3f);
        Do("wait 0.2");
        Assert.Equal("2/5", Kills);
        Do("wait 1");
        Assert.Single(Targets(true));
        Do("wait 1.5");
        Assert.Empty(Targets(false));
    }

    [Fact]
    public void TimerTicksFromFiveChangesColourAndDecidesAtZero()
    {
        Spree();
        Assert.Equal(Timer.circleFull, Find<Image>("Fill").color);
        Do("wait 15.1");
        Assert.Equal(Timer.circleHalf, Find<Image>("Fill").color);
        Do("wait 7.5");
        Assert.Equal(Timer.circleEmpty, Find<Image>("Fill").color);
        var output = Do("wait 7.5");
        // Six end sounds, one for each whole second from 5 down to 0.
        Assert.Equal(6, output.Count(l => l == "sound snd_time_end"));
        Assert.Equal("0<size=40>s</size>", Find<Text>("Time").text);
        Assert.NotNull(Find("NotEnoughKillsPanel(Clone)"));
    }

    [Fact]
    public void ReachingTheTargetWinsAtOnce()
    {
        Spree();
        // Up to 60 steps either kill the first live enemy or wait 0.2 s for the next spawn, ending
        // early at five kills.
        for (int step = 0; step < 60 && Kills != "5/5"; step++)
        {
            var enemy = Targets(true).FirstOrDefault();
            if (enemy != null) Kill(enemy); else Do("wait 0.2");
        }
        Assert.Equal("5/5", Kills);
        Assert.False(Timer.CountingTime);
        Do("wait 2.1");
        Assert.Equal("300", Find<Text>("Money").text);
    }

    [Fact]
    public void AHostageTurnWhileTheHostageSpawnIsHeldStillSpawnsAndTheSpreeGoesOn()
    {
        // Level 2 needs six kills. Holding HostageSpawn first checks that a later hostage turn
        // still spawns one, seen as two hostages at once, without any error line.
        Room(GameMode.KillingSpree, 2, "KillingSpreeGameModeRoom");
        Find<TargetSpawn>("HostageSpawn").SpawnHostage(30f);
        var output = new List<string>();
        var mostHostages = 0;
        for (int step = 0; step < 400 && Kills != "6/6"; step++)
        {
            var enemy = Targets(true).FirstOrDefault();
            output.AddRange(enemy != null ? Kill(enemy) : Do("wait 0.02"));
            mostHostages = Mathf.Max(mostHostages, Targets(false).Count);
        }
        Assert.Equal((2, "6/6"), (mostHostages, Kills));
        Assert.DoesNotContain(output, l => l.StartsWith("error"));
    }

    [Fact]
    public void AtTimeOutThirtyPercentWinsByShareLessLosesAndReviveKeepsKills()
    {
        Spree();
        Kill(Targets(true).Single());
        // One kill of five is short; the minimum of 2 matches 30% of 5 rounded up, as 3 of 10 does
        // in RulesTests.
        Do("wait 30");
        Assert.Equal(("1/5", "Not enough kills!\nYou need at least 2"), (Find<Text>("KillCount").text, Find<Text>("LoseType").text));

        PlayerCurrency.AddMoney(600);
        Do("wait 0.3", "press Revive", "wait 0.4");
        Assert.True(Timer.RoundTime > 29.5f);
        Assert.Equal((8, "+2", 2, "1/5"), (Icons(), Find<Text>("Count").text, Find("Lifes").transform.childCount, Kills));
        Do("wait 1");
        Kill(Targets(true).First());
        // Two kills of five clear the minimum when time runs out, which pays 100 with the lower
        // rating text.
        Do("wait 30", "wait 2");
        Assert.Equal(("100", "Good"), (Find<Text>("Money").text, Find<Text>("DescriptionText").text));
    }

    [Fact]
    public void KilledHostageLosesAfterADelay()
    {
        Spree();
        Do("wait 3.6");
        Kill(Targets(true).Single());
        Do("wait 0.6");
        Shoot(2.3f, -2.9f);
        Assert.Contains("sound snd_death_hostage", Do("wait 0.2"));
        // The lose panel appears between 1.4 and 1.8 s after the shot, and the earlier kill still
        // counts.
        Do("wait 1.2");
        Assert.Equal("1/5", Kills);
        Assert.Null(Find("HostageDeadPanel(Clone)"));
        Do("wait 0.4");
        Assert.NotNull(Find("HostageDeadPanel(Clone)"));
    }
}
