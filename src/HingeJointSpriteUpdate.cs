/*
 * Keeps a child sprite on a HingeJoint2D's anchor, in the editor as well as in play. OnValidate
 * finds or creates that child, and Update places it every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HingeJointSpriteUpdate : MonoBehaviour
{
    [SerializeField, HideInInspector] Transform jointSprite;

    void OnValidate()
    {
        CheckIfJointSpriteAvailable();
    }

    private void Update()
    {
        UpdateJointSpritePosition();
    }

    private void UpdateJointSpritePosition()
    {
        // The anchor is in local space, so it is rotated by the object's rotation and added to its
        // position. Scale is not applied.
        jointSprite.position = (Vector2)transform.position + (Vector2)(Quaternion.Euler(transform.rotation.eulerAngles) * GetComponent<HingeJoint2D>().anchor);
    }

    private bool CheckIfJointSpriteAvailable()
    {
        if (transform.childCount == 0)
        {
            // A sprite is created from the prefab only when the object has no children; otherwise
            // its first child is used.
            var newJointSprite = Instantiate(Resources.Load("Prefabs/JointSprite")) as GameObject;
            newJointSprite.transform.parent = transform;

            jointSprite = newJointSprite.transform;
        }
        else
        {
            jointSprite = transform.GetChild(0);
        }

        return true;
    }
}
