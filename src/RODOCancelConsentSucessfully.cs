/*
 * Confirmation screen shown after consent is withdrawn. It clears and saves the stored consent,
 * waits one second, reopens the consent panel and plays its own Hide animation. When that
 * animation ends, the callback unregisters it from the back manager and destroys it.
 */
using System.Collections;
using UnityEngine;

public class RODOCancelConsentSucessfully : MonoBehaviour, IOnEndAnimation, IBackAction
{
    private UserPreferences userPreferences;
    private float waitSeconds = 1f;
    private Animator anim = null;

    void Awake()
    {
        anim = GetComponent<Animator>();
        userPreferences = Singleton<UserPreferences>.instance;

        Singleton<BackManager>.instance.RegisterObject(this);
    }

    void Start()
    {
        StartCoroutine(ShowRODO());
    }

    IEnumerator ShowRODO()
    {
        //User cancel RODO acception in RODOPrivacyMenu
        userPreferences.playerData.RODOAccepted = false;
        // Saving before the wait means the withdrawal is stored even if this object is destroyed
        // during the delay.
        userPreferences.Save();

        yield return new WaitForSeconds(waitSeconds);

        Instantiate(Resources.Load<GameObject>("RODO_Info"));
        anim.SetTrigger("Hide");
    }

    public void OnEndAnimation()
    {
        Singleton<BackManager>.instance.UnregisterObject(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Left empty so the back button cannot dismiss this screen.
    /// </summary>
    public void OnBackAction()
    {
    }
}
