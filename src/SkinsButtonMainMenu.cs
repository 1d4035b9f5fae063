/*
 * Shows owned versus total skins on the menu's skins button, for example '4/12'. On press it opens
 * the skins panel, using the notch-adjusted prefab when the safe area is shorter than the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsButtonMainMenu : MonoBehaviour
{
    public Text skinsCount;

    private void Awake()
    {
        SetSkinsCounter();
    }

    public void SetSkinsCounter()
    {
        int ownedSkinsCount = Singleton<UserPreferences>.instance.playerData.skins.OwnedSkinsCount;
        int totalSkinsCount = Singleton<SkinsManager>.instance.GetAllSkinsCount();

        skinsCount.text = ownedSkinsCount + "/" + totalSkinsCount;
    }

    public void OnSkinsButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");

        if (NotchFinder.IsNotch())
        {
            Instantiate(Resources.Load("Prefabs/UI/SkinsPanel/SkinsPanelNotchAdjusted"));

        }
        else
        {
            Instantiate(Resources.Load("Prefabs/UI/SkinsPanel/SkinsPanel"));

        }
    }
}
