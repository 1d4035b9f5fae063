/*
 * Level entry for the killing-spree mode that adds a time limit, starting bullets, a kill target
 * and an ordered spawn sequence. Its constructor never sets goldBulletCount, so AllBullets equals
 * the normal bullet count.
 */
using System.Collections.Generic;

public class LevelDataKillingSpreeMode : LevelData
{
    public float levelTime;
    public int bulletsOnStart;
    public int enemiesToKill;
    public List<KillingSpreeSpawnTargetType> spawnSequence;

    public LevelDataKillingSpreeMode(int absoluteLevelId, int worldId, int levelId, float levelTime, int bulletsOnStart, int enemiesToKill, List<KillingSpreeSpawnTargetType> spawnSequence)
    {
        this.absoluteLevelId = absoluteLevelId;
        this.worldId = worldId;
        this.levelId = levelId;
        this.levelTime = levelTime;
        this.bulletsOnStart = bulletsOnStart;
        this.enemiesToKill = enemiesToKill;
        this.spawnSequence = spawnSequence;
    }
}
