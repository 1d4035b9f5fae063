using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using static Build;

/// <summary>The level elements of Standard world 2: laser, trampoline, gravity field, button, bullet trigger, physical objects, rocket and hinge joint.</summary>
public static partial class Scenes
{
    static GameObject sparks, rocketExplosion;

    static partial void RegisterLevelElements()
    {
        Engine.Resource("Prefabs/JointSprite", Engine.Prefab(() => JointSprite(null)));
        sparks = Engine.Prefab(() => Particles("Sparks", null).gameObject);
        rocketExplosion = Engine.Prefab(() => Particles("RocketExplosion", null).gameObject);
    }

    static GameObject JointSprite(Transform parent)
    {
        var sprite = Obj("JointSprite", parent);
        sprite.AddComponent<SpriteRenderer>().sprite = Art("joint");
        return sprite;
    }

    static partial void MoreLevelElements(GameMode mode, int id, Transform level)
    {
        if (mode != GameMode.Standard) return;
        if (id == 4)
        {
            Wall("LaserMount", level, 0.5f, 4.5f, 0.4f, 0.2f);
            Laser(level, 0.5f, 4.3f);
            Laser(level, -0.5f, 4.4f);
            PhysicalObject("Box", level, 2.4f, -3.3f);
            var crate = PhysicalObject("Crate", level, -0.1f, -3.3f);
            var effector = crate.AddComponent<LaserEffector>();
            effector.Set("OnLaserEnterAction", new UnityEvent()).Set("OnLaserExplosionAction", new UnityEvent());
            ((UnityEvent)effector.Get("OnLaserEnterAction")).AddListener(effector.DestroyGameObject);
            ((UnityEvent)effector.Get("OnLaserExplosionAction")).AddListener(effector.DestroyGameObject);
        }
        if (id == 5)
        {
            var field = GravityField(level, 0.5f, 2.5f);
            var button = Obj("Button", level, -2.7f, 0);
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.6f);
            var behaviour = button.AddComponent<ButtonBehaviour>();
            behaviour.buttonStandby = Art("button_standby");
            behaviour.buttonPress = Art("button_pressed");
            behaviour.linkedAction = new UnityEvent();
            behaviour.linkedAction.AddListener(field.EnableGravityField);
            Trampoline(level, -2.3f, -3.35f);
            var door = Wall("Door", level, -0.5f, 3.5f, 0.2f, 1.8f);
            var trigger = Obj("BulletTrigger", level, -0.5f, 1.5f);
            var box = trigger.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.6f, 0.6f);
            box.isTrigger = true;
            var bulletTrigger = trigger.AddComponent<BulletTrigger>();
            bulletTrigger.OneTimeUse = true;
            bulletTrigger.OnTriggerActive.AddListener(bullet => door.SetActive(false));
            PhysicalObject("FallingCrate", level, -2f, 2.5f);
        }
        if (id == 6)
        {
            Rocket(level, -2.5f, 3f);
            PhysicalObject("Crate", level, 2.3f, -3.3f);
            var lamp = Obj("Lamp", level, 0.8f, 4f);
            lamp.AddComponent<SpriteRenderer>().sprite = Art("lamp");
            lamp.AddComponent<HingeJoint2D>().anchor = new Vector2(0, 0.4f);
            var hinge = lamp.AddComponent<HingeJointSpriteUpdate>();
            hinge.Set("jointSprite", JointSprite(lamp.transform).transform);
        }
    }

    static GameObject PhysicalObject(string name, Transform parent, float x, float y)
    {
        var crate = Obj(name, parent, x, y);
        crate.AddComponent<SpriteRenderer>().sprite = Art("crate");
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        crate.AddComponent<PhysicalObjectBehaviour>();
        return crate;
    }

    static GameObject Laser(Transform parent, float x, float y)
    {
        var beam = Obj("Laser", parent, x, y);
        var beamRenderer = beam.AddComponent<SpriteRenderer>();
        beamRenderer.sprite = Art("laser_beam");
        beamRenderer.size = new Vector2(0.2f, 1);
        var collider = beam.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(0.2f, 1);
        collider.isTrigger = true;
        var shine = Obj("Shine", beam.transform).AddComponent<SpriteRenderer>();
        shine.size = new Vector2(0.4f, 1);
        var end = Particles("EndParticles", beam.transform).transform;
        beam.AddComponent<LaserBehaviour>().Set("beamTransform", beam.transform).Set("beamSpriteRenderer", beamRenderer)
            .Set("beamCollider", collider).Set("shineSpriteRenderer", shine).Set("laserEndParticles", end);
        return beam;
    }

    static GravityFieldBehaviour GravityField(Transform parent, float x, float y)
    {
        var root = Obj("GravityField", parent, x, y);
        var collider = root.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.enabled = false;
        var visual = Obj("FieldVisual", root.transform);
        visual.AddComponent<SpriteRenderer>().sprite = Art("gravity_field");
        var animation = root.AddComponent<GravityFieldAnimation>().Set("fieldVisual", visual.transform);
        return root.AddComponent<GravityFieldBehaviour>().Set("_collider", collider).Set("gravityFieldAnimation", animation).Set("size", 2f);
    }

    static GameObject Rocket(Transform parent, float x, float y)
    {
        var rocket = Obj("Rocket", parent, x, y);
        rocket.layer = GameData.ROCKET_LAYER;
        rocket.AddComponent<SpriteRenderer>().sprite = Art("rocket");
        rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
        rocket.AddComponent<CircleCollider2D>().radius = 0.15f;
        Particles("Trail", rocket.transform);
        rocket.AddComponent<RocketBehaviour>().Set("bulletHitParticles", sparks).Set("explosionParticles", rocketExplosion);
        return rocket;
    }
}
