/*
 * Looks up star colors by star count. Find returns the first match, or the type's default when no
 * entry has that count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WinPanelColorsData : MonoBehaviour 
{
    [SerializeField]
    private List<StarColorData> starsColors = new List<StarColorData>();

    public StarColorData GetColors(int stars)
    {
        return starsColors.Find(x => x.stars == stars);
    }
}
