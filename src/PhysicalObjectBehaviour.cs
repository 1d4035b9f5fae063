/*
 * Plays a metal impact sound when this object hits anything other than a bullet at a relative
 * speed above 3 units per second.
 */
using UnityEngine;

public class PhysicalObjectBehaviour : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer != GameData.BULLET_LAYER)
        {
            if (collision.relativeVelocity.magnitude > 3f)
            {
                Singleton<AudioController>.instance.Play("snd_metal_element_to_ground");
            }
        }
    }
}
