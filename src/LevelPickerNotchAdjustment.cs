/*
 * On Awake, if the safe area is shorter than the screen, turns on an extra filler image and moves
 * this element down 90 units.
 */
using UnityEngine;

public class LevelPickerNotchAdjustment : MonoBehaviour
{
    public GameObject notchAdjustmentImage;

    private void Awake()
    {
        if (NotchFinder.IsNotch())
        {
            notchAdjustmentImage.SetActive(true);

            RectTransform rectTransform = GetComponent<RectTransform>();

            Vector2 newAnchoredPosition = rectTransform.anchoredPosition;

            newAnchoredPosition.y -= 90;

            rectTransform.anchoredPosition = newAnchoredPosition;
        }
    }
}
