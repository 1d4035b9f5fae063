using UnityEngine;

/// <summary>
/// Scales the field's visual to the field's current size.
/// </summary>
public class GravityFieldAnimation : MonoBehaviour
{
    [SerializeField] private Transform fieldVisual;

    public void UpdateSize(float size)
    {
        fieldVisual.localScale = Vector3.one * size;
    }

    public void SetSize(float size)
    {
        UpdateSize(size);
    }
}
