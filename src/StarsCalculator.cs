/*
 * Turns level results into 0 to 3 stars. Standard levels take the lower of a lives score and a
 * bullets score; killing-spree levels use a share of the kill target.
 */
using UnityEngine;

public class StarsCalculator
{
    public static int CalculateStars(LevelData levelData, int bulletsLeft, int lifes)
    {
        int lifeStars = GetLifeStars(lifes);
        int bulletStars = GetBulletStars(levelData, bulletsLeft);

        return Mathf.Min(lifeStars, bulletStars);
    }

    static int GetBulletStars(LevelData levelData, int bulletsLeft)
    {
        // Spending no more bullets than the gold count gives 3 stars. Otherwise the bullets left
        // count against the normal bullets: with 10 normal bullets, 6 or more left gives 2 and 3
        // to 5 gives 1.
        if (levelData.AllBullets - bulletsLeft <= levelData.goldBulletCount)
            return 3;

        int targetBulletsCount = levelData.AllBullets - levelData.goldBulletCount;
        float percents = (float)bulletsLeft / targetBulletsCount * 100;

        if (percents >= 60)
            return 2;
        else if (percents >= 30)
            return 1;
        return 0;
    }

    public static int CalculateKillingSpreeStars (LevelDataKillingSpreeMode levelData, int enemiesKilled)
    {
        // For example, 19 of 20 kills is 95 percent and earns 3 stars.
        float percents = (float)enemiesKilled / levelData.enemiesToKill * 100;

        if (percents >= 95)
            return 3;
        else if (percents >= 60)
            return 2;
        else if (percents >= 30)
            return 1;
        return 0;
    }

    public static int GetMinKillsForKillingSpreeWin (LevelDataKillingSpreeMode levelData)
    {
        // The minimum is 30 percent rounded up, e.g. a target of 7 needs 3 kills.
        return Mathf.CeilToInt(levelData.enemiesToKill * 0.3f);
    }

    static int GetLifeStars(int lifes)
    {
        // Losing any life caps the result at 2 stars.
        if (lifes == GameData.PLAYER_LIFES)
            return 3;
        return 2;
    }
}
