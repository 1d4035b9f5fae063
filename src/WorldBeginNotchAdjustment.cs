/*
 * On Awake, if the safe area is shorter than the screen, moves this element down 90 units from its
 * prefab position.
 */
using UnityEngine;

public class WorldBeginNotchAdjustment : MonoBehaviour
{
    private void Awake()
    {
        if (NotchFinder.IsNotch())
        {
            RectTransform rectTransform = GetComponent<RectTransform>();

            Vector2 newAnchoredPosition = rectTransform.anchoredPosition;

            newAnchoredPosition.y -= 90;

            rectTransform.anchoredPosition = newAnchoredPosition;
        }
    }
}
