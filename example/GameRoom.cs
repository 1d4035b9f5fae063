using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using static Build;

/// <summary>The GameRoom scene, its prefabs and the level prefabs of the modes played in it.</summary>
public static partial class Scenes
{
    static GameObject bullet, bulletsUI, heart, goldIcon, normalIcon, tutorial, bombsTutorial, modeUnlocked, winPanel;
    static GameObject noLifesPanel, noAmmoPanel, hostageDeadPanel;
    static EnemyAtlasesList enemyAtlases;
    static BloodPartcilesObject blood;

    static partial void RegisterGameRooms()
    {
        Engine.Scenes["GameRoom"] = GameRoom;
        var hit = Engine.Prefab(() => Particles("BulletHit", null).gameObject);
        bullet = Engine.Prefab(() =>
        {
            var b = Obj("Bullet");
            b.layer = GameData.BULLET_LAYER;
            b.AddComponent<SpriteRenderer>().sprite = Art("bullet");
            b.AddComponent<Rigidbody2D>().gravityScale = 0;
            b.AddComponent<CircleCollider2D>().radius = 0.1f;
            var emitter = b.AddComponent<HitEmmiter>().Set("emmitPrefab", hit);
            b.AddComponent<BulletBehaviour>().Set("hitEmmiter", emitter);
            return b;
        });
        var bloodPrefab = Engine.Prefab(() => Particles("Blood", null).gameObject);
        blood = ScriptableObject.CreateInstance<BloodPartcilesObject>().Set("partciles", new List<ParticleSystem> { bloodPrefab.GetComponent<ParticleSystem>() });
        enemyAtlases = ScriptableObject.CreateInstance<EnemyAtlasesList>();
        enemyAtlases.enemyAtlases = new List<SpriteAtlas> { new SpriteAtlas(Art("enemy_body"), Art("enemy_head")), new SpriteAtlas(Art("enemy_body"), Art("enemy_head")) };

        heart = Engine.Prefab(() => { var h = Picture("Heart", null, "heart"); h.gameObject.AddComponent<UI_Heart>().Set("heartImage", h); return h.gameObject; });
        goldIcon = Engine.Prefab(() => BulletIcon("GoldBullet", "bullet_gold"));
        normalIcon = Engine.Prefab(() => BulletIcon("Bullet", "bullet_icon"));
        bulletsUI = Engine.Prefab(() => AmmoList("BulletsList", goldIcon, normalIcon));
        tutorial = Engine.Prefab(() => Tutorial("NormalTutorial", "Drag to aim, release to shoot"));
        bombsTutorial = Engine.Prefab(() => Tutorial("BombsTutorial", "Pull back to aim, release to throw"));
        modeUnlocked = Engine.Prefab(ModeUnlockedPanel);
        winPanel = Engine.Prefab(WinPanel);
        noLifesPanel = Engine.Prefab(() => LosePanel("NoLifesPanel", "No lives left"));
        noAmmoPanel = Engine.Prefab(() => LosePanel("NoAmmoPanel", "Out of ammo"));
        hostageDeadPanel = Engine.Prefab(() => LosePanel("HostageDeadPanel", "The hostage is dead"));

        RegisterLevelElements();
        for (int id = 1; id <= 6; id++) RegisterLevel(GameMode.Standard, id);
        for (int id = 1; id <= 4; id++) RegisterLevel(GameMode.Hostage, id);
        RegisterMoreModes();
        RegisterKillingSpree();
    }

    static partial void RegisterMoreModes();
    static partial void RegisterKillingSpree();
    static partial void RegisterLevelElements();

    static void RegisterLevel(GameMode mode, int id) =>
        Engine.Resource("Levels/" + mode + "/Level_" + id, Engine.Prefab(() => Level(mode, id)));

    /// <summary>The camera and the hearts row both rooms share.</summary>
    static UI_CharacterLifes RoomBasics(GameObject ui)
    {
        var camera = Obj("Main Camera");
        camera.AddComponent<Camera>().tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        var lifes = Ui("Lifes", ui.transform, 0, -60).AddComponent<UI_CharacterLifes>();
        return lifes.Set("lifePrefab", heart.GetComponent<UI_Heart>()).Set("lifesListTransform", lifes.transform);
    }

    static void GameRoom()
    {
        var ui = Ui("GameRoomUI");
        var lifes = RoomBasics(ui);
        var room = ui.AddComponent<GameRoomUIController>();
        ui.AddComponent<GameRoomUINotchAdjustment>().characterLifesRectTransform = (RectTransform)lifes.transform;
        room.Lifes = lifes;
        room.bulletsUI = bulletsUI;
        room.ExitButton = Press("Exit", ui.transform, room.OnBackToMainMenu);
        room.RestartButton = Press("Restart", ui.transform, room.OnRestart);
        RoomExtras(room);

        var controllerObject = Obj("GameController");
        var panels = EndPanels(controllerObject);
        var skins = controllerObject.AddComponent<EnemiesSkinsSetter>().Set("enemyAtlasesList", enemyAtlases);
        var unlocked = controllerObject.AddComponent<ModeUnlockedFactory>().Set("panelPrefab", modeUnlocked.GetComponent<ModeUnlockedPanelController>());
        controllerObject.AddComponent<GameController>()
            .Set("_gameRoomUI", room).Set("endPanelsFactory", panels).Set("skinsSetter", skins)
            .Set("normalModeTutorialPanel", tutorial.GetComponent<TutorialController>())
            .Set("bombsModeTutorialPanel", bombsTutorial.GetComponent<TutorialController>())
            .Set("worldBeginPrefab", worldBegin.GetComponent<UI_WorldBegin>()).Set("ModeUnlockedFactory", unlocked);

        Obj("Input").AddComponent<CharacterInputController>();
    }

    static partial void RoomExtras(GameRoomUIController room);

    static EndPanelsFactory EndPanels(GameObject owner) => owner.AddComponent<EndPanelsFactory>()
        .Set("noLifesPanelPrefab", noLifesPanel.GetComponent<UI_LosePanel>()).Set("noAmmoPanelPrefab", noAmmoPanel.GetComponent<UI_LosePanel>())
        .Set("hostageDeadPanelPrefab", hostageDeadPanel.GetComponent<UI_LosePanel>()).Set("winPanelPrefab", winPanel.GetComponent<UI_WinPanel>());

    static ParticleSystem Particles(string name, Transform parent, float x = 0, float y = 0) => Obj(name, parent, x, y).AddComponent<ParticleSystem>();

    static GameObject BulletIcon(string name, string sprite)
    {
        var icon = Ui(name).AddComponent<UI_Bullet>();
        icon.Set("bulletSprite", Art(sprite)).Set("bulletHuskSprite", Art(sprite + "_husk"));
        return icon.gameObject;
    }

    static GameObject AmmoList(string name, GameObject goldIcon, GameObject normalIcon)
    {
        var root = Ui(name, null, 0, -150);
        var list = Ui("List", root.transform);
        var count = Label("Count", list.transform).gameObject;
        root.AddComponent<UI_BulletsList>().Set("goldBulletPrefab", goldIcon.GetComponent<UI_Bullet>()).Set("bulletPrefab", normalIcon.GetComponent<UI_Bullet>())
            .Set("bulletsCount", count).Set("bulletsListTransform", list.transform);
        return root;
    }

    static GameObject Tutorial(string name, string text)
    {
        var root = Ui(name);
        root.AddComponent<TutorialController>();
        Label("Text", root.transform, text);
        return root;
    }

    static GameObject ModeUnlockedPanel()
    {
        var root = Ui("ModeUnlockedPanel");
        var panel = root.AddComponent<ModeUnlockedPanelController>().Set("modeText", Label("ModeText", root.transform));
        Press("Close", root.transform, panel.OnCloseButtonPressed);
        return root;
    }

    static GameObject LosePanel(string name, string title)
    {
        var root = Ui(name);
        var panel = root.AddComponent<UI_LosePanel>();
        Label("Title", root.transform, title);
        var restart = Press("Restart", root.transform, panel.OnRestartButtonPressed);
        restart.gameObject.AddComponent<Image>().sprite = Art("btn_restart");
        ((RectTransform)restart.transform).anchoredPosition = new Vector2(120, 260);
        panel.Set("reviveButtonObject", Press("Revive", root.transform, panel.OnReviveButtonPressed).gameObject)
            .Set("backToMenuButton", Press("Menu", root.transform, panel.OnBackToMenuButtonPressed).gameObject)
            .Set("restartLevelButton", restart.gameObject)
            .Set("skipLevelButton", Press("Skip", root.transform, panel.OnSkipLevelButtonPressed).gameObject)
            .Set("longRestartButtonSprite", Art("btn_restart_long"));
        return root;
    }

    static GameObject WinPanel()
    {
        var root = Ui("WinPanel");
        var panel = root.AddComponent<UI_WinPanel>();
        var colors = root.AddComponent<WinPanelColorsData>();
        var colorList = new List<StarColorData>();
        for (int i = 0; i <= 3; i++) colorList.Add(new StarColorData { stars = i, holeColor = new Color(0.2f * i, 0.2f, 0.2f), shadowColor = new Color(0.1f, 0.1f * i, 0.1f) });
        colors.Set("starsColors", colorList);

        var artwork = Ui("Artwork", root.transform).AddComponent<UI_WinArtwork>();
        artwork.Set("noStarsSprite", Art("win_0_stars")).Set("oneStarSprite", Art("win_1_star")).Set("twoStarsSprite", Art("win_2_stars"))
            .Set("threeStarsSprite", Art("win_3_stars")).Set("artworkImage", artwork.gameObject.AddComponent<Image>());

        var layout = Ui("Stars", root.transform).AddComponent<UI_WinStarsLayout>();
        var stars = new List<UI_WinStar>();
        var holes = new List<Image>();
        for (int i = 1; i <= 3; i++)
        {
            holes.Add(Picture("Hole" + i, layout.transform, "star_hole"));
            var star = Ui("Star" + i, layout.transform).AddComponent<UI_WinStar>();
            star.Set("starTransform", (RectTransform)Picture("StarImage", star.transform, "star").transform).Set("shadowImage", Picture("Shadow", star.transform, "star_shadow"));
            stars.Add(star);
        }
        layout.Set("layoutStars", stars).Set("starsHoles", holes);

        var prize = Ui("Prize", root.transform).AddComponent<UI_WinPrize>();
        prize.Set("prizeText", Label("Money", prize.transform)).Set("gemsIcon", Picture("GemsIcon", prize.transform, "gem").gameObject).Set("gemsText", Label("Gems", prize.transform));
        var description = Ui("Description", root.transform).AddComponent<UI_WinDescription>();
        description.Set("descriptionText", Label("DescriptionText", description.transform));

        panel.Set("starsLayout", layout).Set("artwork", artwork).Set("colorsData", colors).Set("prize", prize).Set("description", description);
        Press("Next", root.transform, panel.OnPlayNext);
        Press("Menu", root.transform, panel.OnBackToMenu);
        Press("Restart", root.transform, panel.OnRestartLevel);
        return root;
    }

    // ---- levels: a room of walls, the character, enemies and what the mode needs ----

    static GameObject Level(GameMode mode, int id)
    {
        var level = Obj("Level_" + id);
        Wall("Floor", level.transform, 0, -4, 7.6f, 1);
        Wall("LeftWall", level.transform, -3.3f, 0.5f, 1, 10);
        Wall("RightWall", level.transform, 3.3f, 0.5f, 1, 10);
        Wall("Ceiling", level.transform, -1.85f, 5, 3.7f, 1);
        if (mode == GameMode.Grenade) GrenadeCharacter(level.transform, -1.5f, -3f);
        else GunCharacter(level.transform, -1.5f, -3f);
        if (mode == GameMode.Standard || mode == GameMode.Grenade)
        {
            Enemy("Enemy", level.transform, 1.5f, -2.9f);
        }
        else
        {
            Wall("Platform", level.transform, 1.5f, 0.9f, 1.2f, 0.2f);
            Enemy("Enemy", level.transform, 1.5f, 1.6f);
            Hostage("Hostage", level.transform, 2.4f, -2.9f);
        }
        LevelElements(mode, id, level.transform);
        return level;
    }

    static partial void LevelElements(GameMode mode, int id, Transform level);
    static partial void GrenadeCharacter(Transform parent, float x, float y);

    static GameObject Wall(string name, Transform parent, float x, float y, float width, float height)
    {
        var wall = Obj(name, parent, x, y);
        wall.AddComponent<SpriteRenderer>().sprite = Art("wall");
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return wall;
    }

    static GameObject Character(Transform parent, float x, float y, out Transform arm, out Transform shootPoint)
    {
        var character = Obj("Character", parent, x, y);
        character.layer = GameData.PLAYER_LAYER;
        var body = Obj("Body", character.transform).AddComponent<SpriteRenderer>();
        arm = Obj("Arm", character.transform, 0, 0.3f).transform;
        var armRenderer = arm.gameObject.AddComponent<SpriteRenderer>();
        shootPoint = Obj("ShootPoint", arm, 0, -0.9f).transform;
        character.AddComponent<CharacterSkin>();
        character.GetComponent<CharacterSkin>().bodySpriteRenderer = body;
        character.GetComponent<CharacterSkin>().armSpriteRenderer = armRenderer;
        return character;
    }

    static void GunCharacter(Transform parent, float x, float y)
    {
        var character = Character(parent, x, y, out var arm, out var shootPoint);
        character.AddComponent<CircleCollider2D>().isTrigger = true;
        var trigger = Obj("BulletTrigger", character.transform);
        trigger.AddComponent<CircleCollider2D>().isTrigger = true;
        var gun = Obj("GunFire", arm);
        var flash = Particles("MuzzleFlash", gun.transform);
        var controller = character.AddComponent<CharacterController>();
        controller.bulletPrefab = bullet;
        controller.bulletTrigger = trigger.AddComponent<BulletTrigger>();
        controller.characterLifes = character.AddComponent<CharacterLifes>();
        controller.gunParticles = gun.AddComponent<GunFireParticles>().Set("fireParticles", new List<ParticleSystem> { flash });
        controller.bloodParticles = Particles("Blood", character.transform);
        controller.shootPoint = shootPoint;
        controller.armTransform = arm;
        Explodable(character, controller.OnExplosion);
    }

    static void Explodable(GameObject target, UnityEngine.Events.UnityAction reaction) =>
        ((UnityEngine.Events.UnityEvent)target.AddComponent<Explodable>().Get("onExplosion")).AddListener(reaction);

    /// <summary>A figure standing on its feet at y - 0.6: a kinematic body that the ragdoll lets fall, and a bullet trigger.</summary>
    static GameObject Figure(string name, Transform parent, float x, float y, out EnemyTriggerCollider trigger, out Ragdoll2D ragdoll, out WoundsManager wounds)
    {
        var figure = Obj(name, parent, x, y);
        figure.layer = GameData.ENEMY_LAYER;
        var body = figure.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        figure.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
        Obj("Body", figure.transform).AddComponent<SpriteRenderer>().sprite = Art("enemy_body");
        Obj("Head", figure.transform, 0, 0.5f).AddComponent<SpriteRenderer>().sprite = Art("enemy_head");
        var wound = Obj("Wound", figure.transform);
        wound.AddComponent<SpriteRenderer>().sprite = Art("wound");
        wound.SetActive(false);
        var triggerObject = Obj("HitTrigger", figure.transform);
        var box = triggerObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.8f, 1.4f);
        box.isTrigger = true;
        trigger = triggerObject.AddComponent<EnemyTriggerCollider>();
        ragdoll = figure.AddComponent<Ragdoll2D>().Set("rootBody", body).Set("bodies", new List<Rigidbody2D> { body });
        wounds = figure.AddComponent<WoundsManager>().Set("wounds", new List<GameObject> { wound });
        return figure;
    }

    static GameObject Enemy(string name, Transform parent, float x, float y)
    {
        var figure = Figure(name, parent, x, y, out var trigger, out var ragdoll, out var wounds);
        var enemy = figure.AddComponent<EnemyController>().Set("triggerCollider", trigger).Set("ragdoll", ragdoll).Set("woundsManager", wounds).Set("bloodParticles", blood);
        Explodable(figure, enemy.OnExplosion);
        return figure;
    }

    static GameObject Hostage(string name, Transform parent, float x, float y)
    {
        var figure = Figure(name, parent, x, y, out var trigger, out var ragdoll, out var wounds);
        var hostage = figure.AddComponent<HostageController>().Set("triggerCollider", trigger).Set("ragdoll", ragdoll).Set("woundsManager", wounds);
        Explodable(figure, hostage.OnExplosion);
        return figure;
    }
}
