/*
 * Prepares the killing-spree button in the main menu on Awake. The lock state compares the
 * standard-mode star total with the killing-spree threshold, unless unlockAll is set. The progress
 * text counts killing-spree stars against three per level. While the saved flag is true, a 'new'
 * tag slides in with iTween, and MainMenuController triggers DisappearNewTag when the mode is
 * first opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillingSpreeButtonMainMenu : MonoBehaviour
{
    public GameObject lockedPanel;
    public Text lockedProgress;
    public Text modeProgress;
    public RectTransform newTag;

    private Vector3 newTagHiddenPosition;
    private Vector3 newTagShownPosition;

    void Awake()
    {
        // These are the hidden and shown anchored positions that NewTagAppearTween blends between.
        newTagHiddenPosition = new Vector3(-10, -70, 0);
        newTagShownPosition = new Vector3(-26.5f, -189.3f, 0);

        CheckIfModeIsUnlocked();
        SetProgress();
        SetNewTag();
    }

    private void CheckIfModeIsUnlocked()
    {
        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard).GetStarsInMode();

        if(starsEarned >= Singleton<Globals>.instance.starsToUnlockKillingSpree || Singleton<Globals>.instance.unlockAll)
        {
            lockedPanel.SetActive(false);
            return;
        }

        // For example, 5 stars of 15 needed shows '5/15'; the early return above skips this once
        // the mode is unlocked.
        lockedProgress.text = starsEarned + "/" + Singleton<Globals>.instance.starsToUnlockKillingSpree;
    }

    private void SetProgress()
    {
        int maxModeStars = Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.KillingSpree).OverallLevels * 3;

        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.KillingSpree).GetStarsInMode();

        modeProgress.text = starsEarned.ToString() + "/" + maxModeStars;
    }

    void SetNewTag()
    {
        if (Singleton<UserPreferences>.instance.playerData.showNewTagOnKillingSpreeGameMode)
        {

            AppearNewTag();
        }
        else
        {
            // With the flag off, the tag object is switched off entirely instead of being tweened.
            newTag.gameObject.SetActive(false);
        }
    }

    void AppearNewTag()
    {
        // Appearing takes 0.3 seconds with ease-out; disappearing uses ease-in over the same time.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "NewTagAppearTween", "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void DisappearNewTag()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "NewTagAppearTween", "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
    }

    void NewTagAppearTween(float value)
    {
        // At value 1 the tag lands on (-26.5, -189.3); the z component is dropped when the Vector3
        // is assigned to the 2D anchored position.
        newTag.anchoredPosition = newTagHiddenPosition + (newTagShownPosition - newTagHiddenPosition) * value;
    }
}
