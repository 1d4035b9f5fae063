/// <summary>
/// Two ad presentations, full-screen or special banner, numbered from one, so the default zero
/// matches neither.
/// </summary>
public enum AdShowType
{
    FullScreen = 1,
    SpecialBanner = 2,
}
