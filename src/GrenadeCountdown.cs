/*
 * Floating label that stays half a unit above a grenade and shows the whole seconds left on its
 * fuse; SetConnections must be called before it shows anything.
 */
using UnityEngine;
using TMPro;

public class GrenadeCountdown : MonoBehaviour
{
    private Vector2 offset = new Vector2(0, 0.5f);
    private Transform grenadeTransform;
    private GrenadeBehaviour grenadeController;
    private TextMeshPro text;

    private void Awake()
    {
        this.text = GetComponentInChildren<TextMeshPro>();
        // Draws the text over most sprites.
        this.GetComponentInChildren<MeshRenderer>().sortingOrder = 1200;
    }

    public void SetConnections(Transform grenade)
    {
        this.grenadeTransform = grenade;
        grenadeController = this.grenadeTransform.GetComponent<GrenadeBehaviour>();
    }

    private void Update()
    {
        if(grenadeTransform != null)
        {
            transform.position = grenadeTransform.position + (Vector3) offset;
        }
        if (grenadeController != null)
        {
            int secondsLeft = Mathf.CeilToInt(grenadeController.TimeLeftToExplode);
            // Rounded up and floored at 1: 0.2 s left shows 1, and negative time still shows 1.
            secondsLeft = Mathf.Max(1, secondsLeft);
            text.text = secondsLeft.ToString();
        }
    }
}
