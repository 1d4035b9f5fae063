/*
 * Holds the win stars and their hole images. It sets hole and shadow colors across all of them,
 * and each ShowNext call reveals the next hidden star until the count reaches the list size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_WinStarsLayout : MonoBehaviour 
{
    public int VisibleStars { get { return visibleStars; } private set { visibleStars = value; } }

    [SerializeField]
    private List<UI_WinStar> layoutStars = new List<UI_WinStar>();
    [SerializeField]
    private List<Image> starsHoles = new List<Image>();


    private int visibleStars;

    public void SetStarHolesColors(Color color)
    {
        foreach(var image in starsHoles)
        {
            image.color = color;
        }
    }

    public void SetStarShadowsColors(Color color)
    {
        foreach (var star in layoutStars)
        {
            star.SetShadowColor(color);
        }
    }

    public void ShowNext()
    {
        if(VisibleStars >= layoutStars.Count)
        {
            return;
        }

        ++VisibleStars;
        // Takes the first star in list order that is not yet shown. The counter has already grown
        // even if none is found.
        UI_WinStar star = layoutStars.Find(x => x.Visible == false);

        if(star == null)
        {
            return;
        }

        star.ShowStar();
    }
}
