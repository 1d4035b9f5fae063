/*
 * On Awake, if the safe area is shorter than the screen, sets this element's anchored y to -342.
 * This replaces the prefab value instead of offsetting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLogoNotchAdjustment : MonoBehaviour
{
    private void Awake()
    {
        if (NotchFinder.IsNotch())
        {
            RectTransform rectTransform = GetComponent<RectTransform>();

            Vector2 newAnchoredPosition = rectTransform.anchoredPosition;

            newAnchoredPosition.y = -342;

            rectTransform.anchoredPosition = newAnchoredPosition;
        }
    }
}
