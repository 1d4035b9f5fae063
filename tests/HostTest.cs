using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Drives the host as a player would: typed commands, then what came back.</summary>
public abstract class HostTest : World
{
    protected static List<string> Do(params string[] commands) => commands.SelectMany(Host.Run).ToList();

    /// <summary>Boots to the main menu; with consent given the privacy panel stays away.</summary>
    protected static void Boot(bool consent = true)
    {
        Host.Start();
        Player.RODOAccepted = consent;
        Do("wait 1.7");
    }

    protected static GameObject Find(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == name);

    protected static T Find<T>(string name) => Find(name).GetComponent<T>();

    protected static PlayerData Player => Singleton<UserPreferences>.instance.playerData;

    protected static PlayerData SavedPlayer => JsonUtility.FromJson<PlayerData>(EncryptedFile.ReadFile("prefs.bin"));
}
