/// <summary>
/// The moments an ad is tied to: game start, level finish, or special; numbered from one.
/// </summary>
public enum AdType
{
    OnGameStart = 1,
    OnLevelFinished = 2,
    SpecialAd = 3,
}
