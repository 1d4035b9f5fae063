using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces the mode that was just unlocked; closes by its button.
/// </summary>
public class ModeUnlockedPanelController : MonoBehaviour
{
    [SerializeField] private Text modeText;

    private GameMode modeFinished;

    public GameMode ModeFinished
    {
        get { return modeFinished; }
        set
        {
            modeFinished = value;
            modeText.text = Singleton<LanguageController>.instance.GetStringWithSpaces("GameMode_" + value);
        }
    }

    public void OnCloseButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        Destroy(gameObject);
    }
}
