/*
 * Creates end-of-game panels from prefabs set in the inspector. CreateLosePanel picks the prefab
 * by lose type, instantiates it, and then sets the revive button and skip button from its flags.
 * The skip button is only ever turned off here, never on. NoLifes and any unrecognised type share
 * the default branch of GetLosePanelPrefab.
 */
using UnityEngine;

/// <summary>
/// Spawns the end-of-game panels: one lose panel for each way of losing, and the win panel.
/// </summary>
public class EndPanelsFactory : MonoBehaviour
{
    public enum LoseType
    {
        NoLifes,
        NoAmmo,
        HostageDead,
        NotEnoughKills,
    }

    [Header("Prefabs")]
    [SerializeField] private UI_LosePanel noLifesPanelPrefab;
    [SerializeField] private UI_LosePanel noAmmoPanelPrefab;
    [SerializeField] private UI_LosePanel hostageDeadPanelPrefab;
    [SerializeField] private UI_LosePanel notEnoughKillsPanelPrefab;
    [SerializeField] private UI_WinPanel winPanelPrefab;

    public UI_LosePanel CreateLosePanel(LoseType type, bool reviveEnabled, bool skipEnabled)
    {
        UI_LosePanel panel = Instantiate(GetLosePanelPrefab(type));
        // Revive is set both ways; skip is only disabled when skipEnabled is false.
        panel.EnableReviveButton(reviveEnabled);

        if (!skipEnabled)
        {
            panel.DisableSkipButton();
        }

        return panel;
    }

    public UI_WinPanel CreateWinPanel()
    {
        return Instantiate(winPanelPrefab);
    }

    private UI_LosePanel GetLosePanelPrefab(LoseType type)
    {
        switch (type)
        {
            case LoseType.NoAmmo:
                return noAmmoPanelPrefab;
            case LoseType.HostageDead:
                return hostageDeadPanelPrefab;
            case LoseType.NotEnoughKills:
                return notEnoughKillsPanelPrefab;
            // NoLifes has no case of its own and falls through to here with any value not listed.
            default:
                return noLifesPanelPrefab;
        }
    }
}
