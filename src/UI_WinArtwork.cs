/*
 * Chooses the win-screen artwork sprite from the star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WinArtwork : MonoBehaviour
{
    [SerializeField]
    private Sprite noStarsSprite;

    [SerializeField]
    private Sprite oneStarSprite;

    [SerializeField]
    private Sprite twoStarsSprite;

    [SerializeField]
    private Sprite threeStarsSprite;


    [Header("Content")]
    [SerializeField]
    private Image artworkImage;

    public void UpdateArtworkForStars(int stars)
    {
        // Counts 0, 1 and 2 each have their own sprite. Every other value, including 3, higher
        // counts and negative numbers, shows the three-star sprite.
        switch (stars)
        {
            case 0:
                artworkImage.sprite = noStarsSprite;
                break;

            case 1:
                artworkImage.sprite = oneStarSprite;
                break;

            case 2:
                artworkImage.sprite = twoStarsSprite;
                break;

            default:
                artworkImage.sprite = threeStarsSprite;
                break;
        }
    }
}
