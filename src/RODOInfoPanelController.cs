/*
 * Two-step consent panel. It registers for back presses, plays its appear animation after one
 * second and fills in localized main text. The first Agree moves to the second agreement and sets
 * the counter to 2 / 2. The second Agree stores and saves consent, notifies Globals and plays
 * Disappear; when that ends, the panel unregisters and destroys itself. Disagree quits the
 * application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RODOInfoPanelController : MonoBehaviour, IOnEndAnimation, IBackAction
{
    int currentAgreement = 1;

    void Awake()
    {
        Singleton<BackManager>.instance.RegisterObject(this);

        StartCoroutine(WaitToAppearPanel());
        SetMainText();
    }

    IEnumerator WaitToAppearPanel()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().SetTrigger("Appear");
    }

    private void SetMainText()
    {
        transform.FindDeepChild("MainTextField").GetComponent<Text>().text
            = Singleton<LanguageController>.instance.GetRichString("RODO_InfoPanel_MainText");
    }

    public void OnAgreeButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        if (currentAgreement == 1)
        {
            currentAgreement = 2;

            transform.FindDeepChild("AgreementTextGroup").GetComponent<Animator>().SetTrigger("Next");
            ChangeAgreementCounter();
        }
        else if (currentAgreement == 2)
        {
            Singleton<UserPreferences>.instance.playerData.RODOAccepted = true;
            Singleton<UserPreferences>.instance.Save();

            Singleton<Globals>.instance.OnRodoAccepted();

            GetComponent<Animator>().SetTrigger("Disappear");
        }
    }

    public void OnDisagreeButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        Application.Quit();
    }

    /// <summary>
    /// The back press does nothing, so the panel can only be answered with its buttons.
    /// </summary>
    public void OnBackAction()
    {
    }

    public void ChangeAgreementCounter()
    {
        transform.FindDeepChild("Counter").GetComponent<Text>().text = "2 / 2";
    }

    public void OnEndAnimation()
    {
        Singleton<BackManager>.instance.UnregisterObject(this);
        Destroy(gameObject);
    }
}
