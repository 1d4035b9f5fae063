using UnityEngine;

/// <summary>
/// Game-wide settings and the level chosen to play. Mode is Non until a level is chosen.
/// </summary>
public class Globals : MonoBehaviour
{
    public SinglePlayerGameData gameData = new SinglePlayerGameData(GameMode.Non, null);

    [Header("Modes Unlocking")]
    public int starsToUnlockHostages = 3;
    public int starsToUnlockGrenades = 6;
    public int starsToUnlockKillingSpree = 9;
    public bool unlockAll = false;

    [Header("Links")]
    public string rateAppLink = "https://example.com/store/rate";
    public string rateAppLink_Android = "https://example.com/store/android/rate";
    public string privacyPolicyLink = "https://example.com/privacy-policy";

    [Header("Rate App Panel")]
    public int rateAppPanelFirstAppearAfterLevel = 3;
    public int rateAppPanelShowFrequency = 2;

    private bool analyticsAllowed;

    /// <summary>
    /// True once the player has given consent in this run.
    /// </summary>
    public bool AnalyticsAllowed
    {
        get { return analyticsAllowed; }
    }

    public void OnRodoAccepted()
    {
        analyticsAllowed = true;
    }
}
