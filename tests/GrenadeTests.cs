/*
 * Checks the grenade mode end to end: its menu entry, aiming by drag, the thrown grenade's
 * countdown and blast, and how grenades still in flight hold back the win or no-ammo panels. Every
 * throw goes through `Throw`, a press, drag and release in screen input. The pull is the negated
 * drag, so `Throw(x, y)` aims along (x, y). Timings in the tests count from the release and
 * include the swing before the grenade leaves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GrenadeTests : RoomTest
{
    /// <summary>
    /// The drag ends at the negated pull, so the grenade goes opposite to the drag. For example,
    /// dragging to (-0.2, -1.5) throws up and slightly right.
    /// </summary>
    static System.Collections.Generic.List<string> Throw(float pullX, float pullY) => Do("down 0 0", $"move {-pullX} {-pullY}", $"up {-pullX} {-pullY}");

    /// <summary>Lands between the character and the enemy and slides slowly up to the enemy.</summary>
    static System.Collections.Generic.List<string> Lob() => Throw(0.2f, 1.5f);

    /// <summary>Flies over the right wall and explodes far from everyone.</summary>
    static System.Collections.Generic.List<string> Toss() => Throw(0.6f, 3f);

    [Fact]
    public void GrenadeTileOpensItsLevelsWithTheGrenadeCharacterAndBombs()
    {
        Host.Start();
        Singleton<Globals>.instance.unlockAll = true;
        Player.RODOAccepted = true;
        // Boot waits out the intro, opens the Grenades tile and its first level, then waits for
        // the level to settle. The bombs list holds one extra child besides the four bomb entries,
        // hence the `- 1`.
        Do("wait 1.7", "press Grenades", "press Level_1", "wait 3.7", "wait 0.6");
        Assert.NotNull(Object.FindObjectOfType<CharacterWithGrenadeController>());
        Assert.Equal(4, Find("BombsList(Clone)").transform.Find("List").childCount - 1);
        Assert.NotNull(Find("BombsTutorial(Clone)"));
    }

    [Fact]
    public void PullShowsTheTrajectoryAndReleaseSwingsThenThrows()
    {
        Room(GameMode.Grenade, 2);
        Do("down 0 0", "move -0.2 -1.5");
        var character = Object.FindObjectOfType<CharacterWithGrenadeController>();
        // Velocity is pull × 5 × 0.9375, so (0.2, 1.5) gives (0.9375, 7.03125). The second
        // trajectory point is at t = 0.1: start + v·0.1 + ½·g·0.01. That gives start + (0.09375,
        // 0.703125 − 0.04905) = start + (0.09375, 0.654075).
        Vector2 start = character.shootPoint.position, velocity = new Vector2(0.2f, 1.5f) * 5f * 0.9375f;
        Vector2 expected = start + velocity * 0.1f + Physics2D.gravity * 0.005f;
        var point = Find("Point2");
        Assert.Equal(expected.x, point.transform.position.x, 3);
        Assert.Equal(expected.y, point.transform.position.y, 3);

        // Release hides the trajectory but plays no throw sound yet. The sound comes within 0.2 s,
        // after the swing, and one icon is spent, leaving 3.
        Assert.DoesNotContain("sound snd_grenade_throw", Do("up -0.2 -1.5"));
        Assert.False(point.activeSelf);
        Assert.Contains("sound snd_grenade_throw", Do("wait 0.2"));
        Assert.Equal(3, Icons());

        // The first immediate re-throw makes no sound in its own output. The second one does.
        // After these throws the live-grenade counter reads 2.
        Throw(0, 0.5f);
        Assert.Contains("sound snd_grenade_throw", Throw(0, 0.5f));
        Assert.Equal(2, GrenadeBehaviour.GRENADES_EXISTS);
    }

    [Fact]
    public void ExplosionCountsDownThenKillsBreaksAndChains()
    {
        Room(GameMode.Grenade, 2);
        Lob();
        Do("wait 0.2");
        // The label shows 3 at 0.2 s, 2 at 1.2 s and 1 at 2.2 s. The blast comes before 3.2 s: it
        // kills the only enemy, breaks the trampoline and spawns an explosion that is gone 2.1 s
        // later.
        Assert.Equal("3", Find<TMPro.TextMeshPro>("Label").text);
        Do("wait 1");
        Assert.Equal("2", Find<TMPro.TextMeshPro>("Label").text);
        Do("wait 1");
        Assert.Equal("1", Find<TMPro.TextMeshPro>("Label").text);
        var output = Do("wait 1");
        Assert.Contains("sound snd_grenade_hit_the_wall", output);
        Assert.Contains("sound snd_grenade_boom", output);
        Assert.Equal(0, EnemyController.ENEMIES_ALIVE);
        Assert.True(Find("Destroyed").activeSelf);
        Assert.NotNull(Find("TrampolineBurst(Clone)"));
        Assert.NotNull(Find("Explosion(Clone)"));
        Do("wait 2.1");
        Assert.Null(Find("Explosion(Clone)"));

        Room(GameMode.Grenade, 2);
        // Two grenades thrown straight up fall back on the thrower. Both explode within 3.1 s and
        // the character loses a heart.
        Throw(0, 0.5f);
        Throw(0, 0.5f);
        output = Do("wait 3.1");
        Assert.Equal(2, output.Count(l => l == "sound snd_grenade_boom"));
        Assert.Contains("sound snd_lose_heart_1", output);
    }

    [Fact]
    public void GrenadesStillFlyingDecideWinAndLoss()
    {
        Room(GameMode.Grenade, 2);
        Lob();
        // A lob that kills the enemy must bring up the win panel once its fuse and the follow-up
        // wait have run.
        Do("wait 3", "wait 0.6");
        Assert.NotNull(Find("WinPanel(Clone)"));

        Room(GameMode.Grenade, 2);
        // Four tosses 0.3 s apart use up the ammo. The no-ammo panel must wait until the last
        // grenade is done: it is absent at 2.5 s and present 1 s later, with the enemy still
        // alive.
        for (int i = 0; i < 4; i++) Do("wait 0.3").AddRange(Toss());
        Do("wait 2.5");
        Assert.Null(Find("NoAmmoPanel(Clone)"));
        Do("wait 1");
        Assert.NotNull(Find("NoAmmoPanel(Clone)"));
        Assert.Equal(1, EnemyController.ENEMIES_ALIVE);
    }
}
