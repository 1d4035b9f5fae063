/*
 * One heart icon that hides its image when used; using it again changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Heart : MonoBehaviour
{
    [SerializeField] private Image heartImage = null;

    private bool _isUsed;
    public bool IsUsed
    {
        get { return _isUsed; }
        set { _isUsed = value; }
    }

    public void UseHeart()
    {
        if (IsUsed == true)
        {
            return;
        }

        heartImage.enabled = false;
        IsUsed = true;
    }
}
