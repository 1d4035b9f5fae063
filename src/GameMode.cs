/// <summary>
/// Game modes, with Non as the first member, so it is the default value, zero.
/// </summary>
public enum GameMode
{
    Non,
    Standard,
    Hostage,
    Grenade,
    KillingSpree,
}
