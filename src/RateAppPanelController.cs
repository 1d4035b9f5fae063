/*
 * Rating panel whose content is scaled by iTween. It scales in over 0.3 s and out over 0.2 s,
 * ignoring time scale so the tweens also run while the game is paused. iTween calls
 * PanelScaleTween by name on each update. Rating opens the store link and saves the rated flag,
 * which stops RateAppPanel from showing it again. Both buttons play the outro, which destroys the
 * panel when it completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateAppPanelController : MonoBehaviour
{
    private Transform scalableContent;

    void Awake()
    {
        scalableContent = transform.FindDeepChild("ScalableContent");

        AppearPanel();
        // Starting the content at scale zero keeps it from appearing at full size before the first
        // tween update.
        PanelScaleTween(0);
    }

    private void AppearPanel()
    {
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 0f, "to", 1f, "onupdate", "PanelScaleTween", "time", .3f,
            "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    private void DisappearPanel()
    {
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 1f, "to", 0f, "onupdate", "PanelScaleTween", "time", .2f,
            "ignoretimescale", true, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "OnDisappearPanelEnd"));
    }

    private void PanelScaleTween(float scale)
    {
        scalableContent.localScale = Vector3.one * scale;
    }

    private void OnDisappearPanelEnd()
    {
        Destroy(gameObject);
    }

    public void OnRateUsButtonPressed()
    {
        Application.OpenURL(Singleton<Globals>.instance.rateAppLink_Android);

        Singleton<UserPreferences>.instance.playerData.gameRated = true;
        Singleton<UserPreferences>.instance.Save();

        DisappearPanel();
    }

    public void OnCancelButtonPressed()
    {
        DisappearPanel();
    }
}
