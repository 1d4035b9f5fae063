/*
 * Lose screen. Awake pauses the game by setting the time scale to zero, Start fades the panel in,
 * and buttons offer revive, restart, skip and back to menu. Restart and menu restore the time
 * scale before raising their game events, and OnDestroy restores it as well. Revive spends the
 * revive price when the player can afford it, saves preferences, raises the revive event and fades
 * out; otherwise it opens the purchase panel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_LosePanel : MonoBehaviour
{
    private const float reviveEnabledButtonsPosY = 260;
    private const float reviveDisabledButtonsPosY = 401;
    private CanvasPanelAnimation panelAnimation;

    [SerializeField]
    private GameObject reviveButtonObject;

    [SerializeField]
    private GameObject backToMenuButton;

    [SerializeField]
    private GameObject restartLevelButton;

    [SerializeField]
    private GameObject skipLevelButton;

    [SerializeField]
    private Sprite longRestartButtonSprite;

    private void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();
        TimeManager.SetTimeScale(0);
    }

    private void Start()
    {
        panelAnimation.FadeIn();
        GameEndPermissions.ShowSpecialPanel();
    }

    public void EnableReviveButton(bool enable)
    {
        reviveButtonObject.SetActive(enable);

        // When revive is hidden, the restart button takes its place and switches to the long
        // sprite.
        if (!enable)
        {
             // Multiplying by Vector2.up zeroes x and keeps y, centering the button on its anchor.
             // For example, (-120,50) becomes (0,50).
             restartLevelButton.GetComponent<RectTransform>().anchoredPosition = restartLevelButton.GetComponent<RectTransform>().anchoredPosition * Vector2.up;

            restartLevelButton.GetComponent<Image>().sprite = longRestartButtonSprite;
            // Resizes the image to the long sprite's pixel size.
            restartLevelButton.GetComponent<Image>().SetNativeSize();
        }
    }

    public void DisableSkipButton()
    {
        skipLevelButton.SetActive(false);
    }

    public void OnReviveButtonPressed()
    {
        // Analytics records the press, and the sound plays, before the interactable check, so
        // presses made during the fade are still counted.
        CustomAnalytics.AnalyticsController.OnRevivePressed();
        Singleton<AudioController>.instance.Play("snd_button");
        // The revive request is ignored while the panel animation is not interactable.
        if (!panelAnimation.Interactable)
        {
            return;
        }

        if (PlayerCurrency.Money >= GameData.REVIVE_PRICE)
        {
            CustomAnalytics.AnalyticsController.OnReviveGranted();
            PlayerCurrency.ConsumeMoney(GameData.REVIVE_PRICE);
            // Saved right after spending, so the deduction is stored.
            Singleton<UserPreferences>.instance.Save();
            GameActions.OnReviveUsed.Rise();
            panelAnimation.FadeOut();
        }
        else
        {
            CustomAnalytics.AnalyticsController.OnReviveDenied();
            UI_IAPPanel.CrateIAPPanel();
        }
    }

    public void OnBackToMenuButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        TimeManager.ResetTimeScale();
        GameActions.OnBackToMenu.Rise();
    }

    public void OnRestartButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        TimeManager.ResetTimeScale();
        GameActions.OnRestartLevel.Rise();
    }

    public void OnSkipLevelButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        // Unlike restart and menu, skip does not reset the time scale here; that happens only when
        // OnDestroy runs.
        GameActions.OnSkipLevel.Rise();
    }

    /// <summary>
    /// Replaces only the y of the anchored position and keeps x.
    /// </summary>
    private void SetRectTransformVerticalPosition(RectTransform rectTransform, float positionY)
    {
        Vector2 anchoredPosition = rectTransform.anchoredPosition;
        anchoredPosition.y = positionY;
        rectTransform.anchoredPosition = anchoredPosition;
    }

    private void OnDestroy()
    {
        TimeManager.ResetTimeScale();
    }

}
