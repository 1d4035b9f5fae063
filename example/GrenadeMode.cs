using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static Build;

/// <summary>Grenade mode's prefabs and levels, and the level elements placed in levels.</summary>
public static partial class Scenes
{
    static GameObject grenade, bombsUI, trampolineBurst;

    static partial void RegisterMoreModes()
    {
        var explosion = Engine.Prefab(() => Particles("Explosion", null).gameObject);
        var countdown = Engine.Prefab(() =>
        {
            var root = Obj("GrenadeCountdown");
            var label = Obj("Label", root.transform);
            label.AddComponent<TextMeshPro>();
            label.AddComponent<MeshRenderer>();
            root.AddComponent<GrenadeCountdown>();
            return root;
        });
        grenade = Engine.Prefab(() =>
        {
            var g = Obj("Grenade");
            g.layer = GameData.GRENADE_LAYER;
            g.AddComponent<SpriteRenderer>().sprite = Art("grenade");
            g.AddComponent<Rigidbody2D>();
            g.AddComponent<CircleCollider2D>().radius = 0.15f;
            var behaviour = g.AddComponent<GrenadeBehaviour>();
            behaviour.explosionPrefab = explosion;
            behaviour.grenadeCountdownPrefab = countdown;
            Explodable(g, behaviour.OnAnotherGrenadeExplosion);
            return g;
        });
        var grenadeIcon = Engine.Prefab(() => BulletIcon("GrenadeIcon", "grenade_icon"));
        bombsUI = Engine.Prefab(() => AmmoList("BombsList", grenadeIcon, grenadeIcon));
        trampolineBurst = Engine.Prefab(() => Particles("TrampolineBurst", null).gameObject);
        for (int id = 1; id <= 4; id++) RegisterLevel(GameMode.Grenade, id);
    }

    static partial void RoomExtras(GameRoomUIController room) => room.bombsUI = bombsUI;

    static partial void GrenadeCharacter(Transform parent, float x, float y)
    {
        var character = Character(parent, x, y, out var arm, out var shootPoint);
        character.AddComponent<CircleCollider2D>().isTrigger = true;
        var points = new List<Transform>();
        for (int i = 1; i <= 10; i++)
        {
            var point = Obj("Point" + i, character.transform);
            point.AddComponent<SpriteRenderer>().sprite = Art("trajectory_point");
            point.SetActive(false);
            points.Add(point.transform);
        }
        character.AddComponent<ThrowTrajectory>().Set("trajectoryPoints", points);
        var controller = character.AddComponent<CharacterWithGrenadeController>();
        controller.shootPoint = shootPoint;
        controller.armTransform = arm;
        controller.grenadePrefab = grenade;
        controller.characterLifes = character.AddComponent<CharacterLifes>();
        controller.bloodParticles = Particles("Blood", character.transform);
        Explodable(character, controller.OnExplosion);
    }

    static partial void LevelElements(GameMode mode, int id, Transform level)
    {
        if (mode == GameMode.Grenade && id <= 2) Trampoline(level, 2.4f, -3.35f);
        else if (mode == GameMode.Grenade) Hostage("Hostage", level, 2.4f, -2.9f);
        MoreLevelElements(mode, id, level);
    }

    static partial void MoreLevelElements(GameMode mode, int id, Transform level);

    static GameObject Trampoline(Transform parent, float x, float y)
    {
        var root = Obj("Trampoline", parent, x, y);
        root.layer = GameData.TRAMPOLINE_LAYER;
        var collider = root.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(1.2f, 0.3f);
        SpriteRenderer Part(string name, float py) { var r = Obj(name, root.transform, 0, py).AddComponent<SpriteRenderer>(); r.sprite = Art("trampoline_" + name.ToLower()); return r; }
        var top = Part("Top", 0.1f);
        var bottom = Part("Bottom", -0.1f);
        var spring = Part("Spring", 0);
        var broken = Part("Destroyed", 0).gameObject;
        broken.SetActive(false);
        var trampoline = root.AddComponent<TrampolineBehaviour>()
            .Set("bouncyCollider", collider).Set("bouncyMaterial", top).Set("bottomMaterial", bottom).Set("springMaterial", spring)
            .Set("destroyedTrampoline", broken).Set("leftLeg", Obj("LeftLeg", root.transform).transform).Set("rightLeg", Obj("RightLeg", root.transform).transform)
            .Set("destroyParticles", trampolineBurst);
        Explodable(root, trampoline.OnExplosion);
        return root;
    }
}
