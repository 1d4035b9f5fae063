using UnityEngine;
using static Build;

/// <summary>The KillingSpreeGameModeRoom scene, its target prefabs and levels with spawn points.</summary>
public static partial class Scenes
{
    static GameObject enemyTarget, hostageTarget, notEnoughKillsPanel;

    static partial void RegisterKillingSpree()
    {
        Engine.Scenes["KillingSpreeGameModeRoom"] = KillingSpreeRoom;
        enemyTarget = Engine.Prefab(() => Target("EnemyTarget", true));
        hostageTarget = Engine.Prefab(() => Target("HostageTarget", false));
        notEnoughKillsPanel = Engine.Prefab(() =>
        {
            var panel = LosePanel("NotEnoughKillsPanel", "Not enough kills");
            var texts = panel.AddComponent<UI_LosePanel_NotEnoughKills>();
            texts.loseTypeText = Label("LoseType", panel.transform);
            texts.killCountText = Label("KillCount", panel.transform);
            return panel;
        });
        for (int id = 1; id <= 3; id++)
        {
            int level = id;
            Engine.Resource("Levels/KillingSpree/Level_" + id, Engine.Prefab(() => SpreeLevel(level)));
        }
    }

    static GameObject Target(string name, bool enemy)
    {
        var root = Obj(name);
        root.AddComponent<TargetSpawnElement>();
        if (enemy) Enemy("Enemy", root.transform, 0, 0);
        else Hostage("Hostage", root.transform, 0, 0);
        return root;
    }

    static void KillingSpreeRoom()
    {
        var ui = Ui("KillingSpreeRoomUI");
        var lifes = RoomBasics(ui);
        var room = ui.AddComponent<KillingSpreeGameRoomUIController>();
        var bullets = AmmoList("BulletsList", goldIcon, normalIcon);
        bullets.transform.SetParent(ui.transform, false);
        var kills = Ui("Kills", ui.transform).AddComponent<UI_EnemiesKilledCount>();
        kills.Set("enemiesKilledText", Label("KillsText", kills.transform));
        var timer = Ui("Timer", ui.transform).AddComponent<UI_Timer>();
        timer.circleFull = new Color(0.3f, 0.8f, 0.3f);
        timer.circleHalf = new Color(0.9f, 0.8f, 0.2f);
        timer.circleEmpty = new Color(0.9f, 0.2f, 0.2f);
        timer.fillCircle = Picture("Fill", timer.transform, "timer_ring").gameObject;
        Label("Time", timer.fillCircle.transform);
        room.Set("lifes", lifes).Set("bullets", bullets.GetComponent<UI_BulletsList>()).Set("enemiesKilled", kills).Set("timer", timer);
        room.ExitButton = Press("Exit", ui.transform, room.OnBackToMainMenu);
        room.RestartButton = Press("Restart", ui.transform, room.OnRestart);

        var controllerObject = Obj("KillingSpreeGameController");
        var panels = EndPanels(controllerObject).Set("notEnoughKillsPanelPrefab", notEnoughKillsPanel.GetComponent<UI_LosePanel>());
        var skins = controllerObject.AddComponent<EnemiesSkinsSetter>().Set("enemyAtlasesList", enemyAtlases);
        var spawns = controllerObject.AddComponent<TargetSpawnsManager>();
        controllerObject.AddComponent<KillingSpreeGameController>()
            .Set("gameRoomUI", room).Set("endPanelsFactory", panels).Set("skinsSetter", skins).Set("targetSpawnsManager", spawns)
            .Set("worldBeginPrefab", worldBegin.GetComponent<UI_WorldBegin>());

        Obj("Input").AddComponent<CharacterInputController>();
    }

    static GameObject SpreeLevel(int id)
    {
        var level = Obj("Level_" + id);
        Wall("Floor", level.transform, 0, -4, 7.6f, 1);
        Wall("LeftWall", level.transform, -3.3f, 0.5f, 1, 10);
        Wall("RightWall", level.transform, 3.3f, 0.5f, 1, 10);
        Wall("Ceiling", level.transform, -1.85f, 5, 3.7f, 1);
        GunCharacter(level.transform, -1.5f, -3f);
        Wall("PlatformA", level.transform, 1.5f, 0.9f, 0.8f, 0.2f);
        Wall("PlatformB", level.transform, 2.2f, 2.9f, 0.8f, 0.2f);
        Wall("PlatformC", level.transform, -2.6f, 0.9f, 0.6f, 0.2f);
        Spawn("SpawnA", level.transform, 1.5f, 1.6f, KillingSpreeSpawnTargetType.Enemy);
        Spawn("SpawnB", level.transform, 2.2f, 3.6f, KillingSpreeSpawnTargetType.Enemy);
        Spawn("SpawnC", level.transform, -2.5f, 1.6f, KillingSpreeSpawnTargetType.Enemy);
        Spawn("HostageSpawn", level.transform, 2.3f, -2.9f, KillingSpreeSpawnTargetType.Hostage);
        return level;
    }

    static void Spawn(string name, Transform parent, float x, float y, KillingSpreeSpawnTargetType type) =>
        Obj(name, parent, x, y).AddComponent<TargetSpawn>().Set("spawnType", type)
            .Set("enemyPrefab", enemyTarget.GetComponent<TargetSpawnElement>()).Set("hostagePrefab", hostageTarget.GetComponent<TargetSpawnElement>());
}
