/*
 * Stores bullet path settings, and runs in edit mode as well as play mode: a handle position, a
 * velocity, a hit count and a raycast layer mask, each with a read-write property.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BulletPath : MonoBehaviour
{
    public Vector3 HandlePosition
    {
        get { return handlePosition; }
        set { handlePosition = value; }
    }

    public Vector2 BulletVelocity
    {
        get { return bulletVelocity; }
        set { bulletVelocity = value; }
    }

    public int HitsCount
    {
        get { return hitsCount; }
        set { hitsCount = value; }
    }

    public LayerMask RaycastMask
    {
        get { return raycastMask; }
        set { raycastMask = value; }
    }

    [SerializeField]
    private int hitsCount = 1;
    [SerializeField]
    private LayerMask raycastMask;

    /// <summary>
    /// These two are not serialized, so they start at zero on load and must be set through the
    /// properties.
    /// </summary>
    private Vector2 bulletVelocity = Vector2.zero;
    private Vector3 handlePosition = Vector3.zero;
}
