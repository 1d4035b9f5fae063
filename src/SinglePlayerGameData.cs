/// <summary>
/// The mode and level being played.
/// </summary>
public class SinglePlayerGameData
{
    public GameMode Mode { get; private set; }
    public LevelData LevelData { get; private set; }

    public SinglePlayerGameData(GameMode mode, LevelData levelData)
    {
        Mode = mode;
        LevelData = levelData;
    }
}
