/// <summary>
/// Spawn target kinds for the killing spree mode, with None as the default zero.
/// </summary>
public enum KillingSpreeSpawnTargetType
{
    None,
    Enemy,
    DoubleEnemy,
    Hostage,
}
