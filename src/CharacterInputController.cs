using UnityEngine;

/// <summary>
/// Hands the pointer to the level's character while input is enabled: the gun character aims at
/// the pointer, the grenade character gets the pull from the press point as throw force.
/// </summary>
public class CharacterInputController : MonoBehaviour
{
    private const float GRENADE_THROW_FORCE_PER_UNIT = 5f;

    private bool inputEnabled;
    private bool aiming;
    private Vector3 pressPoint;

    private CharacterController gunCharacter;
    private CharacterWithGrenadeController grenadeCharacter;

    private void Awake()
    {
        GameActions.OnInputEnableChanged.Register(OnInputEnableChanged);
    }

    private void OnDestroy()
    {
        GameActions.OnInputEnableChanged.Unregister(OnInputEnableChanged);
    }

    private void OnInputEnableChanged(bool enable)
    {
        inputEnabled = enable;
    }

    private void Update()
    {
        // A press that began while input was off is not an aim, even if input comes back meanwhile.
        if (Input.GetMouseButtonDown(0))
        {
            aiming = inputEnabled;
            pressPoint = GetPointerWorldPoint();
            if (aiming)
            {
                OnAim(pressPoint, AimPhase.Begin);
            }
            return;
        }

        if (!aiming || !inputEnabled)
        {
            aiming = false;
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            aiming = false;
            OnAim(GetPointerWorldPoint(), AimPhase.End);
        }
        else if (Input.GetMouseButton(0))
        {
            OnAim(GetPointerWorldPoint(), AimPhase.Update);
        }
    }

    private enum AimPhase { Begin, Update, End }

    private void OnAim(Vector3 point, AimPhase phase)
    {
        if (gunCharacter == null && grenadeCharacter == null)
        {
            gunCharacter = FindObjectOfType<CharacterController>();
            grenadeCharacter = FindObjectOfType<CharacterWithGrenadeController>();
        }

        if (gunCharacter != null)
        {
            if (phase == AimPhase.Begin) gunCharacter.OnAimBegin(point);
            else if (phase == AimPhase.Update) gunCharacter.OnAimUpdate(point);
            else gunCharacter.OnAimEnd(point);
        }
        else if (grenadeCharacter != null)
        {
            Vector3 throwForce = (pressPoint - point) * GRENADE_THROW_FORCE_PER_UNIT;
            if (phase == AimPhase.Begin) grenadeCharacter.OnAimBegin(throwForce);
            else if (phase == AimPhase.Update) grenadeCharacter.OnAimUpdate(throwForce);
            else grenadeCharacter.OnAimEnd(throwForce);
        }
    }

    private Vector3 GetPointerWorldPoint()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        point.z = 0f;
        return point;
    }
}
