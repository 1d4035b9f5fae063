using UnityEngine;

/// <summary>
/// Spawns a new copy of the mode-unlocked panel prefab each time it is called.
/// </summary>
public class ModeUnlockedFactory : MonoBehaviour
{
    [SerializeField] private ModeUnlockedPanelController panelPrefab;

    public ModeUnlockedPanelController SpawnPanel(GameMode mode)
    {
        return Instantiate(panelPrefab);
    }
}
