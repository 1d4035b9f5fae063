/*
 * Keeps the money and gem labels in step with PlayerCurrency. It subscribes to both change events
 * on Awake, fills the labels once at once, and unsubscribes on destroy so the events stop calling
 * into a destroyed panel. The IAP button plays a click and opens the purchase panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyPanelController : MonoBehaviour
{
    public Text moneyText;
    public Text gemsText;

    private float baseWidth = 330f;
    private float widthPerCharacter = 32f;

    private void Awake()
    {
        PlayerCurrency.OnMoneyValueChanged.Register(UpdateMoneyIndicator);
        PlayerCurrency.OnGemsValueChanged.Register(UpdateMoneyIndicator);

        UpdateMoneyIndicator();
    }

    private void OnDestroy()
    {
        PlayerCurrency.OnMoneyValueChanged.Unregister(UpdateMoneyIndicator);
        PlayerCurrency.OnGemsValueChanged.Unregister(UpdateMoneyIndicator);
    }

    private void StretchPanel()
    {
        RectTransform rect = this.GetComponent<RectTransform>();

        Vector2 size = rect.sizeDelta;
        // Width grows with the money label's length: '12 345' has 6 characters, giving 330 + 6 ×
        // 32 = 522.
        size.x = baseWidth + (moneyText.text.Length * widthPerCharacter);
        rect.sizeDelta = size;
    }

    public void OpenIAPPanel()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        UI_IAPPanel.CrateIAPPanel();
    }

    public void UpdateMoneyIndicator()
    {
        if (moneyText != null) {
            moneyText.text = StringFormater.NumberThousandSpaces(PlayerCurrency.Money);
        }

        if (gemsText != null)
        {
            gemsText.text = StringFormater.NumberThousandSpaces(PlayerCurrency.Gems);
        }
    }
}
