using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The papers shown before a world's first level: the world's name on its colour.
/// </summary>
public class UI_WorldBegin : MonoBehaviour
{
    [SerializeField] private Text worldNameText;
    [SerializeField] private Image worldColorImage;

    public void InitializePanel(int worldId)
    {
        GameMode mode = Singleton<Globals>.instance.gameData.Mode;
        WorldData world = Singleton<GameModeDataManager>.instance.GetGameModeData(mode).GetWorld(worldId);

        worldNameText.text = world.worldName;
        worldColorImage.color = world.worldColor;
    }
}
