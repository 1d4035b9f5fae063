using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Drives the host as a player would: typed commands, then what came back.</summary>
public abstract class HostTest : World
{
    protected static List<string> Do(params string[] commands) => commands.SelectMany(Host.Run).ToList();

    /// <summary>Boots to the main menu; with consent given the privacy panel stays away.</summary>
    protected static void Boot(bool consent = true, string screen = "screen 1080 1920 1920")
    {
        Host.Start();
        Player.RODOAccepted = consent;
        Do(screen, "wait 1.7");
    }

    protected static GameObject Find(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == name);

    protected static T Find<T>(string name) => Find(name).GetComponent<T>();

    protected static PlayerData Player => Singleton<UserPreferences>.instance.playerData;

    protected static PlayerData SavedPlayer => JsonUtility.FromJson<PlayerData>(EncryptedFile.ReadFile("prefs.bin"));
}

public abstract class RoomTest : HostTest
{
    /// <summary>Boots, then opens the room with that level as a level picker would, and waits for input.</summary>
    protected static void Room(GameMode mode, int level, string scene = "GameRoom")
    {
        Boot();
        GameplayeHelper.InitializeGameData(mode, level);
        Engine.LoadSceneNow(scene);
        Do("wait 0.6");
    }

    protected static List<string> Shoot(float x, float y) => Do($"down {x} {y}", $"move {x} {y}", $"up {x} {y}");

    protected static List<string> Miss() => Shoot(0.5f, 5f);

    protected static List<string> ShootSelf() => Shoot(-1.5f, 3f);

    protected static int Icons() => Find("List").transform.childCount - 1;
}
