/*
 * On Awake, if the safe area is shorter than the screen, sets this button's anchored x to -100.
 * This replaces its prefab value rather than offsetting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsPanelCloseButtonNotchAdjustment : MonoBehaviour
{
    void Awake()
    {
        if (NotchFinder.IsNotch())
        {
            RectTransform rectTransform = GetComponent<RectTransform>();

            Vector2 newAnchoredPosition = rectTransform.anchoredPosition;

            newAnchoredPosition.x = -100f;

            rectTransform.anchoredPosition = newAnchoredPosition;
        }
    }
}
