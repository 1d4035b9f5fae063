using UnityEngine;

/// <summary>
/// Tutorial panel; a tap anywhere closes it.
/// </summary>
public class TutorialController : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Destroy(gameObject);
        }
    }
}
