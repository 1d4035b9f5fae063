using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kinematic body parts that fall freely once the ragdoll is enabled.
/// </summary>
public class Ragdoll2D : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rootBody;
    [SerializeField] private List<Rigidbody2D> bodies = new List<Rigidbody2D>();

    private bool ragdollEnabled;

    public bool RagdollEnabled
    {
        get { return ragdollEnabled; }
    }

    public void EnableRagdoll()
    {
        if (ragdollEnabled)
        {
            return;
        }
        ragdollEnabled = true;

        foreach (Rigidbody2D body in bodies)
        {
            body.bodyType = RigidbodyType2D.Dynamic;
            body.simulated = true;
        }
    }

    public void ApplyRootVelocity(Vector2 velocity)
    {
        rootBody.velocity = velocity;
    }

    /// <summary>
    /// The position is local to the ragdoll.
    /// </summary>
    public void AddForceAtPosition(Vector2 force, Vector2 localPosition)
    {
        rootBody.AddForceAtPosition(force, transform.TransformPoint(localPosition));
    }
}
