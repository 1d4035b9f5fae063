/*
 * Places preview points along a throw's path using p = start + v·t + ½·g·t². The starting velocity
 * is the force divided by the mass, so the force acts as a single instant impulse. The z
 * coordinate of start is dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its points along the path of a body thrown by an impulse under gravity.
/// </summary>
public class ThrowTrajectory : MonoBehaviour
{
    [SerializeField] private List<Transform> trajectoryPoints = new List<Transform>();
    [SerializeField] private float timeBetweenPoints = 0.05f;

    public void ShowGrenadeThrowTrajectory(Vector3 start, Vector3 force, float mass)
    {
        Vector2 startVelocity = force / mass;

        for (int i = 0; i < trajectoryPoints.Count; i++)
        {
            // Point i sits at time (i+1)·0.05 by default, so the first point shows the body at
            // 0.05 s, not at the start.
            float time = (i + 1) * timeBetweenPoints;
            trajectoryPoints[i].position = (Vector2)start + startVelocity * time + Physics2D.gravity * (0.5f * time * time);
            trajectoryPoints[i].gameObject.SetActive(true);
        }
    }

    public void HideTrajectoryPoints()
    {
        foreach (Transform point in trajectoryPoints)
        {
            point.gameObject.SetActive(false);
        }
    }
}
