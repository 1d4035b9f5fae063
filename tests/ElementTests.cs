/*
 * Checks level elements through scripted play. Each test loads a room, moves or shoots things,
 * then runs simulated time with `Do("wait …")`, which returns the lines produced during that time,
 * such as "sound …" and "stop …". Assertions read those lines together with the scene state found
 * by name afterwards. Static tuning fields on the behaviours are set directly and keep their
 * values across scene reloads inside a test, so each test sets every value its later steps rely
 * on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ElementTests : RoomTest
{
    [Fact]
    public void LaserReachesTheFloorFiresEffectorsAndSoundsWhileCut()
    {
        Boot();
        GameplayeHelper.InitializeGameData(GameMode.Standard, 4);
        Engine.LoadSceneNow("GameRoom");
        // Exactly one idle sound in the first 0.1 s: the laser starts its loop once, not once per
        // step.
        Assert.Equal(1, Do("wait 0.1").Count(l => l == "sound snd_laser_idle"));
        var laser = Object.FindObjectsOfType<LaserBehaviour>().First(l => l.transform.position.x > 0);
        // The beam reaches the floor at 7.8 units. The collider has the same height with its
        // offset at minus half of it (-3.9), so it hangs below the emitter. The end particles sit
        // at the full length below.
        Assert.Equal(7.8f, laser.GetComponent<SpriteRenderer>().size.y, 3);
        Assert.Equal((7.8f, -3.9f), (laser.GetComponent<BoxCollider2D>().size.y, laser.GetComponent<BoxCollider2D>().offset.y));
        Assert.Equal(-7.8f, laser.transform.Find("EndParticles").localPosition.y, 3);

        var box = Find("Box");
        // Put the box in the beam. The length shrinks from 7.8 to 7.4 and the cut loop starts.
        // Moving the box out to x 2.4 must send the matching stop line.
        box.transform.position = new Vector3(0.5f, -3.3f, 0);
        Assert.Contains("sound snd_laser_interaction_loop", Do("wait 0.1"));
        Assert.Equal(7.4f, laser.GetComponent<SpriteRenderer>().size.y, 3);
        box.transform.position = new Vector3(2.4f, -3.3f, 0);
        Assert.Contains("stop snd_laser_interaction_loop", Do("wait 0.1"));

        var crate = Find("Crate");
        crate.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        Do("wait 0.3");
        // `==` is used rather than `Assert.Null`, so a crate destroyed by the laser counts as null
        // even though the C# reference remains.
        Assert.True(crate == null);

        // The reload gives a fresh crate. The right-hand laser is switched to explosion mode
        // through its private field before the crate is pushed in. The crate's private
        // `UnityEvent` is read to observe the explosion.
        Engine.LoadSceneNow("GameRoom");
        Object.FindObjectsOfType<LaserBehaviour>().First(l => l.transform.position.x > 0).Set("PerformExplosion", true);
        var exploded = false;
        ((UnityEvent)Find<LaserEffector>("Crate").Get("OnLaserExplosionAction")).AddListener(() => exploded = true);
        Find<Rigidbody2D>("Crate").velocity = new Vector2(3, 0);
        Do("wait 0.3");
        Assert.True(exploded);
    }

    [Fact]
    public void TrampolineBouncesOnHardHitsAndBreaksInBlasts()
    {
        Room(GameMode.Standard, 5);
        // In 0.6 s the falling object hits the trampoline hard enough to play the jump sound, and
        // then lands with the metal ground sound.
        var output = Do("wait 0.6");
        Assert.Contains("sound snd_trampoline_jump", output);
        Assert.Contains("sound snd_metal_element_to_ground", output);

        // A blast swaps in the broken visual and disables the collider at once. Particles appear
        // only after the next step: two `TrampolineBurst` clones.
        Find<Explodable>("Trampoline").OnExplosion();
        Assert.True(Find("Destroyed").activeSelf);
        Assert.False(Find<BoxCollider2D>("Trampoline").enabled);
        Do("wait 0.1");
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "TrampolineBurst(Clone)"));
    }

    [Fact]
    public void GravityFieldCyclesWhileEnabled()
    {
        Room(GameMode.Standard, 5);
        var field = Find<GravityFieldBehaviour>("GravityField");
        var collider = Find<CircleCollider2D>("GravityField");
        // Enabling turns the collider on, plays activate and grows the visual to scale 2. Within
        // the next second it deactivates, and it activates again within 1.3 s in total, which
        // shows the cycle repeats.
        field.EnableGravityField();
        Assert.Contains("sound snd_force_field_activate", Do("wait 0.3"));
        Assert.True(collider.enabled);
        Assert.Equal(2f, Find("FieldVisual").transform.localScale.x, 3);
        var output = Do("wait 1");
        Assert.Contains("sound snd_force_field_deactivate", output);
        Assert.Contains("sound snd_force_field_activate", output.Concat(Do("wait 0.3")));

        // Once disabled, the collider is off and no activation occurs over two seconds, so the
        // cycle must stop rather than just pause.
        field.DisableGravityField();
        Assert.False(collider.enabled);
        Assert.DoesNotContain("sound snd_force_field_activate", Do("wait 2"));
    }

    [Fact]
    public void ButtonFiresItsLinkOnceOnFirstContact()
    {
        Room(GameMode.Standard, 5);
        // The shot hits the button. The press sound must appear once even if the bullet stays in
        // contact, because the sprite switches to `button_pressed` and the collider is disabled.
        // The linked force field activates in the same 0.4 s.
        Shoot(-2.7f, 0);
        var output = Do("wait 0.4");
        Assert.Equal(1, output.Count(l => l == "sound snd_activate_button"));
        Assert.Contains("sound snd_force_field_activate", output);
        Assert.Equal("button_pressed", Find<SpriteRenderer>("Button").sprite.name);
        Assert.False(Find<BoxCollider2D>("Button").enabled);
    }

    [Fact]
    public void RocketSparksOnSceneryAndExplodesOnItsLimitOrOnAHit()
    {
        Room(GameMode.Standard, 6);
        // These are statics, so they outlast `LoadSceneNow`. Later sections reset speed and limit
        // themselves, and `DESTROY_ROCKETS` stays true for the rest of this test.
        RocketBehaviour.rocketSpeed = 10;
        RocketBehaviour.rocketCollisionsLimit = 3;
        RocketBehaviour.explosionPower = 500;
        RocketBehaviour.explosionRadius = 1.5f;
        var rocket = Find<RocketBehaviour>("Rocket");
        rocket.ShootRocket(Vector2.right);
        Assert.Contains("sound snd_bazooka_touch_wall", Do("wait 0.6"));
        Assert.NotNull(Find("Sparks(Clone)"));
        RocketBehaviour.rocketSpeed = 3;
        // Speed 3 aimed at (1.5, -2.9) reaches the enemy within 2.1 s. The blast of power 500 and
        // radius 1.5 kills it and pushes the crate past x 2.4.
        rocket.ShootRocket(((Vector2)(new Vector3(1.5f, -2.9f) - rocket.transform.position)).normalized);
        var output = Do("wait 2.1");
        Assert.Contains("sound snd_bazooka_explode", output);
        Assert.Contains(output, l => l.StartsWith("sound snd_death_bad_guy_"));
        Assert.True(Find("Crate").transform.position.x > 2.4f);
        Assert.NotNull(Find("RocketExplosion(Clone)"));

        Engine.LoadSceneNow("GameRoom");
        RocketBehaviour.rocketSpeed = 10;
        // With a limit of 1, the first wall contact already explodes the rocket instead of
        // sparking.
        RocketBehaviour.rocketCollisionsLimit = 1;
        Find<RocketBehaviour>("Rocket").ShootRocket(Vector2.right);
        Assert.Contains("sound snd_bazooka_explode", Do("wait 0.6"));

        Engine.LoadSceneNow("GameRoom");
        // With `DESTROY_ROCKETS` set, the rocket makes no bazooka sound at all and its sprite is
        // hidden.
        RocketBehaviour.DESTROY_ROCKETS = true;
        Find<RocketBehaviour>("Rocket").ShootRocket(Vector2.right);
        Assert.DoesNotContain(Do("wait 0.6"), l => l.Contains("bazooka"));
        Assert.False(Find<SpriteRenderer>("Rocket").enabled);
    }

    [Fact]
    public void BulletTriggerFiresOnceAndHingeSpriteFollowsTheAnchor()
    {
        Room(GameMode.Standard, 5);
        // A bullet through the trigger removes both the door and the trigger object itself within
        // 0.3 s.
        Shoot(-0.5f, 1.5f);
        Do("wait 0.3");
        Assert.Null(Find("Door"));
        Assert.Null(Find<BulletTrigger>("BulletTrigger"));

        Room(GameMode.Standard, 6);
        // Rotating the lamp by 90° about z must carry the joint sprite to world (0.4, 4) after one
        // step, following the hinge anchor.
        Find("Lamp").transform.rotation = Quaternion.Euler(0, 0, 90);
        Do("wait 0.1");
        Assert.Equal(0.4f, Find("JointSprite").transform.position.x, 3);
        Assert.Equal(4f, Find("JointSprite").transform.position.y, 3);
    }
}
