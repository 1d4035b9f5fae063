using System;
using UnityEngine;

/// <summary>
/// Tells its owner when a bullet enters this trigger.
/// </summary>
public class EnemyTriggerCollider : MonoBehaviour
{
    public event Action<Collider2D> OnBulletHitEnemyTrigger;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == GameData.BULLET_LAYER && OnBulletHitEnemyTrigger != null)
        {
            OnBulletHitEnemyTrigger(other);
        }
    }
}
