/*
 * Sets up the grenade-mode button in the main menu on Awake. The lock overlay is hidden once
 * enough standard-mode stars are earned or unlockAll is set. The progress label shows grenade-mode
 * stars. A 'new' tag slides in with iTween while the saved player flag asks for it. Tweens feed a
 * 0–1 value to NewTagAppearTween, and MainMenuController calls DisappearNewTag on the first press.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadesButtonMainMenu : MonoBehaviour
{
    public GameObject lockedPanel;
    public Text lockedProgress;
    public Text modeProgress;
    public RectTransform newTag;

    private Vector3 newTagHiddenPosition;
    private Vector3 newTagShownPosition;

    void Awake()
    {
        // At tween value 0 the tag sits at the hidden point and at 1 at the shown point.
        newTagHiddenPosition = new Vector3(-10, -70, 0);
        newTagShownPosition = new Vector3(-26.5f, -189.3f, 0);

        CheckIfModeIsUnlocked();
        SetProgress();
        SetNewTag();
    }

    private void CheckIfModeIsUnlocked()
    {
        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.Standard).GetStarsInMode();

        // The unlock threshold is compared with standard-mode stars, not grenade-mode stars.
        if (starsEarned >= Singleton<Globals>.instance.starsToUnlockGrenades || Singleton<Globals>.instance.unlockAll)
        {
            lockedPanel.SetActive(false);
            return;
        }

        // Reached only while locked; for example, 7 stars earned of 20 required shows '7/20'.
        lockedProgress.text = starsEarned + "/" + Singleton<Globals>.instance.starsToUnlockGrenades;
    }

    private void SetProgress()
    {
        // Each level is worth up to three stars, so 12 levels give a maximum of 36.
        int maxModeStars = Singleton<GameModeDataManager>.instance.GetGameModeData(GameMode.Grenade).OverallLevels * 3;

        int starsEarned = Singleton<GameProgress>.instance.GetProgress(GameMode.Grenade).GetStarsInMode();

        modeProgress.text = starsEarned.ToString() + "/" + maxModeStars;
    }

    void SetNewTag()
    {
        if (Singleton<UserPreferences>.instance.playerData.showNewTagOnBombsGameMode)
        {

            AppearNewTag();
        }
        else
        {
            newTag.gameObject.SetActive(false);
        }
    }

    void AppearNewTag()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "NewTagAppearTween", "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void DisappearNewTag()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "NewTagAppearTween", "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
    }

    void NewTagAppearTween(float value)
    {
        // Linear blend of the two points: value 0.5 gives (-18.25, -129.65), halfway along the
        // path.
        newTag.anchoredPosition = newTagHiddenPosition + (newTagShownPosition - newTagHiddenPosition) * value;
    }
}
