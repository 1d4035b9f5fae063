/*
 * Shows the remaining ammo as icons plus a "+N" text. It stores normal and gold counts, and at
 * most 8 icons are created: normal ones first, then gold ones if room is left. When the total goes
 * above 8, the excess is written to the text, for example 11 bullets with 2 gold give 9 normal, 8
 * normal icons and "+3". Using a bullet takes gold first. While the total is still 8 or more, only
 * the text is updated; below that, the last icon is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BulletsList : MonoBehaviour
{
    [SerializeField] UI_Bullet goldBulletPrefab;
    [SerializeField] UI_Bullet bulletPrefab;

    [SerializeField] GameObject bulletsCount;

    private List<UI_Bullet> bulletsList = new List<UI_Bullet>();

    [Header("Bullets Content")]
    [SerializeField] private Transform bulletsListTransform;

    private const int maxBulletsIcons = 8;

    private int normalBullets;
    private int goldenBullets;

    public int BulletsLeft { get => (normalBullets + goldenBullets); }
    public int GoldBulletsLeft { get => goldenBullets; }

    public void SetBulletsCount(int allBullets, int goldenBullets)
    {
        // The first argument is the total including gold, so normal bullets are the remainder.
        normalBullets = (allBullets - goldenBullets);
        this.goldenBullets = goldenBullets;

        SetBulletsUI();
    }

    public void UseBullet()
	{
		if (goldenBullets > 0)
		{ 
            goldenBullets--;
        }
        else if(normalBullets > 0)
		{
            normalBullets--;
        }

        // Icons are removed only once the total is below the cap; at 8 or more the count text
        // absorbs the shot, for example going from 10 to 9 changes "+2" to "+1".
        if((normalBullets + goldenBullets) >= maxBulletsIcons)
		{
            SetBulletsCountText();
            return;
		}

        Destroy(bulletsList[bulletsList.Count - 1].gameObject);
        bulletsList.RemoveAt(bulletsList.Count - 1);
    }

    private void ClearBullets()
	{
		foreach (UI_Bullet bullet in bulletsList)
		{
            Destroy(bullet.gameObject);
		}

        bulletsList.Clear();
	}

    private void SetBulletsUI()
	{
		if (bulletsList.Count > 0)
		{
            ClearBullets();
		}

		// Once the cap is reached, this loop only refreshes the text.
		for (int i = 0; i < normalBullets; i++)
		{
			// Normal icons come first; the eight-icon cap counts normal and gold icons together.
			if (bulletsList.Count < maxBulletsIcons)
			{
                bulletsList.Add(Instantiate(bulletPrefab, bulletsListTransform));
            }
            else
			{
                SetBulletsCountText();
            }
        }

        for (int i = 0; i < goldenBullets && bulletsList.Count < maxBulletsIcons; i++)
		{
            bulletsList.Add(Instantiate(goldBulletPrefab, bulletsListTransform));
        }

        SetBulletsCountText();
        UpdateTextChildPosition();
    }

    private void SetBulletsCountText()
	{
        // Negative or zero when everything fits in icons; the text is then empty.
        int countExcess = (normalBullets + goldenBullets) - (maxBulletsIcons);

        string newText = "";
        if (countExcess > 0)
        {
            newText = "+" + countExcess;
        }

        bulletsCount.GetComponent<Text>().text = newText;

        SetBulletsCountTextWidth(countExcess);
    }

    private void UpdateTextChildPosition()
	{
        // Keeps the text after the icons in the layout order.
        bulletsCount.transform.SetAsLastSibling();
    }

    private void SetBulletsCountTextWidth(int count)
	{
        RectTransform textRectTransform = bulletsCount.GetComponent<RectTransform>();

        // Width 0 hides the text; one-digit excess gets 90 and two or more digits get 140.
        if(count <= 0)
		{
            SetRectTransformWidth(textRectTransform, 0);
            return;
        }

        if(count < 10)
		{
            SetRectTransformWidth(textRectTransform, 90);
        }
        else
        {
            SetRectTransformWidth(textRectTransform, 140);
        }
    }

    private void SetRectTransformWidth(RectTransform rect, float width)
	{
        Vector2 newSize = rect.sizeDelta;
        newSize.x = width;
        rect.sizeDelta = newSize;
    }
}
