/*
 * Fades a panel's CanvasGroup alpha in or out with iTween, ignoring the time scale. iTween calls
 * OnFadeTween and the completion methods by name, so renaming them silently stops the fade. Awake
 * sets alpha to 0, so a panel stays invisible until FadeIn. Clicks are allowed only after the
 * fade-in ends and are blocked as soon as FadeOut starts. When the fade-out ends, the object is
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// Fades a panel in and out on unscaled time, so it works while time is stopped. The panel is
/// destroyed once faded out.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasPanelAnimation : MonoBehaviour
{
    [SerializeField] private float fadeTime = 0.3f;

    public Observable.Subject OnPanelShow = new Observable.Subject();

    private CanvasGroup canvasGroup;
    private bool interactable;

    public bool Interactable
    {
        get { return interactable; }
    }

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Starts fully transparent, so FadeIn's 0-to-1 tween begins from what is shown.
        OnFadeTween(0f);
    }

    public void FadeIn()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "OnFadeTween", "time", fadeTime, "ignoretimescale", true, "oncomplete", "OnFadeInCompleted"));
    }

    public void FadeOut()
    {
        interactable = false;
        canvasGroup.interactable = false;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "OnFadeTween", "time", fadeTime, "ignoretimescale", true, "oncomplete", "OnFadeOutCompleted"));
    }

    private void OnFadeTween(float value)
    {
        canvasGroup.alpha = value;
    }

    private void OnFadeInCompleted()
    {
        interactable = true;
        canvasGroup.interactable = true;
        // OnPanelShow rises only after the fade-in completes, not when FadeIn is called.
        OnPanelShow.Rise();
    }

    private void OnFadeOutCompleted()
    {
        Destroy(gameObject);
    }
}
