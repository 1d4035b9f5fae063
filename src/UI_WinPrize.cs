/*
 * Writes the money and gem prize into its texts. The layout is rebuilt at once so that sizes fit
 * the new text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WinPrize : MonoBehaviour
{
    [SerializeField]
    private Text prizeText;

    [SerializeField]
    private GameObject gemsIcon;

    [SerializeField]
    private Text gemsText;

    public void SetMoney(int money)
    {
        prizeText.text = money.ToString();
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    public void SetGems(int gems)
    {
        // Zero or negative gems hide the icon and text. A positive value set later does not show
        // them again.
        if (gems <= 0)
        {
            gemsIcon.SetActive(false);
            gemsText.gameObject.SetActive(false);
        }
        else
        {
            gemsText.text = gems.ToString();
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
