/*
 * Fills the not-enough-kills lose message with the localized text plus the required minimum, and a
 * current/max counter. For example, current 3 and max 10 show "3/10".
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LosePanel_NotEnoughKills : MonoBehaviour
{
    public Text loseTypeText;
    public Text killCountText;


    public void SetTexts(int currentKill, int minKill, int maxKill)
    {
        loseTypeText.text = Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LosePanel_NotEnoughKills") + minKill.ToString();
        killCountText.text = currentKill + "/" + maxKill;
    }
}
