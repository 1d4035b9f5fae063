using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Swaps the sprites of the level's enemies for the ones of the same name in the world's atlas.
/// </summary>
public class EnemiesSkinsSetter : MonoBehaviour
{
    [SerializeField] private EnemyAtlasesList enemyAtlasesList;

    public void SetEnemiesSkins(int worldId)
    {
        SpriteAtlas atlas = enemyAtlasesList.GetEnemySkinAtlasForWorld(worldId);

        foreach (EnemyController enemy in FindObjectsOfType<EnemyController>())
        {
            foreach (SpriteRenderer spriteRenderer in enemy.GetComponentsInChildren<SpriteRenderer>(true))
            {
                Sprite worldSprite = spriteRenderer.sprite != null ? atlas.GetSprite(spriteRenderer.sprite.name) : null;
                if (worldSprite != null)
                {
                    spriteRenderer.sprite = worldSprite;
                }
            }
        }
    }
}
