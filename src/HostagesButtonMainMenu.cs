/*
 * Sets up the hostage-mode button on Awake. The lock overlay is hidden once the standard-mode star
 * total reaches the hostage threshold or everything is unlocked; otherwise the button shows earned
 * over required stars. The progress label always shows hostage-mode stars against three per level.
 */
using UnityEngine;
using UnityEngine.UI;

public class HostagesButtonMainMenu : MonoBehaviour
{
    public GameObject lockedPanel;
    public Text lockedProgress;
    public Text modeProgress;

    void Awake()
    {
        CheckIfModeIsUnlocked();
        SetProgress();
    }

    private void CheckIfModeIsUnlocked()
    {
        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard).GetStarsInMode();

        if (starsEarned >= Singleton<Globals>.instance.starsToUnlockHostages || Singleton<Globals>.instance.unlockAll)
        {
            lockedPanel.SetActive(false);
            return;
        }

        lockedProgress.text = starsEarned + "/" + Singleton<Globals>.instance.starsToUnlockHostages;
    }

    private void SetProgress()
    {
        int maxModeStars = Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Hostage).OverallLevels * 3;

        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.Hostage).GetStarsInMode();

        modeProgress.text = starsEarned.ToString() + "/" + maxModeStars;
    }
}
