using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player's saved data. Loaded from its encrypted file in Awake and written back by Save.
/// </summary>
public class UserPreferences : MonoBehaviour
{
    private const string PREFERENCES_FILE = "prefs.bin";

    public PlayerData playerData = new PlayerData();

    private void Awake()
    {
        if (EncryptedFile.FileExists(PREFERENCES_FILE))
        {
            playerData = JsonUtility.FromJson<PlayerData>(EncryptedFile.ReadFile(PREFERENCES_FILE));
        }
    }

    public void Save()
    {
        EncryptedFile.WriteFile(PREFERENCES_FILE, JsonUtility.ToJson(playerData));
    }
}

[Serializable]
public class PlayerData
{
    public PlayerSkins skins = new PlayerSkins();
    public int levelsCompleted;
    public int gameRuns;
    public bool showNewTagOnBombsGameMode = true;
    public bool showNewTagOnKillingSpreeGameMode = true;
    public bool RODOAccepted;
    public bool sound = true;
    public bool music = true;
    public bool gameRated;
    public int money;
    public int gems;
}

/// <summary>
/// The skin in use and the ids of the skins owned; the first skin is owned from the start.
/// </summary>
[Serializable]
public class PlayerSkins
{
    public int ChoosenSkin = 1;
    public List<int> ownedSkins = new List<int>() { 1 };

    public int OwnedSkinsCount
    {
        get { return ownedSkins.Count; }
    }
}
