/*
 * Reads the skins from an INI text asset in Awake, numbering them from Skin_1 upward. Each skin's
 * gender defaults to Male when the key is missing. Skins are looked up by id, including the
 * player's currently chosen skin, and counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skins listed in Resources/Data/Skins, sections Skin_1, Skin_2 and so on.
/// </summary>
public class SkinsManager : MonoBehaviour
{
    private const string SKINS_FILE = "Data/Skins";
    private const string SKIN_SECTION = "Skin_";
    private const string GENDER_KEY = "gender";

    private List<SkinData> skins = new List<SkinData>();

    private void Awake()
    {
        INIParser parser = new INIParser();
        parser.Open(Resources.Load<TextAsset>(SKINS_FILE));

        // Reading stops at the first missing section, so a gap such as Skin_3 missing hides Skin_4
        // and everything after it.
        for (int skinId = 1; parser.IsSectionExists(SKIN_SECTION + skinId); skinId++)
        {
            string gender = parser.ReadValue(SKIN_SECTION + skinId, GENDER_KEY, Gender.Male.ToString());
            // Enum.Parse throws on a gender name that is not a Gender member, for example a
            // misspelling.
            skins.Add(new SkinData(skinId, (Gender)Enum.Parse(typeof(Gender), gender)));
        }

        parser.Close();
    }

    public SkinData GetCurrentSkinData()
    {
        return GetSkinData(Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin);
    }

    public SkinData GetSkinData(int skinId)
    {
        // Returns null for an id that is not listed.
        return skins.Find(x => x.skinId == skinId);
    }

    public int GetAllSkinsCount()
    {
        return skins.Count;
    }
}

/// <summary>
/// A skin's id and gender, as read from the skins file.
/// </summary>
public class SkinData
{
    public int skinId;
    public Gender gender;

    public SkinData(int skinId, Gender gender)
    {
        this.skinId = skinId;
        this.gender = gender;
    }
}
