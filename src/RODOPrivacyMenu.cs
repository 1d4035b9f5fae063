/*
 * Privacy menu that caches its animator and singletons in Awake and registers for back presses.
 * Withdrawing consent spawns the confirmation screen and hides this menu; the privacy button opens
 * the policy link; back hides the menu. Both closing paths end in the Hide animation, whose end
 * callback unregisters and destroys the menu.
 */
using UnityEngine;

public class RODOPrivacyMenu : MonoBehaviour, IBackAction, IOnEndAnimation
{
    private Animator anim;
    private Globals globals;
    private AudioController audio;
    private UserPreferences userPrefernces;
    
    public void Awake()
    {
        anim = GetComponent<Animator>();
        globals = Singleton<Globals>.instance;

        userPrefernces = Singleton<UserPreferences>.instance;
        audio = Singleton<AudioController>.instance;

        Singleton<BackManager>.instance.RegisterObject(this);
    }
    
    public void OnClickCancelConsent()
    {
        audio.Play("snd_button");

        Instantiate(Resources.Load<GameObject>("RODO_CancelConsent_Sucessfully"));
        anim.SetTrigger("Hide");
    }

    public void OnClickPrivacy()
    {
        audio.Play("snd_button");

        Application.OpenURL(globals.privacyPolicyLink);
    }

    public void OnBackAction()
    {
        audio.Play("snd_button");
        anim.SetTrigger("Hide");
    }

    public void OnEndAnimation()
    {
        Singleton<BackManager>.instance.UnregisterObject(this);
        Destroy(gameObject);
    }
}
