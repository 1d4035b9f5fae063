/// <summary>
/// Money and gems kept in the player's data; every change rises its event. Saving is left to
/// the caller.
/// </summary>
public static class PlayerCurrency
{
    public static Observable.Subject OnMoneyValueChanged = new Observable.Subject();
    public static Observable.Subject OnGemsValueChanged = new Observable.Subject();

    private static PlayerData Data
    {
        get { return Singleton<UserPreferences>.instance.playerData; }
    }

    public static int Money
    {
        get { return Data.money; }
    }

    public static int Gems
    {
        get { return Data.gems; }
    }

    public static void AddMoney(int amount)
    {
        Data.money += amount;
        OnMoneyValueChanged.Rise();
    }

    public static void ConsumeMoney(int amount)
    {
        Data.money -= amount;
        OnMoneyValueChanged.Rise();
    }

    public static void AddGems(int amount)
    {
        Data.gems += amount;
        OnGemsValueChanged.Rise();
    }

    public static void ConsumeGems(int amount)
    {
        Data.gems -= amount;
        OnGemsValueChanged.Rise();
    }
}
