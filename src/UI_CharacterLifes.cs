/*
 * Builds a row of heart icons from a prefab and tracks how many are unused; SetHeartsCount
 * replaces any existing hearts, and UseHeart spends them from the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_CharacterLifes : MonoBehaviour
{
    [SerializeField] private UI_Heart lifePrefab = null;

    [Header("Bullets Content")]
	[SerializeField] private Transform lifesListTransform = null;

    private List<UI_Heart> lifes = new List<UI_Heart> ();
    public int LifesLeft
    {
        get
        {
            // Recounted on each read, so it is 0 before any hearts are created.
            return lifes.FindAll(x => !x.IsUsed).Count;
        }
    }

    public void SetHeartsCount(int count)
    {
        if (lifes.Count > 0)
        {
            ClearHearts();
        }

        for (int i = 0; i < count; i++)
        {
            UI_Heart newLife = Instantiate(lifePrefab, lifesListTransform);
            lifes.Add(newLife);
        }
    }

    public void UseHeart()
    {
        // Takes the last unused heart; with none left, nothing happens.
        UI_Heart nextHeartToUse = lifes.FindLast(x => x.IsUsed == false);
        if (nextHeartToUse == null)
        {
            return;
        }

        nextHeartToUse.UseHeart();
    }

    private void ClearHearts()
    {
        foreach (var heart in lifes)
        {
            Destroy(heart.gameObject);
        }
        lifes.Clear();
    }
}
