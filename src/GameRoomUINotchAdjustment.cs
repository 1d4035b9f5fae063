/*
 * Shifts the game-room lives display and a caller-supplied bullets display down when the screen's
 * safe area is shorter than the full screen height.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRoomUINotchAdjustment : MonoBehaviour
{
    public RectTransform characterLifesRectTransform;
    private RectTransform bulletsRectTransform;

    public void AdjustGameRoomToNotch(RectTransform bulletsUI)
    {
        bulletsRectTransform = bulletsUI;

        if (NotchFinder.IsNotch())
        {
            ChangeRectTransformVerticalPosition(characterLifesRectTransform);
            ChangeRectTransformVerticalPosition(bulletsRectTransform);
        }
    }

    private void ChangeRectTransformVerticalPosition(RectTransform rectTransform)
    {
        Vector2 newAnchoredPosition = rectTransform.anchoredPosition;

        // The shift is relative, so each call moves the element another 90 units; calling
        // AdjustGameRoomToNotch twice moves it 180.
        newAnchoredPosition.y -= 90;

        rectTransform.anchoredPosition = newAnchoredPosition;
    }
}
