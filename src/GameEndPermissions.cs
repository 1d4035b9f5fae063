using UnityEngine.Advertisements;

/// <summary>
/// What may appear when a game ends: the rate-app panel, or a full-screen ad on restart.
/// </summary>
public static class GameEndPermissions
{
    private const string FULL_SCREEN_AD_PLACEMENT = "video";

    public static void ShowSpecialPanel()
    {
        RateAppPanel.TryToShowRateAppPanel();
    }

    public static void ShowOnlyAd()
    {
        Advertisement.Show(FULL_SCREEN_AD_PLACEMENT);
    }
}
