/*
 * Options popup that animates in on Start and out on exit. A darkening overlay fades its alpha
 * between 0 and 0.8 while the menu panel scales between 0 and 1. Sound and music toggles flip both
 * the button sprite and the saved player flags, saving after each change. The panel registers with
 * BackManager on Awake so the back action closes it, and it destroys itself when the pop-out tween
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsPanelController : MonoBehaviour, IBackAction
{
    /// <summary>
    /// Local copies of the saved flags, loaded in SetupMusicAndSoundButtons and kept in step by the
    /// toggles.
    /// </summary>
    private bool IsMusicOn;
    private bool IsSoundOn;

    [Header("Prefabs")]
    public Sprite SoundON, SoundOFF;
    public Sprite MusicON, MusicOFF;

    private Image darkenImage;
    private Image soundImage;
    private Image musicImage;
    private RectTransform menuPanel;

    /// <summary>
    /// Set on the first exit, so repeated taps or back presses during the closing animation don't
    /// start it again.
    /// </summary>
    private bool currentlyInExit = false;

    #region Unity
    private void Awake()
    {
        Singleton<BackManager>.instance.RegisterObject(this);
    }

    // Use this for initialization
    void Start ()
    {
        // Children are found by name, so these names must match the prefab.
        darkenImage = transform.FindDeepChild("Darken").GetComponent<Image>(); 
        menuPanel = transform.FindDeepChild("OptionsMain").GetComponent<RectTransform>(); 
        musicImage = transform.FindDeepChild("MusicBtn").GetComponent<Image>(); 
        soundImage = transform.FindDeepChild("SoundBtn").GetComponent<Image>(); 

        // The panel starts at zero scale and the overlay at alpha 0, so nothing shows before the
        // tweens begin.
        menuPanel.transform.localScale = new Vector3(0, 0, 0);
	
		OnDarkenTween(0);
        FadeIn();
        PopIn();

        SetupMusicAndSoundButtons();
	}
    #endregion

    private void SetupMusicAndSoundButtons()
    {
        IsSoundOn = Singleton<UserPreferences>.instance.playerData.sound;
        if (IsSoundOn)
        {
            soundImage.sprite = SoundON;
        }
        else
        {
            soundImage.sprite = SoundOFF;
        }

        IsMusicOn = Singleton<UserPreferences>.instance.playerData.music;
        if (IsMusicOn)
        {
            musicImage.sprite = MusicON;
        }
        else
        {
            musicImage.sprite = MusicOFF;
        }
    }

    public void SoundOnOff()
    {
        // Turning sound off plays no click. Turning it on plays the click only after the flag is
        // set to true.
        if (IsSoundOn) {
            soundImage.sprite = SoundOFF;
            IsSoundOn = !IsSoundOn;
            Singleton<UserPreferences>.instance.playerData.sound = false;

        } else {

            soundImage.sprite = SoundON; 
            IsSoundOn = !IsSoundOn;

            Singleton<UserPreferences>.instance.playerData.sound = true;
            Singleton<AudioController>.instance.Play("snd_button");
        }

        Singleton<UserPreferences>.instance.Save();
    }

    public void MusicOnOff()
    {
        // The click plays before the toggle, whatever the new music state.
        Singleton<AudioController>.instance.Play("snd_button");

        if (IsMusicOn) {
            musicImage.sprite = MusicOFF; 
            IsMusicOn = !IsMusicOn;

            Singleton<UserPreferences>.instance.playerData.music = false;
            // Background volume goes to 0 when music is off and to 1 when it is on;
            // MainMenuController also restores 1 on entry when music is enabled.
            Singleton<AudioController>.instance.SetBackgroundVolume(0f, 0f);

        } else {
            musicImage.sprite = MusicON;
            IsMusicOn = !IsMusicOn;

            Singleton<UserPreferences>.instance.playerData.music = true;
            Singleton<AudioController>.instance.SetBackgroundVolume(1f, 0f);

        }

        Singleton<UserPreferences>.instance.Save();
    }

    public void OnPrivatePolicyButton()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        Instantiate(Resources.Load<GameObject>("RODO_Privacy_Menu"));
    }

    public void OnRateAppButton()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        // Opens whatever link Globals holds.
        Application.OpenURL(Singleton<Globals>.instance.rateAppLink);
    }

    public void OnOptionExit()
    {
        if (!currentlyInExit)
        {
            Singleton<AudioController>.instance.Play("snd_button");

            FadeOut();
            PopOut();

            currentlyInExit = true;
        }
    }

    private void FadeIn()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 0.8f, "onupdate", "OnDarkenTween", "time", 0.2f));
    }

    private void FadeOut()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.8f, "to", 0f, "onupdate", "OnDarkenTween", "time", 0.2f));
    }

    private void PopIn()
    {
        // easeOutBack overshoots past 1 briefly, so the panel grows slightly larger before
        // settling.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "OnPoppingTween", "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    private void PopOut()
    {
        // Only this tween has an oncomplete, so destruction waits for the 0.2-second scale-down;
        // the 0.2-second fade-out runs alongside it.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "OnPoppingTween", "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "OnPanelPopOutCompleted"));
    }

    void OnDarkenTween(float value)
    {
        Color currentColor = darkenImage.color;
        // Only alpha changes; the overlay keeps its RGB colour from the prefab.
        currentColor.a = value;
        darkenImage.color = currentColor;
    }

    void OnPoppingTween(float value)
    {
        Vector3 currentScale = menuPanel.transform.localScale;
        // x and y follow the tween, while z stays at the 0 set in Start.
        currentScale.x = value;
        currentScale.y = value;
        menuPanel.transform.localScale = currentScale;
    }

    void OnPanelPopOutCompleted()
    {
        Destroy(gameObject);
    }

    public void OnBackAction()
    {
        OnOptionExit();
    }
}
