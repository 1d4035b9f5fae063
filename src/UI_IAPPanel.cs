/*
 * The shop panel, loaded from a resource path and instantiated by CrateIAPPanel. It registers with
 * BackManager in Awake and unregisters in OnDestroy. The back action routes to the close button,
 * which plays a click sound and destroys the panel.
 */
using UnityEngine;

/// <summary>
/// The shop panel; closes by its button and by back.
/// </summary>
public class UI_IAPPanel : MonoBehaviour, IBackAction
{
    private const string PANEL_PATH = "Prefabs/UI/IAPPanel";

    public static UI_IAPPanel CrateIAPPanel()
    {
        return Instantiate(Resources.Load<UI_IAPPanel>(PANEL_PATH));
    }

    private void Awake()
    {
        Singleton<BackManager>.instance.RegisterObject(this);
    }

    public void OnCloseButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        Destroy(gameObject);
    }

    public void OnBackAction()
    {
        OnCloseButtonPressed();
    }

    private void OnDestroy()
    {
        // Pairs with the registration in Awake, so BackManager never keeps a destroyed panel.
        Singleton<BackManager>.instance.UnregisterObject(this);
    }
}
