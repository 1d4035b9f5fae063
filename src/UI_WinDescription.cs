/*
 * Shows a localized win description whose string id is built from the star count; for example, 2
 * stars looks up "WinPanel_Stars2".
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WinDescription : MonoBehaviour
{
    [SerializeField]
    private Text descriptionText;

    public void SetWinDescription(int stars)
    {
        string stringId = "WinPanel_Stars" + stars;
        descriptionText.text = Singleton<LanguageController>.instance.GetStringWithSpaces(stringId);
    }
}
